namespace Braletro.WebSite.Blog.Admin
{
    public partial class SitePlacardEdit
    {
        protected global::Braletro.WebSite.UserControl.HtmlEditor MyHtmlEditor;
        protected global::System.Web.UI.WebControls.Button btSave;
    }
}
