/*
 * Renders a single Info model with the active theme's Info template, handing that path to the base
 * handler's parser.
 */
using System.IO;
using alrevan.Model;

namespace alrevan.Theme
{
    class InfoHandler : BaseHandler<Template.Info.Template, Info>
    {
        #region Constructors

        public InfoHandler(Info model)
            : base(model)
        {
        }

        #endregion

        public override string Path
        {
            get
            {
                var path = ThemePath + "Info.cshtml";
                // With no Info.cshtml present, the .vbhtml sibling is returned without checking
                // that it exists.
                if (!File.Exists(path)) path = System.IO.Path.ChangeExtension(path, "vbhtml");
                return path;
            }
        }
    }
}
