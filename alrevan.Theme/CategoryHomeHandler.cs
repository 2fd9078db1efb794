/*
 * Renders a category home page from the theme file named by the category's HomeTheme, with no
 * vbhtml fallback.
 */
using alrevan.Model;

namespace alrevan.Theme
{
    class CategoryHomeHandler : BaseHandler<Template.Category.TemplateHome, Category>
    {
        public CategoryHomeHandler(Category model)
            : base(model)
        {
            Path = ThemePath + model.HomeTheme;
        }
    }
}
