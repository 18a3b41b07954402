namespace Braletro.WebSite.Blog.Blogger
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected global::System.Web.UI.WebControls.Repeater rpArticleList;
        protected global::System.Web.UI.WebControls.PlaceHolder phSidebar;
    }
}
