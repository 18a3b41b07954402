namespace Braletro.WebSite.Blogger.Admin
{
    public partial class Default
    {
        protected global::System.Web.UI.WebControls.Repeater rpComment;
    }
}
