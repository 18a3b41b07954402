namespace Braletro.WebSite.Blog.Admin
{
    public partial class BloggerDirectoryHold
    {
        protected global::System.Web.UI.WebControls.TextBox MyHtmlEditor;
        protected global::System.Web.UI.WebControls.Button btSave;
    }
}
