/*
 * Member login page driven by request parameters rather than server controls. Page_Load reads the
 * action, login name, password, cookie days and validation code. It returns early when a required
 * input is missing, and calls MyLogin only when Action is "Login". MyLogin checks the one-time
 * validation code kept in session, logs in through the Member business object, records the member
 * as online, and reports the outcome through Handler.
 */
using System;
using System.Web;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Public.Member
{
    public class Login : Braletro.Public.Web.PageBase.Public
    {
        protected System.Web.UI.HtmlControls.HtmlForm MemberLogin_MainForm;
        protected bool CheckCodeByMemberLogin;
        protected string Action, LoginName,Password, CookieDays, ValidateCode;
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "会员登录";
            // The configuration flag defaults to true, so a validation code is required unless the
            // setting turns the check off.
            CheckCodeByMemberLogin = Convert.ToBoolean(Config["CheckCodeByMemberLogin"], true);
            Action = Caltenix.Web.Request.ReadParamsString("Action");
            LoginName = Caltenix.Web.Request.ReadParamsString("LoginName");
            Password = Caltenix.Web.Request.ReadParamsString("Password");
            CookieDays = Caltenix.Web.Request.ReadParamsString("CookieDays");
            ValidateCode = Caltenix.Web.Request.ReadParamsString("ValidateCode");
            // Returning here raises no error and simply renders the page, so a first visit without
            // a code is not treated as a failed login.
            if (CheckCodeByMemberLogin && string.IsNullOrEmpty(ValidateCode))
            {
                return;
            }
            // When cookies are in use, the request must carry CookieDays, even as "0", or no login
            // is attempted.
            if(string.IsNullOrEmpty(CookieDays) && AppSetting.UseCookie)
                return;
            if (Action == "Login")
            {
                MyLogin(LoginName, Password, CookieDays, ValidateCode);
            }
        }
        /// <summary>
        /// When the code check is on, callers must pass a non-null ValidateCode, because it is
        /// upper-cased without a null test; Page_Load guarantees this.
        /// </summary>
        public void MyLogin(string LoginName, string Password, string strCookieDays, string ValidateCode)
        {
            if (CheckCodeByMemberLogin)
            {
                string _ValidateCode = string.Empty;
                // The session key includes the domain ID. The stored code is removed as soon as it
                // is read, so each code can be tried only once and a wrong entry needs a new code.
                // Upper-casing both sides makes the comparison case-insensitive.
                if (Session["ValidateCode_" + AppSetting.DomainID] != null)
                {
                    _ValidateCode = Session["ValidateCode_" + AppSetting.DomainID].ToString().ToUpper();
                    Session.Remove("ValidateCode_" + AppSetting.DomainID);
                }
                if (string.IsNullOrEmpty(_ValidateCode) || ValidateCode.ToUpper() != _ValidateCode)
                {
                    Handler.Error(MyTitle, CurrentUrl, string.Empty, new Exception("验证码输入有误!"));
                    return;
                }
            }
            try
            {
                // Cookie days are parsed with bounds 0 to 3650 and 0 as the last argument.
                int _CookieDays = Convert.ToInt32(strCookieDays, 0, 3650, 0);
                Braletro.Public.BusinessRules.Member MyBus = new Braletro.Public.BusinessRules.Member();
                Braletro.Public.Entity.pbMember MyData;
                MyData = MyBus.Login(LoginName, Password, _CookieDays);
                Online OnlineBus = new Online();
                Caltenix.Web.Request.ClientInfo ci = new Caltenix.Web.Request().GetClientInfo();
                // The online record is keyed by session ID and links the member ID with the page
                // title, URL, client IP, OS and browser.
                OnlineBus.SetOnline(HttpContext.Current.Session.SessionID, true, false, MyTitle, CurrentUrl, Caltenix.Web.Request.GetClientIP(true), ci.OS, ci.Browser, MyData.ID);
                Handler.Succeed(
                    MyTitle + "成功！",
                    new string[] { "返回 " + RedirectUrl },
                    new string[] { RedirectUrl }
                    );
            }
            catch (Exception ex)
            {
                // An exception from Login, the client lookup or SetOnline is reported here instead
                // of the success page.
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, ex);
            }
        }
    }
}
