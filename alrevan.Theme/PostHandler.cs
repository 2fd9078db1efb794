/*
 * Chooses the template for a post: its own Theme file, or Post.cshtml with a .vbhtml fallback.
 * When Theme is blank, its category's PostTheme applies if that is set.
 */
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

                // Without a theme of its own, a post takes its category's PostTheme, which skips
                // the vbhtml fallback.
                if (Text.IsNullOrWhiteSpace(this.Model.Theme) && this.Model.CategoryID.HasValue)
                {
                    var categoryBLL = new BLL.Category();
                    // The category is fetched on every read of Path. A missing category or a blank
                    // PostTheme leaves the Post.cshtml or .vbhtml path in place.
                    var item = categoryBLL.GetByCategoryID(this.Model.CategoryID.Value);
                    if (item != null && !Text.IsNullOrWhiteSpace(item.PostTheme))
                        path = ThemePath + item.PostTheme;
                }
                return path;
            }
        }
    }
}
