/*
 * Renders a job from the file named by its Theme, or from Job.cshtml when Theme is blank.
 */
using System.IO;
using alrevan.Model;
using alrevan.Common;

namespace alrevan.Theme
{
    class JobHandler : BaseHandler<Template.Job.Template, Job>
    {
        #region Constructors

        public JobHandler(Job model)
            : base(model)
        {
        }

        #endregion

        public override string Path
        {
            get
            {
                var path = ThemePath + Text.IifNullOrWhiteSpace(this.Model.Theme, "Job.cshtml");
                // For example, a Theme of Special.cshtml with no such file becomes Special.vbhtml.
                if (!File.Exists(path)) path = System.IO.Path.ChangeExtension(path, "vbhtml");
                return path;
            }
        }
    }
}
