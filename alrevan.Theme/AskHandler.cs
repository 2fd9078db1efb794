/*
 * Renders a single Ask model with the active theme's Ask template, handing that path to the base
 * handler's parser.
 */
using System.IO;
using alrevan.Model;

namespace alrevan.Theme
{
    class AskHandler : BaseHandler<Template.Ask.Template, Ask>
    {
        #region Constructors

        public AskHandler(Ask model)
            : base(model)
        {
        }

        #endregion

        public override string Path
        {
            get
            {
                var path = ThemePath + "Ask.cshtml";
                // With no Ask.cshtml present, the .vbhtml sibling is returned without checking
                // that it exists.
                if (!File.Exists(path)) path = System.IO.Path.ChangeExtension(path, "vbhtml");
                return path;
            }
        }
    }
}
