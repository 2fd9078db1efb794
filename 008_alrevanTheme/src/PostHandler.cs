using System.IO;
using alrevan.Model;
using alrevan.Common;

namespace alrevan.Theme
{
    class PostHandler : BaseHandler<Template.Post.Template, Post>
    {
        #region Constructors

        public PostHandler(Post model)
            : base(model)
        {
        }

        #endregion

        public override string Path
        {
            get
            {
                var path = ThemePath + Text.IifNullOrWhiteSpace(this.Model.Theme, "Post.cshtml");
                if (!File.Exists(path)) path = System.IO.Path.ChangeExtension(path, "vbhtml");

                // A PostTheme set on the post's category overrides the post's own theme and skips
                // the vbhtml fallback.
                if (this.Model.CategoryID.HasValue)
                {
                    var categoryBLL = new BLL.Category();
                    var item = categoryBLL.GetByCategoryID(this.Model.CategoryID.Value);
                    if (item != null && !Text.IsNullOrWhiteSpace(item.PostTheme))
                        path = ThemePath + item.PostTheme;
                }
                return path;
            }
        }
    }
}
