/*
 * Renders the Ask list page from AskList.cshtml in the active theme, or AskList.vbhtml when the C#
 * template is missing.
 */
using System.IO;

namespace alrevan.Theme
{
    class AskListHandler : BaseHandler<Template.Ask.TemplateList>
    {
        public override string Path
        {
            get
            {
                var path = ThemePath + "AskList.cshtml";
                if (!File.Exists(path)) path = System.IO.Path.ChangeExtension(path, "vbhtml");
                return path;
            }
        }
    }
}
