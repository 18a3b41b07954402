namespace Braletro.WebSite.Blog.Admin.Article
{
    public partial class ArticleManage
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlCommend;
        protected global::System.Web.UI.WebControls.DropDownList ddlChannel;
        protected global::System.Web.UI.WebControls.DropDownList ddlPostType;
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        protected global::System.Web.UI.WebControls.CheckBox cbxPostStateIn;
        protected global::System.Web.UI.WebControls.TextBox tbBlogID;
        protected global::System.Web.UI.WebControls.TextBox tbTag;
        protected global::System.Web.UI.WebControls.TextBox tbKeyword;
        protected global::System.Web.UI.WebControls.DropDownList ddlPostTime;
        protected global::System.Web.UI.WebControls.TextBox tbPostTimeDay;
        protected global::System.Web.UI.WebControls.DropDownList ddlAddTime;
        protected global::System.Web.UI.WebControls.TextBox tbAddTimeDay;
        protected global::System.Web.UI.WebControls.DropDownList ddlUpdateTime;
        protected global::System.Web.UI.WebControls.TextBox tbUpdateTimeDay;
        protected global::System.Web.UI.WebControls.Button btSelectData;
        protected global::System.Web.UI.WebControls.Repeater rpArticleList;
        protected global::Wuqi.Webdiyer.AspNetPager Pager;
    }
}
