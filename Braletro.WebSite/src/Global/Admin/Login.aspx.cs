/*
 * Handles the administration login page. Page_Load sends a visitor whose session already holds an
 * admin name straight to the redirect target. btLogin_Click checks the image code stored in
 * session, then logs the member in and requires the member's group to pass power check 7 in the
 * Public module. Only then does it store the login name in session and report success with a link
 * to the target.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.Web;

namespace Braletro.WebSite.Global.Admin
{
    public class Login : Braletro.Public.Web.PageBase.RootPage
    {
        protected HtmlForm MainForm;
        protected TextBox tbLoginName;
        protected TextBox tbPassword;
        protected Button btLogin;

        public Login()
        {
            // Set in the constructor so the base page has the value before any page event runs.
            base.MemberPage = false;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "后台管理中心登录";
            // Runs only on the first request; a postback from the form goes on to the click
            // handler instead.
            if (!IsPostBack && Session["Braletro_AdminName"] != null)
            {
                // A target supplied by the caller is kept; otherwise the admin home page is used.
                if (!base.IsCustomRedirectUrl)
                {
                    base.RedirectUrl = base.AppUrl + "/Global/Admin/Default" + ExtensionName;
                }
                Response.Redirect(base.RedirectUrl);
            }
        }

        protected void btLogin_Click(object sender, EventArgs e)
        {
            string ValidateCode = Caltenix.Web.Request.ReadParamsString("ValidateCode", string.Empty);
            // The comparison ignores case. A missing session code, for example when the image was
            // never loaded, counts as a mismatch.
            if (Session["ValidateCode_" + Braletro.Common.AppSetting.DomainID] == null ||
                ValidateCode.ToUpper() != Session["ValidateCode_" + Braletro.Common.AppSetting.DomainID].ToString().ToUpper()
                )
            {
                Braletro.Common.Web.Handler.Error(base.MyTitle, Request.RawUrl, string.Empty,
                    new Exception("验证码输入有误！"));
                return;
            }
            // Removed only after a match, so a code that has been accepted cannot be used again.
            Session.Remove("ValidateCode_" + Braletro.Common.AppSetting.DomainID);

            try
            {
                Braletro.Public.BusinessRules.Member MyMember = new Braletro.Public.BusinessRules.Member();
                Braletro.Public.Entity.pbMember MyData = MyMember.Login(tbLoginName.Text, tbPassword.Text, -1);

                Braletro.Public.BusinessRules.MemberGroup MyMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                // PowerList[0] is the result for the single power ID passed in the array.
                bool[] PowerList = MyMemberGroup.PowerCheck("Public", MyData.MemberGroupID, new int[] { 7 });
                if (!PowerList[0])
                {
                    Braletro.Common.Web.Handler.Error(base.MyTitle, Request.RawUrl, base.RedirectUrl,
                        new Braletro.Common.Exception.PowerCheck("Public", 7));
                    return;
                }

                Session["Braletro_AdminName"] = MyData.LoginName;

                if (!base.IsCustomRedirectUrl)
                {
                    base.RedirectUrl = base.AppUrl
                        + "/Global/Admin/Default" + ExtensionName;
                }

                Braletro.Common.Web.Handler.Succeed(base.MyTitle + "成功！"
                    , new string[] { "返回 后台管理中心首页" }
                    , new string[] { base.RedirectUrl }
                    );
            }
            catch (Exception ex)
            {
                // Any exception from the login, the power check or the session write is reported
                // through the same error handler.
                Braletro.Common.Web.Handler.Error(base.MyTitle, Request.RawUrl, base.RedirectUrl,
                      ex);
            }
        }
    }
}
