/*
 * Runs the admin sign-in page. On a first request from a session that already holds an admin name,
 * the page redirects straight to the admin home page, or to the custom redirect target if one is
 * set. On the login button, the code checks the posted validation code against the copy stored in
 * the session under the domain ID. It then checks the credentials through Member.Check and the
 * group's power through MemberGroup.PowerCheck. Only after both pass does it store the login name
 * in the session and report success with a link onward.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Caltenix.Web;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Admin
{
    /// <summary>
    /// Login 的摘要说明
    /// </summary>
    public class Login : RootPage
    {
        protected HtmlForm MainForm;
        protected TextBox tbLoginName;
        protected TextBox tbPassword;
        protected Button btLogin;

        public Login()
        {
            // Set in the constructor, so the flag is already in place before any of the base
            // page's lifecycle events run.
            MemberPage = false;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "后台管理中心登录";
            // This runs only on a first request, so the button's postback always reaches
            // btLogin_Click. The session key is the one btLogin_Click writes on success.
            if (!IsPostBack && Session["Braletro_AdminName"] != null)
            {
                if (!IsCustomRedirectUrl)
                {
                    RedirectUrl = AppUrl + "/Admin/Default" + ExtensionName;
                }
                Response.Redirect(RedirectUrl);
            }

        }

        protected void btLogin_Click(object sender, EventArgs e)
        {
            string ValidateCode = Caltenix.Web.Request.ReadParamsString("ValidateCode", String.Empty);
            // A missing session code fails, and so does a mismatch after upper-casing both sides,
            // so "ab3k" matches "AB3K".
            if (Session["ValidateCode_" + AppSetting.DomainID] == null || ValidateCode.ToUpper() != Session["ValidateCode_" + AppSetting.DomainID].ToString().ToUpper())
            {

                Handler.Error(MyTitle, CurrentUrl, String.Empty, new Exception("验证码输入有误！"));

                return;
            }
            // The code is removed only after a match, so each stored code allows one login attempt
            // past this point; a mismatch returns above and leaves it in place.
            Session.Remove("ValidateCode_" + AppSetting.DomainID);
            try
            {
                //登录验证会员
                Braletro.Public.BusinessRules.Member member = new Braletro.Public.BusinessRules.Member();
                // Any exception thrown by the credential check lands in the catch below and is
                // reported through Handler.Error.
                Braletro.Public.Entity.pbMember entity = member.Check(tbLoginName.Text, tbPassword.Text, "");

                //权限检查
                if (!new MemberGroup().PowerCheck(entity.MemberGroupID, 7)[0])
                {
                    // The visitor gets an error and no session is written.
                    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(7));
                    return;
                }

                //设置Session
                this.Session["Braletro_AdminName"] = entity.LoginName;
                if (!IsCustomRedirectUrl)
                {
                    RedirectUrl = AppUrl + "/Admin/Default" + ExtensionName;
                }
                Handler.Succeed(MyTitle + "成功！", new string[] { "返回 后台管理中心首页" }, new string[] { RedirectUrl });
            }
            catch (Exception ex)
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, ex);
            }
        }
    }
}
