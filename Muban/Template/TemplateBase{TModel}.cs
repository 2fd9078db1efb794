/*
 * Adds the typed Model property to TemplateBase, fulfilling ITemplate<TModel>.
 */
namespace Muban.Template
{
  public abstract class TemplateBase<TModel> : TemplateBase, ITemplate<TModel>
  {
    public TModel Model { get; set; }
  }
}
