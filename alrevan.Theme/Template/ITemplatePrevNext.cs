/*
 * Template exposing the neighbouring items of its model type, as post pages do.
 */
namespace alrevan.Theme.Template
{
    public interface ITemplatePrevNext<TModel>: ITemplate<TModel>
    {
        TModel PrevItem { get; }
        TModel NextItem { get; }
    }
}
