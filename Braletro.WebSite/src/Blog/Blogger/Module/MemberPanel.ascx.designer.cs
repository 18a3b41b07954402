namespace Braletro.WebSite.Blog.Blogger.Module {
    public partial class MemberPanel {
        protected global::System.Web.UI.WebControls.Panel plGuest;
        protected global::System.Web.UI.WebControls.Panel plMember;
    }
}
