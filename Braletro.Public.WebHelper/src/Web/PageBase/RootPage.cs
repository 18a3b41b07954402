/*
 * Base page whose OnPreInit sets up each request in order. It resolves the application root and
 * the current URL, optionally opens a request-wide data session and picks a return URL for after
 * login. It then runs the IP block check and finally enforces member or admin login. Member and
 * admin identity are looked up lazily on the first read of Member/IsLogin or
 * AdminMember/IsAdminLogin and cached for the page instance. OnLoad records the session's online
 * location with the title, and Render records it again with CurrentLocation. OnUnload closes and
 * disposes the shared data session taken back from the request items.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.UI;

using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Web;
using Braletro.Common.Entity;
using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;



namespace Braletro.Public.Web.PageBase
{
	/// <summary>
	/// 定义一个根页面,此页面为已注册了公共解决方案中的基础对象,提供基本的验证,
	/// 安全等功能控制,以及部分扩展功能
	/// </summary>
	public class RootPage : Page
	{
		/// <summary>
		/// Defaults to true, so OnPreInit runs the IP block check unless a derived page turns
		/// IPBlock off before OnPreInit.
		/// </summary>
		public bool _IPBlock = true;
        private bool _MemberPage = false;
        private bool _AdminPage = false;
		private string _MyTitle = string.Empty;
        private string _CurrentLocation = string.Empty;
		private string _AppUrl;
        public string _RedirectUrl;

        private pbMember _Member = null;
        private pbMember _AdminMember = null;

        private string _CurrentUrl = string.Empty;

        public bool _IsLogin = false;
        public bool _IsAdminLogin = false;

        public bool _IsCustomRedirectUrl = false;

		/// <summary>
		/// Read once when each page instance is constructed; PublicConfig hands out this same
		/// dictionary.
		/// </summary>
		public readonly Dictionary<string,string> Config = Braletro.Common.Config.Get();

        /// <summary>
        /// OnPreInit also stores this in HttpContext.Current.Items under "Braletro_DataSession"; it
        /// stays null when sharing is turned off.
        /// </summary>
        public DataSession MyDataSession;
        protected DataAccess MyDataAccess;

        /// <summary>
        /// Marks that the lookup has already run for this page instance, so repeated reads of
        /// Member, IsLogin, AdminMember or IsAdminLogin do not repeat it.
        /// </summary>
        private bool IsSignIn = false;
        private bool IsAdminSignIn = false;

        #region IPBlock

        /// <summary>
        /// IP开关
        /// </summary>
        public bool IPBlock
        {
            get { return _IPBlock; }
            set { _IPBlock = value; }
        }

        #endregion
        #region PublicConfig

        /// <summary>
        /// 公共配置信息(即全部系统配置项)
        /// </summary>
        public Dictionary<string, string> PublicConfig
        {
            get { return Config; }
        }

        #endregion
        #region MemberPage

        /// <summary>
        /// 是否必须以会员身份登录
        /// </summary>
        public bool MemberPage
        {
            get { return _MemberPage; }
            set { _MemberPage = value; }
        }

        #endregion
        #region AdminPage

        /// <summary>
        /// 是否必须以管理员身份登录
        /// </summary>
        public bool AdminPage
        {
            get { return _AdminPage; }
            set { _AdminPage = value; }
        }

        #endregion
        #region MyTitle

        /// <summary>
		/// 本页标题
		/// </summary>
		public string MyTitle
        {
            get { return _MyTitle; }
            set { _MyTitle = value; }
        }

        #endregion
        #region CurrentLocation

        /// <summary>
        /// 设置或获取当面停留位置
        /// </summary>
        public string CurrentLocation
		{
			get{return _CurrentLocation;}
			set{_CurrentLocation=value;}
        }

        #endregion
        #region Member

        /// <summary>
		/// 当前会员(如果是以会员登录)
		/// </summary>
		public pbMember Member
		{
			get
			{
                // The first read runs SignIn; later reads return the cached value, even when it is
                // null.
                if (!IsSignIn)
                {
                    SignIn();
                }
                return _Member;
            }
        }

        #endregion
        #region AdminMember

        /// <summary>
        /// 当前管理员
        /// </summary>
        public pbMember AdminMember
        {
            get
            {
                if (!IsAdminSignIn)
                {
                    AdminSignIn();
                }
                return _AdminMember;
            }
        }

        #endregion
        #region AppUrl

        /// <summary>
		/// 系统根路径
		/// </summary>
		public string AppUrl
		{
			get{return _AppUrl;}
        }

        #endregion
        #region CurrentUrl

        /// <summary>
        /// 当前页面的全路径
        /// </summary>
        public string CurrentUrl
        {
            get { return _CurrentUrl; }
        }

        #endregion
        #region IsLogin

        /// <summary>
        /// 是否已会员或管理员登录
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

        #endregion
        #region IsAdminLogin

        /// <summary>
        /// 是否已管理员登录
        /// </summary>
        public bool IsAdminLogin
        {
            get
            {
                if (!IsAdminSignIn)
                {
                    AdminSignIn();
                }
                return _IsAdminLogin;
            }
        }

        #endregion
        #region ExtensionName

        /// <summary>
		/// 文件存储名称扩展方式
		/// </summary>
		public string ExtensionName
		{
			get
			{
				return AppSetting.ExtensionName;
			}
        }

        #endregion
        #region RedirectUrl

        /// <summary>
        /// 会员登录之后返回的路径
        /// </summary>
        public string RedirectUrl
        {
            get { return _RedirectUrl; }
            set { _RedirectUrl = value; }
        }

        #endregion
        #region IsCustomRedirectUrl

        /// <summary>
        /// 检查登录之后是否返回之前打开登录页面的页面
        /// </summary>
        public bool IsCustomRedirectUrl
        {
            get { return _IsCustomRedirectUrl; }
            set { _IsCustomRedirectUrl = value; }
        }
        #endregion
        #region DeleteToken

        /// <summary>
        /// 删除链接所带的令牌:存于会话之中,别的网站造出的链接不会带有它
        /// </summary>
        public string DeleteToken
        {
            get
            {
                // Created once per session as a 32-digit hex GUID ("N" format) and returned
                // unchanged on every later read in that session, so links built earlier still
                // carry the same value.
                if (Session["DeleteToken"] == null)
                    Session["DeleteToken"] = Guid.NewGuid().ToString("N");
                return (string)Session["DeleteToken"];
            }
        }
        #endregion
        #region Constructors

        /// <summary>
		/// 普通构造函数
		/// </summary>
		public RootPage()
		{
            // Init runs at construction, so "StartTimer" holds the time the page object was
            // created, before any page event; it needs HttpContext.Current to be set.
            Init();
        }

        /// <summary>
        /// 构造函数,指定页面是否必须以会员身份登录
        /// </summary>
        /// <param name="IsMemberPage"></param>
        public RootPage(bool IsMemberPage)
        {
            _MemberPage = IsMemberPage;
            Init();            
        }

        #endregion
        #region Private functions

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            //记录页面开始执行时间
            HttpContext.Current.Items["StartTimer"] = DateTime.Now;
        }

        /// <summary>
        /// 登录的表现部分
        /// </summary>
        private void SignIn()
        {
            // Set before the lookup, so a failing sign-in is not retried on the next property read
            // in the same request.
            IsSignIn = true;
            Member M = new Member();
            try
            {
                _Member = M.SignIn();
            }
            catch (Exception ex)
            {
                //会员验证
                Handler.Error("身份验证", this.CurrentUrl, this.AppUrl + "/Member/Login.aspx?Redirect=" + HttpUtility.UrlEncode(this.CurrentUrl), new Exception("身份验证失败，请重新登录！", ex));
                // After an error the return leaves _IsLogin false; the login URL given to
                // Handler.Error carries the encoded current URL so login can come back here.
                return;
            }
            // Only a positive ID counts as logged in; an ID of 0 leaves _IsLogin false.
            if (Member.ID > 0)
            {
                _IsLogin = true;
            }
        }

        /// <summary>
        /// 管理员登录的表现部分
        /// </summary>
        private void AdminSignIn()
        {
            IsAdminSignIn = true;
            // The admin identity comes only from the session value "Braletro_AdminName"; without
            // it _AdminMember stays null and _IsAdminLogin stays false.
            if (Session["Braletro_AdminName"] != null)
            {
                Member M = new Member();
                _AdminMember = M.LoadData(Session["Braletro_AdminName"].ToString());
            }
            if (_AdminMember != null && _AdminMember.ID > 0)
            {
                _IsAdminLogin = true;
            }
        }

        /// <summary>
        /// 检查返回地址是否位于本站
        /// </summary>
        private bool IsLocalUrl(string url)
        {
            // Tabs and line breaks are stripped first so they cannot split a leading "//"; for
            // example "/\t/host" becomes "//host" and is refused by the next check.
            string value = url.Replace("\t", string.Empty).Replace("\r", string.Empty).Replace("\n", string.Empty).Trim();
            // Protocol-relative forms, with any mix of slash and backslash, name another host and
            // are refused.
            if (value.StartsWith("//") || value.StartsWith("\\\\") || value.StartsWith("/\\") || value.StartsWith("\\/"))
            {
                return false;
            }
            // 站内相对路径 (Mono 会把 "/x" 解析为 file: 绝对地址)
            if (value.StartsWith("/"))
            {
                return true;
            }
            Uri uri;
            if (!Uri.TryCreate(value, UriKind.Absolute, out uri))
            {
                // A value that is not an absolute URI is accepted when it has no colon or when a
                // '/', '?' or '#' comes before the first colon. For example, "Member/Home.aspx"
                // has no colon, and in "page.aspx?a=1:2" the '?' at 9 precedes the colon at 13, so
                // both pass.
                int colon = value.IndexOf(':');
                int delimiter = value.IndexOfAny(new char[] { '/', '?', '#' });
                return colon < 0 || (delimiter >= 0 && delimiter < colon);
            }
            // Absolute addresses must use http or https; any other scheme is refused.
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                return false;
            }
            if (this.Request.Url != null && string.Compare(uri.Authority, this.Request.Url.Authority, true) == 0)
            {
                return true;
            }
            Uri appUri;
            // A different authority can still match the configured application root; an empty or
            // non-absolute AppUrl refuses it.
            return !string.IsNullOrEmpty(AppUrl) && Uri.TryCreate(AppUrl, UriKind.Absolute, out appUri)
                && string.Compare(uri.Authority, appUri.Authority, true) == 0;
        }

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            
            //检查在线状态
            Online Online = new Online();
            // Runs on every load with MyTitle; Render later overwrites it with CurrentLocation.
            Online.SetOnlineLocation(this.Session.SessionID, this.MyTitle, this.CurrentUrl);
        }

        #region OnPreInit

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            // These two must be set first, because IsLocalUrl, the redirect fallback and the login
            // URLs below all read them.
            _AppUrl = AppSetting.AppUrl;
            if (this.Request.Url != null && this.Request.RawUrl != null)
            {
                _CurrentUrl = AppSetting.UrlScheme + this.Request.Url.Authority + this.Request.RawUrl;
            }

            // Sharing is on unless the setting reads "false" in any letter case: a missing setting
            // gives "" and keeps it on, while "False" turns it off.
            if ((ConfigurationManager.AppSettings["UsePageDataConnetShared"] ?? string.Empty).ToLower() != "false")
            {
                MyDataAccess = new DataAccess();
                MyDataSession = MyDataAccess.DataSession;
                // Kept in the request items so OnUnload, and other code in the same request, can
                // reach it; OnUnload closes it from there rather than from the field.
                HttpContext.Current.Items["Braletro_DataSession"] = MyDataSession;
                MyDataAccess.DataSession.Open();
            }

            //检查返回的登录URL是否正确
            _RedirectUrl = Caltenix.Web.Request.ReadParamsString("Redirect", string.Empty);
            // A Redirect parameter that is not local is dropped and falls through to the
            // application root below.
            if (!string.IsNullOrEmpty(_RedirectUrl) && !IsLocalUrl(_RedirectUrl))
            {
                _RedirectUrl = string.Empty;
            }
            if (string.IsNullOrEmpty(_RedirectUrl))
            {
                _RedirectUrl = AppUrl;
            }
            else
            {
                // Only an accepted Redirect parameter marks the return URL as custom.
                _IsCustomRedirectUrl = true;
            }
            // Without a custom target, a local referrer replaces the root fallback, so the return
            // URL points back to the page the user came from.
            if (this.Request.UrlReferrer != null && !_IsCustomRedirectUrl && IsLocalUrl(Request.UrlReferrer.ToString()))
            {
                _RedirectUrl = Request.UrlReferrer.ToString();
            }

            //检查IP封锁列表
            if (IPBlock)
            {
                try
                {
                    Main Main = new Main();
                    // Exceptions derived from ExceptionBase go to Handler.Error with the resolved
                    // RedirectUrl; any other exception propagates.
                    Main.IPBlock();
                }
                catch (Braletro.Common.Exception.ExceptionBase Ex)
                {
                    Handler.Error("IP禁止", this.CurrentUrl, this.RedirectUrl, Ex);
                }
            }

            //如果必须以会员身份登录
            if (MemberPage && !IsLogin)
            {
                // Reading IsLogin here triggers the lazy SignIn; the admin requirement is only
                // checked when the member requirement is absent or met.
                Handler.Error("会员操作", this.CurrentUrl, this.AppUrl + "/Member/Login.aspx?Redirect=" + HttpUtility.UrlEncode(this.CurrentUrl), new Exception("此页面只必须以会员身份登录后才可进行！"));
            }
            else if (AdminPage && !IsAdminLogin)
            {
                // The admin login URL carries the encoded current URL, so the login can return
                // here.
                Handler.Error("管理员操作", this.CurrentUrl, this.AppUrl + "/Admin/Login.aspx?Redirect=" + HttpUtility.UrlEncode(this.CurrentUrl), new Exception("此页面必须以管理员身份登录后才可访问！"));
            }
        }

        #endregion
        #region OnUnload

        protected override void OnUnload(EventArgs e)
        {
            //判断当前请求有全局变量DataSession，那么释放DataSession
            if ((ConfigurationManager.AppSettings["UsePageDataConnetShared"] ?? string.Empty).ToLower() != "false"
                && HttpContext.Current.Items["Braletro_DataSession"] != null)
            {
                // Closes and then disposes the session before base.OnUnload runs.
                MyDataSession = (DataSession)HttpContext.Current.Items["Braletro_DataSession"];
                MyDataSession.Close(true);
                MyDataSession.Dispose();
            }
            base.OnUnload(e);
        }

        #endregion
		/// <summary>
        /// 输出页面
		/// </summary>
		/// <param name="writer"></param>
		protected override void Render(HtmlTextWriter writer)
		{
            // Pages that set only MyTitle still report a location; an explicit CurrentLocation is
            // kept.
            if (string.IsNullOrEmpty(CurrentLocation) && !string.IsNullOrEmpty(MyTitle))
            {
                CurrentLocation = MyTitle;
            }

            Online Online = new Online();
            Online.SetOnlineLocation(this.Session.SessionID, this.CurrentLocation, this.CurrentUrl);

            try
            {
                if (writer is Html32TextWriter)
                {
                    // The replacement writers wrap the incoming writer's InnerWriter, and an HTML
                    // 3.2 writer is replaced with the matching 3.2 variant.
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
	}
}
