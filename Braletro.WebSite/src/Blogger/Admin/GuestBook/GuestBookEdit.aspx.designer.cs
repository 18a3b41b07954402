namespace Braletro.WebSite.Blogger.Admin.GuestBook
{
    public partial class GuestBookEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected global::System.Web.UI.WebControls.TextBox tbTitle;
        protected global::System.Web.UI.WebControls.CheckBox cbxPrivate;
        protected global::System.Web.UI.WebControls.TextBox tbBody;
        protected global::System.Web.UI.WebControls.Button btSave;
    }
}
