/*
 * Gives every portal page a shared lifecycle. Before init, it loads the application and public
 * configuration and may open one data session that the whole request shares through
 * HttpContext.Items. It then picks a redirect target, runs the IP block check and enforces member
 * or admin login. On load and again at render it records the visitor's location for the session,
 * and at unload it closes the shared session. Member data is signed in lazily on first use of
 * Member or IsLogin, and forms are rendered through writers that set every action attribute to the
 * raw request URL.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Public.Entity;
using Braletro.Common.DataAccess;
using NHibernate;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;

namespace Braletro.Public.Web.PageBase
{
    /// <summary>
    /// 页面根类，必须从此类或其子类继承，功能包括身份预加载、身份验证、样板初始化
    /// </summary>
    public class RootPage : Page
    {
        #region 公用绑定属性

        /// <summary>
        /// Set by the bool constructor or by subclasses; when true, OnPreInit sends visitors who
        /// are not signed in to the member login page.
        /// </summary>
        private bool _MemberPage;
        /// <summary>
        /// 会员身份页面属性
        /// </summary>
        public bool MemberPage
        {
            get
            {
                return _MemberPage;
            }
            set
            {
                _MemberPage = value;
            }
        }

        /// <summary>
        /// When true, OnPreInit requires Session["Braletro_AdminName"] to be set and otherwise
        /// reports an error pointing to the admin login page; PublicAdmin sets it in its
        /// constructor.
        /// </summary>
        private bool _AdminPage;
        /// <summary>
        /// 管理员身份页面属性
        /// </summary>
        public bool AdminPage
        {
            get
            {
                return _AdminPage;
            }
            set
            {
                _AdminPage = value;
            }
        }        

        /// <summary>
        /// Used as the online location in OnLoad and as the fallback for CurrentLocation in Render.
        /// </summary>
        private string _MyTitle;
        /// <summary>
        /// 页面标题属性
        /// </summary>
        public string MyTitle
        {
            get
            {
                return _MyTitle;
            }
            set
            {
                _MyTitle = value;
            }            
        }

        /// <summary>
        /// Starts empty; if it is still empty at Render, it is filled from MyTitle before the
        /// location is recorded.
        /// </summary>
        private string _CurrentLocation = string.Empty;
        /// <summary>
        /// 在会员系统中显示当前位置
        /// </summary>
        public string CurrentLocation
        {
            get
            {
                return _CurrentLocation;
            }
            set
            {
                _CurrentLocation = value;
            }                  
        }

        /// <summary>
        /// Defaults to true, so the IP block check in OnPreInit runs unless a page turns it off
        /// before PreInit.
        /// </summary>
        public bool _IPBlock = true;
        /// <summary>
        /// 是否允许IP禁止功能
        /// </summary>
        public bool IPBlock
        {
            get
            {
                return _IPBlock;
            }
            set
            {
                _IPBlock = value;
            }
        }
        #endregion

        #region 公用只读属性

        /// <summary>
        /// Filled only by SignIn; the first read of Member or IsLogin triggers SignIn, and later
        /// reads return the stored result.
        /// </summary>
        private Entity.pbMember _Member;
        /// <summary>
        /// 会员信息
        /// </summary>
        public Entity.pbMember Member
        {
            get
            {
                if (!IsSignIn)
                {
                    SignIn();
                }
                return _Member;
            }
        }

        /// <summary>
        /// Set from AppSetting.AppUrl in OnPreInit, so it is null before PreInit has run.
        /// </summary>
        private string _AppUrl;
        /// <summary>
        /// 系统URL
        /// </summary>
        public string AppUrl
        {
            get
            {
                return _AppUrl;
            }
        }

        /// <summary>
        /// Becomes true only when SignIn loads a member whose ID is greater than zero.
        /// </summary>
        public bool _IsLogin;
        /// <summary>
        /// 是否已登陆
        /// </summary>
        public bool IsLogin
        {
            get
            {
                if (!IsSignIn)
                {
                    SignIn();
                }
                return _IsLogin;
            }
        }

        /// <summary>
        /// 文件扩张名
        /// </summary>
        public string ExtensionName
        {
            get
            {
                return AppSetting.ExtensionName;
            }
        }

        /// <summary>
        /// Chosen in OnPreInit: a local Redirect parameter first, else the referring page, else
        /// AppUrl.
        /// </summary>
        public string _RedirectUrl;
        /// <summary>
        /// 页面跳转地址
        /// </summary>
        public string RedirectUrl
        {
            get
            {
                return _RedirectUrl;
            }
            set
            {
                _RedirectUrl = value;
            }
        }

        /// <summary>
        /// True only when a Redirect parameter passed the local check; it stops the referrer from
        /// replacing that value.
        /// </summary>
        public bool _IsCustomRedirectUrl;
        /// <summary>
        /// 是否自定义跳转地址
        /// </summary>
        public bool IsCustomRedirectUrl
        {
            get
            {
                return _IsCustomRedirectUrl;
            }
            set
            {
                _IsCustomRedirectUrl = value;
            }
        }
        /// <summary>
        /// 数据会话
        /// </summary>
        public DataSession MyDataSession;

        /// <summary>
        /// 数据访问
        /// </summary>
        protected DataAccess MyDataAccess;

        /// <summary>
        /// AppUrl joined to the Public directory path with a slash, set in OnPreInit.
        /// </summary>
        private string _PublicUrl;
        /// <summary>
        /// 公共URL
        /// </summary>
        public string PublicUrl
        {
            get
            {
                return _PublicUrl;
            }
        }

        public Dictionary<string, string> _PublicConfig;
        /// <summary>
        /// 公共配置信息
        /// </summary>
        public Dictionary<string, string> PublicConfig
        {
            get
            {
                return _PublicConfig;
            }
        }

        /// <summary>
        /// 公共服务目录
        /// </summary>
        public string PublicDirectory
        {
            get
            {            
                return SysType.GetPath("Public");
            }
        }

        #endregion

        #region 类方法

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // 计算页面执行时间
            HttpContext.Current.Items["StartTimer"] = DateTime.Now;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public RootPage()
        {
            // Stores the current time in HttpContext.Items["StartTimer"] so the page's run time
            // can be measured against it.
            Init();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public RootPage(bool IsMemberPage)
        {
            // Setting the field here, before PreInit, is what makes the member login check in
            // OnPreInit apply.
            _MemberPage = IsMemberPage;
            Init();
        }                       

        /// <summary>
        /// 读取已登陆会员信息
        /// </summary>
        private void SignIn()
        {
            // Set before the attempt, so sign-in is tried at most once per page even if it fails,
            // and the Member read below does not call SignIn again.
            IsSignIn = true;
            Braletro.Public.BusinessRules.Member objBusiness = new Braletro.Public.BusinessRules.Member();
            try
            {
                _Member = objBusiness.SignIn();
            }
            catch (Exception ex)
            {
                // A failure is reported through Handler.Error with the member login page as
                // target, passing the current raw URL as Redirect; _IsLogin then stays false.
                Handler.Error("身份验证", Request.RawUrl,
                                    AppUrl + "/" + SysType.GetPath("Public") + "/Member/Login.aspx?Redirect=" + HttpUtility.UrlEncode(Request.RawUrl),
                                    new Exception("身份验证失败，请重新登录！", ex));
                return;
            }
            // A member whose ID is 0 or less counts as a guest.
            if (Member.ID > 0)
            {
                _IsLogin = true;
            }            
        }

        /// <summary>
        /// 重载加载方法
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {

            // The base call raises the Load event first, so the page's own Load handlers, which
            // may set MyTitle, run before the location is recorded.
            base.OnLoad(e);                        
            Braletro.Public.BusinessRules.Online objBusiness = new Braletro.Public.BusinessRules.Online();
            // Records the location for this session ID using MyTitle and the raw URL; Render
            // records it again with CurrentLocation.
            objBusiness.SetOnlineLocation(this.Session.SessionID, this.MyTitle, this.Request.RawUrl);            
        }        

        /// <summary>
        /// 预初始化：读取配置、打开共享数据会话、确定跳转地址、IP禁止及身份验证
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            // AppUrl must be read first, because PublicUrl and every login address below are built
            // from it.
            _AppUrl = AppSetting.AppUrl;
            _PublicUrl = AppUrl + "/" + PublicDirectory;
            _PublicConfig = Config.Get("Public");
            // The shared session is opened unless the app setting is exactly "false"; a missing
            // setting also opens it.
            if ((ConfigurationManager.AppSettings["UsePageDataConnetShared"] ?? string.Empty).ToLower() != "false")
            {
                MyDataAccess = new DataAccess();
                MyDataSession = MyDataAccess.DataSession;
                // Stored under this key so that OnUnload, and other code in the same request, can
                // find and close the same session.
                HttpContext.Current.Items["Braletro_DataSession"] = MyDataSession;
                MyDataAccess.DataSession.Open();
            }
            // A non-empty Redirect value that fails IsLocalRedirect is dropped, so only local
            // targets are kept.
            _RedirectUrl = Caltenix.Web.Request.ReadParamsString("Redirect", string.Empty);
            if (!string.IsNullOrEmpty(_RedirectUrl) && !IsLocalRedirect(_RedirectUrl))
            {
                _RedirectUrl = string.Empty;
            }
            // Example: with no Redirect and no referrer the target is AppUrl;
            // Redirect=/Member/Index.aspx keeps that path and marks it custom.
            if (string.IsNullOrEmpty(_RedirectUrl))
            {
                _RedirectUrl = AppUrl;
            }
            else
            {
                _IsCustomRedirectUrl = true;
            }
            // Without a custom target, the referring page, when known, replaces AppUrl.
            if (Request.UrlReferrer != null && !_IsCustomRedirectUrl)
            {
                _RedirectUrl = Request.UrlReferrer.ToString();
            }
            // Only an ExceptionBase from the check is caught and reported, with RedirectUrl as the
            // target; other exceptions propagate.
            if (IPBlock)
            {
                try
                {
                    Braletro.Public.BusinessRules.Main objBusiness = new Braletro.Public.BusinessRules.Main();
                    objBusiness.IPBlock();
                }
                catch (ExceptionBase ex)
                {
                    Handler.Error("IP禁止", Request.RawUrl, RedirectUrl, ex);
                }
            }
            // Reading IsLogin here runs SignIn if it has not run yet; the return skips the admin
            // check after a member failure.
            if (MemberPage && !IsLogin)
            {
                Handler.Error("会员操作", Request.RawUrl,
                                    AppUrl + "/" + SysType.GetPath("Public") + "/Member/Login.aspx?Redirect=" + HttpUtility.UrlEncode(Request.RawUrl),
                                    new Exception("此页面只必须以会员身份登录后才可进行！"));
                return;
            }
            // Admin access depends only on this session key being present.
            if (AdminPage && Session["Braletro_AdminName"] == null)
            {
                Handler.Error("管理员操作", Request.RawUrl, AppUrl + "/Global/Admin/Login.aspx?Redirect=" + HttpUtility.UrlEncode(Request.RawUrl), new Exception("此页面必须以管理员身份登录后才可访问！"));
            }
        }

        /// <summary>
        /// 卸载时关闭共享数据会话
        /// </summary>
        /// <param name="e"></param>
        protected override void OnUnload(EventArgs e)
        {
            // Closes only when sharing is not switched off and a session was stored for this
            // request; the base handler runs last.
            if ((ConfigurationManager.AppSettings["UsePageDataConnetShared"] ?? string.Empty).ToLower() != "false" && HttpContext.Current.Items["Braletro_DataSession"] != null)
            {
                MyDataSession = (DataSession)HttpContext.Current.Items["Braletro_DataSession"];
                // The session taken from HttpContext.Items is the one OnPreInit opened; it is
                // closed with true and then disposed.
                MyDataSession.Close(true);
                MyDataSession.Dispose();
            }
            base.OnUnload(e);
        }

        /// <summary>
        /// 判断跳转地址是否属于本站点
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private bool IsLocalRedirect(string url)
        {
            // Spaces are trimmed so they cannot hide the prefixes checked next.
            string target = url.Trim();
            // Targets starting with //, /\ or \ are refused because browsers can read them as
            // addresses on another host.
            if (target.StartsWith("//") || target.StartsWith("/\\") || target.StartsWith("\\"))
            {
                return false;
            }
            Uri targetUri;
            // If the target is not absolute, it is accepted when it has no colon, or when a /, ?
            // or # comes before the first colon, so the colon cannot be a scheme separator.
            // Example: "a/b:c" has its colon at 3 and its slash at 1, so it is accepted.
            if (!Uri.TryCreate(target, UriKind.Absolute, out targetUri))
            {
                return target.IndexOf(':') < 0 || target.IndexOfAny(new char[] { '/', '?', '#' }) > -1 && target.IndexOf(':') > target.IndexOfAny(new char[] { '/', '?', '#' });
            }
            // Absolute targets must use http or https; other schemes such as javascript: are
            // refused.
            if (targetUri.Scheme != Uri.UriSchemeHttp && targetUri.Scheme != Uri.UriSchemeHttps)
            {
                return false;
            }
            // A host that matches the current request's host, ignoring case, counts as local.
            if (string.Equals(targetUri.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // Otherwise the host must match AppUrl's host; an empty or unparsable AppUrl refuses
            // the target.
            Uri appUri;
            return !string.IsNullOrEmpty(AppUrl) && Uri.TryCreate(AppUrl, UriKind.Absolute, out appUri)
                && string.Equals(targetUri.Host, appUri.Host, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// IsSignIn
        /// </summary>
        private bool IsSignIn = false;

        /// <summary>
        /// 渲染
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // CurrentLocation falls back to MyTitle only if nothing set it and a title exists.
            if (string.IsNullOrEmpty(CurrentLocation) && !string.IsNullOrEmpty(this.MyTitle))
            {
                CurrentLocation = MyTitle;
            }
            Braletro.Public.BusinessRules.Online objBusiness = new Braletro.Public.BusinessRules.Online();
            // Recorded at render time, so a location set during the page's events is the one
            // stored.
            objBusiness.SetOnlineLocation(this.Session.SessionID, CurrentLocation, this.Request.RawUrl);            

            try
            {
                // Html32TextWriter is tested first because it derives from HtmlTextWriter; each
                // branch wraps the same InnerWriter, so output still reaches the response.
                if (writer is Html32TextWriter)
                {
                    writer = new FormFixerHtml32TextWriter(writer.InnerWriter);
                }
                else
                {
                    writer = new FormFixerHtmlTextWriter(writer.InnerWriter);
                }
                base.Render(writer);
            }
            catch
            {
                throw;
            }
        }

        #endregion
    }

    /// <summary>
    /// 会员中心必须使用的页面类
    /// </summary>
    public class Public : RootPage
    {
        /// <summary>
        /// Only forwards to RootPage.OnPreInit, so the member and admin checks behave as in the
        /// base class.
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
        }
    }

    /// <summary>
    /// 会员中心管理员必须使用的页面类
    /// </summary>
    public class PublicAdmin : Public
    {
        public PublicAdmin()
        {
            // Set in the constructor so it is already true when RootPage.OnPreInit checks the
            // admin session.
            AdminPage = true;
        }

        protected void Page_PreInit(object sender, EventArgs e)
        {

        }
    }

    /// <summary>
    /// Replaces the value of every attribute named action, compared without case, with the raw URL
    /// captured when the writer is built; this version serves pages that render with
    /// Html32TextWriter.
    /// </summary>
    internal class FormFixerHtml32TextWriter : Html32TextWriter
    {
        private string _url;

        internal FormFixerHtml32TextWriter(TextWriter writer) : base(writer)
        {
            // RawUrl is the address the browser requested, so forms post back to that address.
            this._url = HttpContext.Current.Request.RawUrl;
        }

        public override void WriteAttribute(string name, string value, bool encode)
        {

            if (_url != null && string.Compare(name, "action", true) == 0)
            {
                value = _url;
            }
            base.WriteAttribute(name, value, encode);
        }
    }

    /// <summary>
    /// Performs the same action-attribute replacement as FormFixerHtml32TextWriter, for the
    /// standard HtmlTextWriter.
    /// </summary>
    internal class FormFixerHtmlTextWriter : HtmlTextWriter
    {
        private string _url;

        internal FormFixerHtmlTextWriter(TextWriter writer) : base(writer)
        {
            this._url = HttpContext.Current.Request.RawUrl;
        }

        public override void WriteAttribute(string name, string value, bool encode)
        {

            if (_url != null && string.Compare(name, "action", true) == 0)
            {
                value = _url;
            }
            base.WriteAttribute(name, value, encode);
        }
    }
}
