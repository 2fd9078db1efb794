/*
 * Renders a product from the file named by its Theme, or from Product.cshtml when Theme is blank.
 */
using System.IO;
using alrevan.Model;
using alrevan.Common;

namespace alrevan.Theme
{
    class ProductHandler : BaseHandler<Template.Product.Template, Product>
    {
        #region Constructors

        public ProductHandler(Product model)
            : base(model)
        {
        }

        #endregion

        public override string Path
        {
            get
            {
                var path = ThemePath + Text.IifNullOrWhiteSpace(this.Model.Theme, "Product.cshtml");
                // For example, a Theme of Gift.cshtml with no such file becomes Gift.vbhtml.
                if (!File.Exists(path)) path = System.IO.Path.ChangeExtension(path, "vbhtml");
                return path;
            }
        }
    }
}
