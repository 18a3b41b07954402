namespace Braletro.WebSite.Blogger.Admin.Article
{
    public partial class Post_ArticleEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected global::System.Web.UI.WebControls.TextBox tbTitle;
        protected global::System.Web.UI.WebControls.CheckBox cbxIsOriginal;
        protected global::System.Web.UI.WebControls.CheckBox cbxLockTop;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategory;
        protected global::System.Web.UI.WebControls.DropDownList ddlChannel;
        protected global::Braletro.WebSite.UserControl.HtmlEditor MyEditor;
        protected global::System.Web.UI.WebControls.Button btSave;
        protected global::Braletro.WebSite.Blogger.Admin.UserControl.Upload Upload1;
        protected global::System.Web.UI.WebControls.TextBox tbExcerpt;
        protected global::System.Web.UI.WebControls.TextBox tbTag;
        protected global::System.Web.UI.WebControls.TextBox tbSourceName;
        protected global::System.Web.UI.WebControls.TextBox tbSourceUrl;
        protected global::System.Web.UI.WebControls.TextBox tbPingTarget;
        protected global::System.Web.UI.WebControls.CheckBox cbxAutoPing;
        protected global::System.Web.UI.WebControls.CheckBox cbxCommentStatus;
        protected global::System.Web.UI.WebControls.CheckBox cbxPingStatus;
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        protected global::System.Web.UI.WebControls.TextBox tbName;
        protected global::System.Web.UI.WebControls.RadioButtonList rblPostState;
        protected global::System.Web.UI.WebControls.DropDownList ddlPostYear;
        protected global::System.Web.UI.WebControls.DropDownList ddlPostMonth;
        protected global::System.Web.UI.WebControls.DropDownList ddlPostDay;
        protected global::System.Web.UI.WebControls.DropDownList ddlPostHours;
        protected global::System.Web.UI.WebControls.DropDownList ddlPostMinutes;
        protected global::System.Web.UI.WebControls.DropDownList ddlPostSeconds;
    }
}
