namespace Braletro.WebSite.Blog.Blogger.Admin
{
    public partial class wp_Default
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlModule;
        protected global::System.Web.UI.WebControls.DropDownList ddlLayout;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
