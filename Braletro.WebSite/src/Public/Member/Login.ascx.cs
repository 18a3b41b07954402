/*
 * Signs a member in from the posted LoginName, Password, CookieDays and ValidateCode values.
 * Page_Load reads them on every request and calls MyLogin only when Action is Login and the
 * required inputs are present. MyLogin checks the picture code against the one GetValidateCode
 * stored in session, then logs the member in and records the session as online. It finishes with a
 * success page linking to RedirectUrl.
 */
using System;
using System.Web.UI.HtmlControls;
using Braletro.WebSite;
using Braletro.Public.BusinessRules;
using Braletro.Public.Web.PageBase;
using Braletro.Common;
using BusinessRules = Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Public.Member
{
    public class Login : Braletro.Public.Web.PageBase.Public
    {
        protected HtmlForm MemberLogin_MainForm;

        protected bool CheckCodeByMemberLogin;
        protected string Action;
        protected string LoginName;
        protected string Password;
        protected string CookieDays;
        protected string ValidateCode;
        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "会员登录";

            // true is passed as the fallback, so the picture-code check is on unless the setting
            // says otherwise.
            CheckCodeByMemberLogin = Caltenix.DataType.Convert.ToBoolean(Config["CheckCodeByMemberLogin"], true);

            Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty);
            LoginName = Caltenix.Web.Request.ReadParamsString("LoginName", string.Empty);
            Password = Caltenix.Web.Request.ReadParamsString("Password", string.Empty);
            CookieDays = Caltenix.Web.Request.ReadParamsString("CookieDays", string.Empty);
            ValidateCode = Caltenix.Web.Request.ReadParamsString("ValidateCode", string.Empty);

            // With the check on, a request without a code just renders the form and shows no
            // error.
            if (CheckCodeByMemberLogin && string.IsNullOrEmpty(ValidateCode))
            {

                return;
            }

            // When cookies are in use, a missing CookieDays also just renders the form, so the
            // posted form must always send it.
            if (string.IsNullOrEmpty(CookieDays) && AppSetting.UseCookie)
            {
                return;
            }

            if (Action == "Login")
            {
                MyLogin(LoginName, Password, CookieDays, ValidateCode);
            }
        }

        public void MyLogin(string LoginName, string Password, string strCookieDays, string ValidateCode)
        {
            //验证码检查开始
            if (CheckCodeByMemberLogin)
            {
                string CheckCode = string.Empty;

                // The stored code is removed as soon as it is read, so each picture allows one
                // attempt; after a wrong entry a new picture is needed.
                if (this.Session["ValidateCode_" + Braletro.Common.AppSetting.DomainID] != null)
                {
                    CheckCode = this.Session["ValidateCode_" + Braletro.Common.AppSetting.DomainID].ToString().ToUpper();
                    this.Session.Remove("ValidateCode_" + Braletro.Common.AppSetting.DomainID);
                }

                // Both sides are uppercased, so typing "ab3k" matches a stored "AB3K". A missing
                // stored code always fails.
                if (string.IsNullOrEmpty(CheckCode) || ValidateCode.ToUpper() != CheckCode)
                {
                    Common.Web.Handler.Error(base.MyTitle, base.CurrentUrl, string.Empty, new Exception("验证码输入有误!"));
                    return;
                }
            }
            //验证码检查结束

            try
            {
                // Cookie lifetime is bounded to 0 through 3650 days, with 0 as the fallback.
                int CookieDays = Caltenix.DataType.Convert.ToInt32(strCookieDays, 0, 3650, 0);

                BusinessRules.Member bol = new BusinessRules.Member();
                Braletro.Public.Entity.pbMember MemberData = bol.Login(LoginName, Password, CookieDays);

                //在线
                BusinessRules.Online bol1 = new BusinessRules.Online();
                Caltenix.Web.Request.ClientInfo ClientInfo = new Caltenix.Web.Request().GetClientInfo();
                // The online record uses this session's id, the page title and URL, the client IP,
                // OS and browser, and the id of the member returned by Login.
                bol1.SetOnline(System.Web.HttpContext.Current.Session.SessionID, true, false, base.MyTitle, base.CurrentUrl, Caltenix.Web.Request.GetClientIP(true),
                        ClientInfo.OS, ClientInfo.Browser, MemberData.ID);

                string[] TitleText = new string[1];
                string[] TitleUrl = new string[1];

                TitleText[0] = "返回 " + base.RedirectUrl;
                TitleUrl[0] = base.RedirectUrl;
                Common.Web.Handler.Succeed(base.MyTitle + "成功！", TitleText, TitleUrl);
            }
            catch (Exception ex)
            {
                Common.Web.Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, ex);
            }
        }
    }
}
