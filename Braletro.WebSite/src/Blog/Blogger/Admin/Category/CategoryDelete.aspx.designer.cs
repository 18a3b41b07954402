namespace Braletro.WebSite.Blog.Blogger.Admin.Category
{
    public partial class CategoryDelete
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlMoveToCategory;
        protected global::System.Web.UI.WebControls.Button btDelete;
    }
}
