namespace Braletro.WebSite.Blog.Blogger.Admin.Category
{
    public partial class CategoryEdit
    {
        protected global::System.Web.UI.WebControls.TextBox tbName;
        protected global::System.Web.UI.WebControls.DropDownList ddlIcon;
        protected global::System.Web.UI.WebControls.TextBox tbDisplayName;
        protected global::System.Web.UI.WebControls.TextBox tbDescription;
        protected global::System.Web.UI.WebControls.CheckBox cbxVisible;
        protected global::System.Web.UI.WebControls.Button btSave;
    }
}
