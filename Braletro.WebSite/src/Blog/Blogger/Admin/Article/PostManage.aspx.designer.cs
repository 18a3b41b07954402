namespace Braletro.WebSite.Blog.Blogger.Admin.Article {
    public partial class PostManage {
        protected global::System.Web.UI.WebControls.DropDownList ddlPostType;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategory;
        protected global::System.Web.UI.WebControls.DropDownList ddlDate;
        protected global::System.Web.UI.WebControls.DropDownList ddlPostState;
        protected global::System.Web.UI.WebControls.TextBox tbKeyword;
        protected global::System.Web.UI.WebControls.Button btSelectData;
        protected global::System.Web.UI.WebControls.Repeater rpArticleList;
        protected global::Wuqi.Webdiyer.AspNetPager Pager;
    }
}
