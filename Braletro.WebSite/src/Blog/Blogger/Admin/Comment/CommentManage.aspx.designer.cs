namespace Braletro.WebSite.Blog.Blogger.Admin.Comment
{
    public partial class CommentManage
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlCommentState;
        protected global::System.Web.UI.WebControls.TextBox tbAuthorName;
        protected global::System.Web.UI.WebControls.Button btSelectData;
        protected global::System.Web.UI.WebControls.Repeater rpComment;
        protected global::Wuqi.Webdiyer.AspNetPager Pager;
        protected global::System.Web.UI.WebControls.Button btDelete;
        protected global::System.Web.UI.WebControls.Button btCheckup;
    }
}
