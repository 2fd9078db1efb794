/*
 * Renders the product list page from ProductList.cshtml in the active theme, or ProductList.vbhtml
 * when the C# template is missing.
 */
using System.IO;
using alrevan.Common;

namespace alrevan.Theme
{
    class ProductListHandler : BaseHandler<Template.Product.TemplateList>
    {
        public override string Path
        {
            get
            {
                var path = ThemePath + "ProductList.cshtml";
                if (!File.Exists(path)) path = System.IO.Path.ChangeExtension(path, "vbhtml");
                return path;
            }
        }
    }
}
