namespace Braletro.WebSite.Blogger.Admin.Article
{
    public partial class PostSelector
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected global::System.Web.UI.WebControls.DataList dlPostType;
    }
}
