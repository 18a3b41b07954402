namespace Braletro.WebSite.Blogger.Admin
{
    public partial class SkinManage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected global::System.Web.UI.WebControls.TextBox tbSecondaryCss;
        protected global::System.Web.UI.WebControls.Button btSave;
        protected global::System.Web.UI.WebControls.Repeater rpSkins;
        protected global::Wuqi.Webdiyer.AspNetPager Pager;
    }
}
