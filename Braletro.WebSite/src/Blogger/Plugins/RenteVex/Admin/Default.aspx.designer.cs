namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Admin
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected global::System.Web.UI.WebControls.DropDownList ddlLinkCategory;
        protected global::System.Web.UI.WebControls.Button btSelectData;
        protected global::System.Web.UI.WebControls.Repeater rpLink;
        protected global::Wuqi.Webdiyer.AspNetPager Pager;
        protected global::System.Web.UI.WebControls.Button btDelete;
    }
}
