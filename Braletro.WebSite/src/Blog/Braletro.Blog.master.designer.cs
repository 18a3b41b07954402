namespace Braletro.WebSite.Blog
{
    public partial class Blog
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder cphHead;
        protected global::System.Web.UI.WebControls.Repeater rpSiteNav;
        protected global::System.Web.UI.WebControls.Panel plGuest;
        protected global::System.Web.UI.WebControls.Panel plMember;
        protected global::System.Web.UI.WebControls.Repeater rpChannel;
        protected global::Braletro.WebSite.Blog.UserControl.SideBar SideBar1;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder cphMain;
    }
}
