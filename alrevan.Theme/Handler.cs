/*
 * Renders any theme file named at construction, using the plain TemplateBase and no model, and
 * falls back to a .vbhtml file of the same name.
 */
using System.Web;
using alrevan.Model;

namespace alrevan.Theme
{
    class Handler : BaseHandler<Template.TemplateBase>
    {
        #region Constructors

        public Handler(string fileName)
        {
            FileName = fileName;
        }

        #endregion

        #region Properties
        string _fileName;

        public string FileName
        {
            get { return _fileName; }
            private set { _fileName = value; }
        }
        #endregion

        public override string Path
        {
            get
            {
                var path = ThemePath + FileName;
                // ChangeExtension replaces whatever extension the name has, so About.htm also
                // becomes About.vbhtml.
                if (!System.IO.File.Exists(path)) path = System.IO.Path.ChangeExtension(path, "vbhtml");
                return path;
            }
        }
    }
}
