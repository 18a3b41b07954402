namespace Braletro.WebSite.Public.Admin
{
    public partial class LinkAdd
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlIcon;
        protected global::System.Web.UI.WebControls.TextBox tbName;
        protected global::System.Web.UI.WebControls.TextBox tbUrl;
        protected global::System.Web.UI.WebControls.DropDownList ddlLinkCategory;
        protected global::System.Web.UI.WebControls.TextBox tbDescription;
        protected global::System.Web.UI.WebControls.Button btSave;
        protected global::System.Web.UI.WebControls.TextBox tbImage;
        protected global::System.Web.UI.WebControls.TextBox tbRssUrl;
        protected global::System.Web.UI.WebControls.DropDownList ddlRating;
        protected global::System.Web.UI.WebControls.DropDownList ddlTarget;
        protected global::System.Web.UI.WebControls.CheckBox cbxVisible;
        protected global::System.Web.UI.WebControls.TextBox tbNotes;
    }
}
