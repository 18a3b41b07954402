namespace Braletro.WebSite.Blog.Admin {
    public partial class BlogAdminMaster {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder cphHead;
        protected global::Braletro.WebSite.Global.Admin.UserControl.SysType SysType;
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder cphMain;
    }
}
