/*
 * Renders the job list page from JobList.cshtml in the active theme, or JobList.vbhtml when the C#
 * template is missing.
 */
using System.IO;

namespace alrevan.Theme
{
    class JobListHandler : BaseHandler<Template.Job.TemplateList>
    {
        public override string Path
        {
            get
            {
                var path = ThemePath + "JobList.cshtml";
                if (!File.Exists(path)) path = System.IO.Path.ChangeExtension(path, "vbhtml");
                return path;
            }
        }
    }
}
