/*
 * Renders a category's list page from the category's ListTheme file, or from List.cshtml when
 * ListTheme is blank.
 */
using System.IO;
using alrevan.Model;
using alrevan.Common;

namespace alrevan.Theme
{
    class CategoryListHandler : BaseHandler<Template.Category.TemplateList, Category>
    {
        #region Constructors

        public CategoryListHandler(Category model)
            : base(model)
        {
        }

        #endregion

        public override string Path
        {
            get
            {
                // Path is rebuilt on every read. For example, a ListTheme of News.cshtml with no
                // such file becomes News.vbhtml.
                var path = ThemePath + Text.IifNullOrWhiteSpace(this.Model.ListTheme, "List.cshtml");
                if (!File.Exists(path)) path = System.IO.Path.ChangeExtension(path, "vbhtml");
                return path;
            }
        }
    }
}
