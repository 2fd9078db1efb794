/*
 * Turns a Razor template file into a .NET type compiled at run time. CompileType has CompileUnit
 * parse the file through a Razor host into a CodeDOM unit in the Muban.Dynamic namespace. It then
 * compiles that unit in memory with the given provider, referencing the loaded assemblies that are
 * not dynamic and have a file location, and looks up the class by its namespace-qualified name.
 * When Parser.CONFIG is set, it adds namespace imports and can replace the default compiler
 * options.
 */
namespace Muban.Compiler
{
  using Microsoft.CSharp;

  using System;
  using System.CodeDom;
  using System.CodeDom.Compiler;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Web.Configuration;
  using System.Web.Razor;

  public class CompilerServiceBase : ICompilerService, IDisposable
  {
    /// <summary>
    /// The host settings, code generation and the final type lookup all use this value, so GetType
    /// at the end can find the generated class.
    /// </summary>
    const string NAMESPACE = "Muban.Dynamic";

    public CompilerServiceBase(CodeDomProvider provider, RazorCodeLanguage language)
    {
      this.Provider = provider;
      this.Language = language;
    }

    public CodeDomProvider Provider { get; private set; }

    public RazorCodeLanguage Language { get; private set; }

    protected virtual CodeCompileUnit CompileUnit(string className, string path, Type templateType)
    {
      var host = new RazorEngineHost(this.Language);
      host.DefaultBaseClass = templateType.FullName;
      host.DefaultClassName = className;
      host.DefaultNamespace = NAMESPACE;

      // Skipped when there is no configuration or no namespace list, so the template gets only the
      // host's default imports.
      if (Parser.CONFIG != null && Parser.CONFIG.Namespaces != null)
      {
        foreach (NamespaceInfo info in Parser.CONFIG.Namespaces)
          host.NamespaceImports.Add(info.Namespace);
      }

      RazorTemplateEngine engine = new RazorTemplateEngine(host);

      // The reader detects a byte order mark and otherwise falls back to Encoding.Default; the
      // file is closed once code generation has read it.
      using (StreamReader reader = new StreamReader(path, Encoding.Default, true))
        return engine.GenerateCode(reader, className, NAMESPACE, null).GeneratedCode;
    }

    public Type CompileType(TypeContext context)
    {
      var ccu = this.CompileUnit(context.ClassName, context.Path, context.TemplateType);
      var cp = new CompilerParameters()
        {
          GenerateInMemory         = true,
          GenerateExecutable       = false,
          IncludeDebugInformation  = false,
          CompilerOptions          = (Parser.CONFIG != null && !string.IsNullOrWhiteSpace(Parser.CONFIG.CompilerOptions)) ? 
                                     Parser.CONFIG.CompilerOptions :
                                     "/target:library /optimize",
          TreatWarningsAsErrors    = false                          
        };

      // Dynamic assemblies and those without a file location cannot be passed to the compiler by
      // path, so they are left out.
      cp.ReferencedAssemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies()
        .Where(i => !i.IsDynamic && !string.IsNullOrEmpty(i.Location)).Select(i => i.Location).ToArray());

      var cr = this.Provider.CompileAssemblyFromDom(cp, ccu);
      
      // Only a non-warning error causes the throw, and the exception message is the regenerated
      // source of the unit rather than the compiler's error text.
      if (cr.Errors.HasErrors)
      {
        var ce = cr.Errors.OfType<CompilerError>()
          .Where(i => !i.IsWarning)
          .FirstOrDefault();

        if (ce != null)
        {
          using (var writer = new StringWriter())
          {
            this.Provider.GenerateCodeFromCompileUnit(ccu, 
              writer, new CodeGeneratorOptions());
            throw new Exception(writer.GetStringBuilder().ToString());
          }
        }
      }

      // GetType returns null if the assembly holds no type with this full name.
      return cr.CompiledAssembly.GetType(NAMESPACE + "." + context.ClassName);
    }

    void IDisposable.Dispose()
    {
      // The provider handed to the constructor is disposed along with this service.
      this.Provider.Dispose();
    }
  }
}
