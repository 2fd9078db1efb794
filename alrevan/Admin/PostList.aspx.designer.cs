namespace alrevan.Admin
{
    public partial class PostList
    {
        protected global::System.Web.UI.WebControls.TextBox txtTitle;

        protected global::System.Web.UI.WebControls.DropDownList dropEnabled;

        protected global::System.Web.UI.WebControls.DropDownList dropCategoryID;

        protected global::System.Web.UI.WebControls.Button btnSearch;

        protected global::alrevan.WebControls.Repeater rptList;

        protected global::alrevan.WebControls.Pager pager;
    }
}
