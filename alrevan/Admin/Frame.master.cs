/*
 * Master page for the admin pages, offering three content placeholders for the title, right and
 * left areas.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace alrevan.Admin
{
    public class Frame : MasterPage
    {
        protected ContentPlaceHolder contentTitlePlaceHolder;
        protected ContentPlaceHolder contentRightPlaceHolder;
        protected ContentPlaceHolder contentLeftPlaceHolder;
    }
}
