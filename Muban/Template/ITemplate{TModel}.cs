/*
 * Extends ITemplate with a settable model of type TModel.
 */
namespace Muban.Template
{
  public interface ITemplate<TModel> : ITemplate
  {
    TModel Model { get; set; }
  }
}
