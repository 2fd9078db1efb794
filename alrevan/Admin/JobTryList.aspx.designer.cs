namespace alrevan.Admin
{
    public partial class JobTryList
    {
        protected global::System.Web.UI.WebControls.TextBox txtRealName;

        protected global::System.Web.UI.WebControls.TextBox txtJobName;

        protected global::System.Web.UI.WebControls.TextBox txtContact;

        protected global::System.Web.UI.WebControls.Button btnSearch;

        protected global::alrevan.WebControls.Repeater rptList;

        protected global::alrevan.WebControls.Pager pager;
    }
}
