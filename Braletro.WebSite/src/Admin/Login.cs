/*
 * Handles back-office sign-in. On first load, a session that already holds an admin name is sent
 * straight to the redirect target. The login button checks the verification code, authenticates
 * the member, requires power 7 and stores the login name in session. The session key
 * Braletro_AdminName links the two handlers: what the click stores is what Page_Load later tests.
 * Each failure goes through Handler.Error, and success goes through Handler.Succeed with one link
 * onward.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Admin
{
    /// <summary>
    /// 后台登录
    /// </summary>
    public class Login : RootPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.TextBox tbLoginName;
        protected System.Web.UI.WebControls.TextBox tbPassword;
        protected System.Web.UI.WebControls.Button btLogin;
        public Login()
        {
            // Cleared here, whereas the member-facing InfoView page sets it to true.
            base.MemberPage = false;
        }

        /// <summary>
        /// 页面初始化事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "后台管理中心登录";
            if (!base.IsPostBack)
            {
                if (this.Session["Braletro_AdminName"] != null)
                {
                    if (!IsCustomRedirectUrl)
                    {
                        // Falls back to the admin home page only when no custom redirect was
                        // requested; the same rule is applied again after a successful login.
                        RedirectUrl = AppUrl + "/Admin/Default" + ExtensionName;
                    }
                    Response.Redirect(RedirectUrl);
                }
            }
        }

        /// <summary>
        /// btLogin按钮的Click事件
        /// </summary>
        protected void btLogin_Click(object sender, EventArgs e)
        {
            //验证码检查
            string inValidateCode = Caltenix.Web.Request.ReadParamsString("ValidateCode", string.Empty);
            // Compared case-insensitively by upper-casing both sides, so typing ab3d matches a
            // stored AB3D, while a missing session value fails outright. The session key includes
            // the DomainID, and this check sits outside the try, so it runs before any member
            // lookup.
            if (this.Session["ValidateCode_" + Braletro.Common.AppSetting.DomainID] == null || inValidateCode.ToUpper() != this.Session["ValidateCode_" + Braletro.Common.AppSetting.DomainID].ToString().ToUpper())
            {
                Handler.Error(base.MyTitle, base.CurrentUrl, string.Empty, new System.Exception("验证码输入有误！"));
                return;
            }
            try
            {
                //执行登录过程
                Braletro.Public.BusinessRules.Member rMember = new Braletro.Public.BusinessRules.Member();
                // Exceptions thrown by Check or PowerCheck fall to the catch below and are
                // reported through Handler.Error.
                pbMember eMember = rMember.Check(tbLoginName.Text, tbPassword.Text, string.Empty);
                //检查后台权限
                MemberGroup rMemberGroup = new MemberGroup();
                // PowerCheck returns one flag per requested power, so index 0 answers for power 7.
                bool[] bPower = rMemberGroup.PowerCheck(eMember.MemberGroupID, new int[1] { 7 });
                if (!bPower[0])
                {
                    Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, new PowerCheck(7));
                    return;
                }
                // This is the value Page_Load tests, so later first loads of this page redirect
                // immediately.
                this.Session["Braletro_AdminName"] = eMember.LoginName;
                if (!IsCustomRedirectUrl)
                {
                    RedirectUrl = AppUrl + "/Admin/Default" + ExtensionName;
                }
                string[] sLinkName = new string[1];
                string[] sLinkUrl = new string[1];
                sLinkName[0] = "返回 后台管理中心首页";
                sLinkUrl[0] = RedirectUrl;
                Handler.Succeed(base.MyTitle + "成功！", sLinkName, sLinkUrl);
            }
            catch (System.Exception ex) { Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, ex); }
        }
    }
}
