/*
 * Extends the standard Repeater with an EmptyTemplate that replaces the whole output when data
 * binding produces no items.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace alrevan.WebControls {
    [ToolboxData("<{0}:Repeater runat=\"server\"></{0}:Repeater>")]
    public class Repeater : System.Web.UI.WebControls.Repeater {
        private ITemplate emptyTemplate;

        [Browsable(false)]
        [TemplateContainer(typeof(RepeaterItem))]
        [DefaultValue(null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [WebSysDescription("View_EmptyDataTemplate")]
        public virtual ITemplate EmptyTemplate {
            get {
                return emptyTemplate;
            }
            set {
                emptyTemplate = value;
            }
        }


        /// <summary>
        /// Applies only on data binding, not when the hierarchy is rebuilt with useDataSource
        /// false. Clearing Controls also drops the header and footer, leaving just the empty
        /// template, or nothing when none is set.
        /// </summary>
        protected override void CreateControlHierarchy(bool useDataSource) {
            base.CreateControlHierarchy(useDataSource);
            if(useDataSource && base.Items.Count == 0) {
                base.Controls.Clear();
                if(emptyTemplate != null) emptyTemplate.InstantiateIn(this);
            }
        }
    }
}
