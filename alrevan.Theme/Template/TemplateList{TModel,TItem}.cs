/*
 * Pairs a list of TItem with a settable TModel for ITemplate<TModel>.
 */
namespace alrevan.Theme.Template
{
    public abstract class TemplateList<TModel, TItem> : TemplateList<TItem>, ITemplate<TModel>
    {
        private TModel model;
        public TModel Model { get => model; set => model = value; }
    }
}
