namespace VALRETEC.WebSite.Blog.Blogger.Album
{
    public partial class List
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected global::Wuqi.Webdiyer.AspNetPager TopPager;
        protected global::System.Web.UI.WebControls.Repeater rpAlbumList;
        protected global::Wuqi.Webdiyer.AspNetPager BottomPager;
        protected global::System.Web.UI.WebControls.PlaceHolder phSidebar;
    }
}
