/*
 * Renders a job through JobTry.cshtml, reusing JobHandler's model and template type but skipping
 * the Theme lookup and the vbhtml fallback.
 */
using System.IO;
using alrevan.Model;
using alrevan.Common;

namespace alrevan.Theme
{
    class JobTryHandler : JobHandler
    {
        #region Constructors

        public JobTryHandler(Job model)
            : base(model)
        {
        }

        #endregion

        public override string Path
        {
            get { return ThemePath + "JobTry.cshtml"; }
        }
    }
}
