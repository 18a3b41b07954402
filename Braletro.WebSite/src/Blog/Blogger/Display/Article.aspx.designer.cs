namespace Braletro.WebSite.Blog.Blogger.Display {
    public partial class Article {
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected global::System.Web.UI.WebControls.Repeater rpComment;
        protected global::Wuqi.Webdiyer.AspNetPager Pager;
        protected global::Braletro.WebSite.Blog.Blogger.Module.CommentAdd CommentAdd;
        protected global::System.Web.UI.WebControls.PlaceHolder phSidebar;
    }
}
