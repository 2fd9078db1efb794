/*
 * Renders the Info list page from InfoList.cshtml in the active theme, or InfoList.vbhtml when the
 * C# template is missing.
 */
using System.IO;

namespace alrevan.Theme
{
    class InfoListHandler : BaseHandler<Template.Info.TemplateList>
    {
        public override string Path
        {
            get
            {
                var path = ThemePath + "InfoList.cshtml";
                if (!File.Exists(path)) path = System.IO.Path.ChangeExtension(path, "vbhtml");
                return path;
            }
        }
    }
}
