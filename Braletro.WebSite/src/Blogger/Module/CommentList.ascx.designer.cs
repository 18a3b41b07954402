namespace Braletro.WebSite.Blogger.Module
{
    public partial class CommentList
    {
        protected global::System.Web.UI.WebControls.Repeater rpComment;

        protected global::Wuqi.Webdiyer.AspNetPager Pager;
    }
}
