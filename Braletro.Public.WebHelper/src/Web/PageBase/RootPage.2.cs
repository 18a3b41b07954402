/*
 * Page base class that sets up per-request state before derived page code runs. OnPreInit fills
 * the application and current URLs, may open a shared DataSession kept in HttpContext.Items,
 * settles the redirect target, runs the IP check, then requires member or admin sign-in where the
 * page asks for it. OnLoad and Render record the visitor's location through Online, Render also
 * swaps in form-fixing writers, and OnUnload closes and disposes the shared session. Member and
 * admin sign-in are lazy: the first read of Member, IsLogin, AdminMember or IsAdminLogin triggers
 * it once per page instance.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Caltenix.Web;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Entity.BusinessRules;
using Braletro.Common.Entity.Web;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.UIHelper;

namespace Braletro.Public.Web.PageBase
{
    public class RootPage : Page
    {

        /// <summary>
        /// Defaults to true, so OnPreInit runs the IP check unless a derived page turns it off
        /// before then, for example in its constructor.
        /// </summary>
        public bool _IPBlock = true;//IP是否进行屏蔽处理

        /// <summary>
        /// 获取或设置是否对当前IP地址进行屏蔽
        /// </summary>
        public bool IPBlock
        {
            get { return _IPBlock; }
            set { _IPBlock = value; }
        }

        #region 属性

        /// <summary>
        /// Both flags are read only in OnPreInit, so a derived page must set them before that
        /// stage.
        /// </summary>
        private bool _MemberPage;//检查是否会员页面
        private bool _AdminPage;//检查是否是管理员页面

        /// <summary>
        /// 检查是否会员页面
        /// </summary>
        public bool MemberPage
        {
            get { return _MemberPage; }
            set { _MemberPage = value; }
        }

        /// <summary>
        /// 检查是否管理员页面
        /// </summary>
        public bool AdminPage
        {
            get { return _AdminPage; }
            set { _AdminPage = value; }
        }

        private string _MyTitle = string.Empty;//当前页面标题

        /// <summary>
        /// 当前页面标题
        /// </summary>
        public string MyTitle
        {
            get { return _MyTitle; }
            set { _MyTitle = value; }
        }

        private string _CurrentLocation = string.Empty;//当前位置

        /// <summary>
        /// 当前位置
        /// </summary>
        public string CurrentLocation
        {
            get { return _CurrentLocation; }
            set { _CurrentLocation = value; }
        }

        /// <summary>
        /// Built in OnPreInit from the configured scheme, the request authority and the raw URL
        /// including the query; it stays empty when Request.Url or RawUrl is null.
        /// </summary>
        private string _CurrentUrl = string.Empty;

        private pbMember _Member;

        /// <summary>
        /// 会员基础资料
        /// </summary>
        public pbMember Member
        {
            get
            {
                // Sign-in runs on the first read only; later reads return the cached value, which
                // can still be null if sign-in failed and Handler.Error returned.
                if (!IsSignIn)
                    SignIn();
                return _Member;
            }
        }

        private pbMember _AdminMember;

        /// <summary>
        /// 管理员基础资料
        /// </summary>
        public pbMember AdminMember
        {
            get
            {
                if (!IsAdminSignIn)
                    AdminSignIn();
                return _AdminMember;
            }
        }

        private string _AppUrl;

        /// <summary>
        /// 应用程序网址
        /// </summary>
        public string AppUrl
        {
            get { return _AppUrl; }
        }

        /// <summary>
        /// 当前页面网址
        /// </summary>
        public string CurrentUrl
        {
            get { return _CurrentUrl; }
        }

        public bool _IsLogin = false;

        /// <summary>
        /// 会员是否已经登录
        /// </summary>
        public bool IsLogin
        {
            get
            {
                // True only when the signed-in member has an ID greater than zero.
                if (!IsSignIn)
                    SignIn();
                return _IsLogin;
            }
        }

        public bool _IsAdminLogin = false;

        /// <summary>
        /// 管理员是否已经登录
        /// </summary>
        public bool IsAdminLogin
        {
            get
            {
                if (!IsAdminSignIn)
                    AdminSignIn();
                return _IsAdminLogin;
            }
        }

        /// <summary>
        /// Filled once per page instance by the field initializer, before either constructor body
        /// runs.
        /// </summary>
        public readonly Dictionary<string, string> Config = Common.Config.Get();

        //页面文件扩展名
        public string ExtensionName
        {
            get { return AppSetting.ExtensionName; }
        }

        public string _RedirectUrl;
        /// <summary>
        /// 来源地址
        /// </summary>
        public string RedirectUrl
        {
            get { return _RedirectUrl; }
            set { _RedirectUrl = value; }
        }

        /// <summary>
        /// Set in OnPreInit when an accepted Redirect parameter was supplied, which stops the
        /// referrer from replacing it.
        /// </summary>
        public bool _IsCustomRedirectUrl;
        /// <summary>
        /// 是否强制指定来源地址后，不会被RefferUrl覆盖
        /// </summary>
        public bool IsCustomRedirectUrl
        {
            get { return _IsCustomRedirectUrl; }
            set { _IsCustomRedirectUrl = value; }
        }

        public DataSession MyDataSession;

        #endregion

        /// <summary>
        /// 初始化RootPage类的新实例
        /// </summary>
        public RootPage()
        {
            Init();
        }

        /// <summary>
        /// 初始化RootPage类的新实例
        /// </summary>
        /// <param name="IsMemberPage">当前页是否为会员管理页面</param>
        public RootPage(bool IsMemberPage)
        {
            _MemberPage = IsMemberPage;
            Init();
        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        private void Init()
        {
            // Stores the request start time in HttpContext.Items, so construction needs a current
            // HttpContext.
            HttpContext.Current.Items["StartTimer"] = DateTime.Now;
        }

        #region 私有成员

        private bool IsSignIn = false;//是否已登录验证
        /// <summary>
        /// 会员登录
        /// </summary>
        private void SignIn()
        {
            // Set before signing in, so the Member read below returns the cached value instead of
            // calling SignIn again, and a failed attempt is not retried.
            IsSignIn = true;
            Member Obj = new Member();
            try
            {
                _Member = Obj.SignIn();

            }
            catch (Exception e)
            {
                // Sends the visitor to the member login page with the current URL encoded as
                // Redirect; the return leaves _IsLogin false.
                Handler.Error("身份验证", CurrentUrl, AppUrl + "/Member/Login.aspx?Redirect=" + HttpUtility.UrlEncode(CurrentUrl), new Exception("身份验证失败，请重新登录！", e));
                return;
            }
            if (Member.ID > 0)
                _IsLogin = true;
        }

        private bool IsAdminSignIn = false;//是否已登录验证
        /// <summary>
        /// 管理员登录
        /// </summary>
        private void AdminSignIn()
        {
            // Set first for the same reason as in SignIn: the AdminMember read below must not call
            // AdminSignIn again.
            IsAdminSignIn = true;
            // The admin identity comes only from this session key; without it _AdminMember stays
            // null and _IsAdminLogin stays false.
            if (Session["Braletro_AdminName"] != null)
            {
                Member Obj = new Member();
                _AdminMember = Obj.LoadData(Session["Braletro_AdminName"].ToString());
            }

            if (_AdminMember != null && AdminMember.ID > 0)
                _IsAdminLogin = true;
        }

        /// <summary>
        /// 检查跳转地址是否属于本站
        /// </summary>
        private bool IsLocalRedirectUrl(string url)
        {
            // Protocol-relative and backslash-led forms are rejected outright, e.g.
            // "//other.host/x" returns false.
            if (url.StartsWith("//") || url.StartsWith("\\") || url.StartsWith("/\\"))
                return false;

            Uri target;
            // A relative path such as "/Member/Index.aspx" does not parse as absolute and is
            // accepted as local.
            if (!Uri.TryCreate(url, UriKind.Absolute, out target))
                return true;

            // Absolute URLs with any other scheme, such as mailto: or ftp:, are rejected.
            if (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps)
                return false;

            if (Request.Url != null && string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase))
                return true;

            Uri app;
            // Otherwise the host must equal AppUrl's host; an empty or unparsable AppUrl rejects
            // the URL.
            return !string.IsNullOrEmpty(AppUrl) && Uri.TryCreate(AppUrl, UriKind.Absolute, out app)
                && string.Equals(target.Host, app.Host, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Created in OnPreInit only when the shared-connection setting is not "false".
        /// </summary>
        protected DataAccess MyDataAccess;
        #endregion

        #region 资源加载

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Runs after base.OnLoad, so a MyTitle set by Load handlers is the one recorded.
            Online Obj = new Online();
            Obj.SetOnlineLocation(Session.SessionID, MyTitle, CurrentUrl);
        }

        /// <summary>
        /// OnPreInit在OnInit前执行
        /// 地址检查并进行重定向
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);

            // Read first because the redirect fallback and login URLs below are built from it.
            _AppUrl = AppSetting.AppUrl;

            if (Request.Url != null && Request.RawUrl != null)
                _CurrentUrl = AppSetting.UrlScheme + Request.Url.Authority + Request.RawUrl;

            // Any value except exactly "false", including a missing key, enables the shared
            // session; storing it in Items lets other code in the same request and OnUnload find
            // it.
            if (ConfigurationManager.AppSettings["UsePageDataConnetShared"] != "false")
            {
                MyDataAccess = new DataAccess();
                MyDataSession = MyDataAccess.DataSession;

                HttpContext.Current.Items["Braletro_DataSession"] = MyDataSession;

                MyDataAccess.DataSession.Open();
            }

            //需要进行页面跳转,并处理什么地方引用过来的问题
            _RedirectUrl = Caltenix.Web.Request.ReadParamsString("Redirect", string.Empty);

            // An empty or off-site Redirect falls back to AppUrl: "?Redirect=//other.host" gives
            // AppUrl, while "?Redirect=/Member/Index.aspx" is kept and marks the target as custom.
            if (string.IsNullOrEmpty(_RedirectUrl) || !IsLocalRedirectUrl(_RedirectUrl))
            {
                _RedirectUrl = AppUrl;
            }
            else
            {
                _IsCustomRedirectUrl = true;
            }

            // Without an accepted Redirect parameter, the referrer replaces the AppUrl fallback.
            if (Request.UrlReferrer != null && !_IsCustomRedirectUrl)
            {
                _RedirectUrl = Request.UrlReferrer.ToString();
            }

            //IP地址检查
            if (IPBlock)
            {
                // Runs after RedirectUrl is settled because that URL is the target passed on an IP
                // error; only ExceptionBase is caught here.
                try
                {
                    Main Obj = new Main();
                    Obj.IPBlock();
                }
                catch (ExceptionBase e1)
                {
                    Handler.Error("IP禁止", CurrentUrl, RedirectUrl, e1);
                }
            }

            //检查是否是会员页面,并且会员是否已经登录
            if (MemberPage && !IsLogin)
            {
                //会员页面，并且会员没有登录
                Handler.Error("会员操作", CurrentUrl, AppUrl + "/Member/Login.aspx?Redirect=" + HttpUtility.UrlEncode(CurrentUrl), new Exception("此页面只必须以会员身份登录后才可进行！"));
                // Skips the admin check when the member check has already failed and Handler.Error
                // has returned.
                return;
            }

            //检查是否是管理员页面,并且管理员是否已经登录
            if (AdminPage && !IsAdminLogin)
            {
                //管理员页面，并且管理员没有登录
                Handler.Error("管理员操作", CurrentUrl, AppUrl + "/Admin/Login.aspx?Redirect=" + HttpUtility.UrlEncode(CurrentUrl),new Exception("此页面必须以管理员身份登录后才可访问！"));
            }
        }

        protected override void OnUnload(EventArgs e)
        {
            // The session is taken from HttpContext.Items rather than the field, and only when the
            // setting still enables sharing and an entry was stored.
            if (ConfigurationManager.AppSettings["UsePageDataConnetShared"] != "false" &&
                HttpContext.Current.Items["Braletro_DataSession"] != null)
            {
                MyDataSession = (DataSession)HttpContext.Current.Items["Braletro_DataSession"];
                //同一页面，多次请求共享DataSession

                MyDataSession.Close(true);
                MyDataSession.Dispose();
            }

            base.OnUnload(e);
        }

        /// <summary>
        /// OnRender在页面执行结束后,还可以执行处理的地方
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // CurrentLocation falls back to MyTitle, and this second Online record, made after all
            // page events, replaces the one written in OnLoad.
            if (string.IsNullOrEmpty(CurrentLocation) && !string.IsNullOrEmpty(MyTitle))
                CurrentLocation = MyTitle;

            Online Obj = new Online();
            Obj.SetOnlineLocation(Session.SessionID, CurrentLocation, CurrentUrl);

            //处理<form>嵌套问题
            try
            {
                // Keeps the downlevel writer kind: both fixers wrap the same InnerWriter and
                // receive the whole base rendering.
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
            catch { throw; }
        }

        #endregion

    }

}
