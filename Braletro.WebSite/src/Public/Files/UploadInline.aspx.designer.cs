namespace Braletro.WebSite.Public.Files
{
    public partial class UploadInline
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm UploadForm;
        protected global::System.Web.UI.WebControls.Button btn_upload;
    }
}
