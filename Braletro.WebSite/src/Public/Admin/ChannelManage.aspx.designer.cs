namespace Braletro.WebSite.Public.Admin
{
    public partial class ChannelManage
    {
        protected global::System.Web.UI.WebControls.Repeater rpChannelList;
        protected global::Wuqi.Webdiyer.AspNetPager Pager;
    }
}
