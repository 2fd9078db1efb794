namespace Muban.Template
{
    /// <summary>
    /// A compiled Razor template: the generated class overrides Execute, and Render runs it and
    /// returns what it wrote.
    /// </summary>
    public interface ITemplate
    {
        void Execute();
        string Render();
        void Clear();
    }

    /// <summary>
    /// A template compiled from a file.
    /// </summary>
    public interface IFileTemplate : ITemplate
    {
        string FileName { get; set; }
    }
}
