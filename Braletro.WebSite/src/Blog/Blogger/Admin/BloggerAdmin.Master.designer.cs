namespace Braletro.WebSite.Blog.Blogger.Admin
{
    public partial class BloggerAdminMaster
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder phHead;
        protected global::System.Web.UI.WebControls.Repeater rpPostType;
        protected global::System.Web.UI.WebControls.Repeater rpPlugins;
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder cphMainAdmin;
    }
}
