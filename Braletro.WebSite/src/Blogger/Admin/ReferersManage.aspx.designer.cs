namespace Braletro.WebSite.Blogger.Admin
{
    public partial class ReferersManage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;

        protected global::System.Web.UI.WebControls.Repeater rpReferers;

        protected global::Wuqi.Webdiyer.AspNetPager Pager;

        protected global::System.Web.UI.WebControls.Button btDelete;

        protected global::System.Web.UI.WebControls.Button btClean;
    }
}
