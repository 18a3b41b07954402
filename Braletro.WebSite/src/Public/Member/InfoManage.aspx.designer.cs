namespace Braletro.WebSite.Public.Member
{
    public partial class InfoManage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm InfoEdit_MainForm;
        protected global::System.Web.UI.HtmlControls.HtmlInputText tbLoginName;
        protected global::System.Web.UI.HtmlControls.HtmlInputText tbDisplayName;
        protected global::System.Web.UI.WebControls.TextBox OldPassword;
        protected global::System.Web.UI.HtmlControls.HtmlInputText tbEmail;
        protected global::System.Web.UI.WebControls.TextBox tbQuestion;
        protected global::System.Web.UI.WebControls.TextBox tbAnswer;
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        protected global::System.Web.UI.WebControls.TextBox tbPasswordEnter;
        protected global::System.Web.UI.WebControls.RadioButtonList rblSex;
        protected global::System.Web.UI.WebControls.RadioButtonList rblWedlock;
        protected global::System.Web.UI.WebControls.TextBox tbWork;
        protected global::System.Web.UI.WebControls.TextBox tbAddress;
        protected global::System.Web.UI.WebControls.TextBox tbRealName;
        protected global::System.Web.UI.WebControls.TextBox tbPhone;
        protected global::System.Web.UI.WebControls.TextBox tbMobile;
        protected global::System.Web.UI.WebControls.TextBox tbMSN;
        protected global::System.Web.UI.WebControls.TextBox tbQQ;
        protected global::System.Web.UI.WebControls.DropDownList ddlFace;
        protected global::System.Web.UI.WebControls.TextBox tbFace;
        protected global::System.Web.UI.WebControls.Button btUploadFace;
        protected global::System.Web.UI.WebControls.TextBox tbFaceWidth;
        protected global::System.Web.UI.WebControls.TextBox tbFaceHeight;
        protected global::System.Web.UI.WebControls.TextBox tbPhoto;
        protected global::System.Web.UI.WebControls.TextBox tbSignature;
        protected global::System.Web.UI.WebControls.TextBox tbMyLike;
        protected global::System.Web.UI.WebControls.TextBox tbIntro;
        protected global::System.Web.UI.WebControls.DropDownList ddlBirthday_Year;
        protected global::System.Web.UI.WebControls.DropDownList ddlBirthday_Month;
        protected global::System.Web.UI.WebControls.DropDownList ddlBirthday_Day;
        protected global::System.Web.UI.WebControls.Button btMemberSave;
    }
}
