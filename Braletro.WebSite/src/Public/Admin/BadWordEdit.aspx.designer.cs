namespace Braletro.WebSite.Public.Admin
{
    public partial class BadWordEdit
    {
        protected global::System.Web.UI.WebControls.TextBox MyHtmlEditor;
        protected global::System.Web.UI.WebControls.Button btSave;
    }
}
