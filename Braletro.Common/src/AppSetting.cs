/*
 * Holds site-wide settings as static read-only properties, filled once by the static constructor
 * on first use of the class. The constructor reads keys from appSettings and falls back to the
 * field initializers or to computed paths. It also reads the request and response encodings from
 * the globalization element of web.config under AppPath. Values are derived in order: AppPath
 * before the web.config read, and AppUrl before UploadUrl, with both before UploadDirectory. Some
 * fallbacks read HttpContext.Current, so the first use may need to happen during a request.
 */
using System;
using System.Configuration;
using Caltenix.DataType;
using System.Web;
using System.Xml;

namespace Braletro.Common
{
    /// <summary>
    /// 程序常用配置项设置类描述
    /// </summary>
    public class AppSetting
    {
        /// <summary>
        /// System type of the blog, as MemberGroup.PowerCheck and Exception.PowerCheck take it.
        /// </summary>
        public const string SysType_Blog = "Blog";

        #region 变量

        /// <summary>
        /// The defaults below stay in force when the matching appSettings key is absent.
        /// </summary>
        private static string _ExtensionName = ".aspx";
        private static string _DomainID = null;
        private static bool _DisableSession = false;

        private static bool _UseCookie = true;
        private static string _CookieName = "BraletroCookies";
        private static string _CookieDomain = null;
        private static string _CookiePath = null;

        /// <summary>
        /// No setting changes CleanTimeSpan, Lang or AdminDataPageSize, so they always keep these
        /// initializer values.
        /// </summary>
        private static int _CleanTimeSpan = 20;

        private static string _Lang = "zh-cn";
        private static string _RequestEncoding;
        private static string _ResponseEncoding;
        private static int _AdminDataPageSize = 20;

        private static string _CacheName;
        private static short _CacheLevel;
        private static short _IndexCacheLevel;
        private static short _CacheTimeOut;

        private static short _CountSave;
        private static string _AppUrl;
        private static string _AppPath;
        private static string _UploadPath;
        private static string _UploadUrl;
        private static string _UploadDirectory;
        #endregion

        #region 属性
        /// <summary>
        /// 获取网站协议
        /// </summary>
        public static string UrlScheme
        {
            get { return HttpContext.Current.Request.Url.Scheme + "://"; }
        }

        /// <summary>
        /// 垃圾文件清空时间，单位秒
        /// </summary>
        public static int CleanTimeSpan
        {
            get { return _CleanTimeSpan; }
        }

        /// <summary>
        /// 网站语言文件设置
        /// </summary>
        public static string Lang
        {
            get { return _Lang; }
        }

        /// <summary>
        /// 获取 Request编码
        /// </summary>
        public static string RequestEncoding
        {
            get { return _RequestEncoding; }
        }
        /// <summary>
        /// 获取 Response编码
        /// </summary>
        public static string ResponseEncoding
        {
            get { return _ResponseEncoding; }
        }

        /// <summary>
        /// 方位“管理”权限的数据列表页每页显示数量
        /// </summary>
        public static int AdminDataPageSize
        {
            get { return _AdminDataPageSize; }
        }

        /// <summary>
        /// 缓存名称
        /// </summary>
        public static string CacheName
        {
            get { return _CacheName; }
        }
        /// <summary>
        /// 缓存请求级别
        /// </summary>
        public static short CacheLevel
        {
            get { return _CacheLevel; }
        }
        /// <summary>
        /// 首页缓存请求级别
        /// </summary>
        public static short IndexCacheLevel
        {
            get { return _IndexCacheLevel; }
        }
        /// <summary>
        /// 缓存超时设置
        /// </summary>
        public static short CacheTimeOut
        {
            get { return _CacheTimeOut; }
        }

        /// <summary>
        /// 保存最新内容数量
        /// </summary>
        public static short CountSave
        {
            get { return _CountSave; }
        }

        /// <summary>
        /// 应用程序主目录虚拟URL（网站目录的虚拟URL）
        /// </summary>
        public static string AppUrl
        {
            get
            {
                // A configured AppUrl wins. An empty one makes this property rebuild the URL from
                // the current request on every call.
                if (!string.IsNullOrEmpty(_AppUrl))
                {
                    return _AppUrl;
                }

                string url = UrlScheme + HttpContext.Current.Request.Url.Authority + HttpContext.Current.Request.ApplicationPath;
                url = url.TrimEnd('/');
                return url;
            }
        }
        /// <summary>
        /// 应用程序主目录物理路径（网站目录的物理路径）
        /// </summary>
        public static string AppPath
        {
            get { return _AppPath; }
        }
        /// <summary>
        /// 网站媒体资料上传目录物理路径
        /// </summary>
        public static string UploadPath
        {
            get { return _UploadPath; }
        }
        /// <summary>
        /// 网站媒体资料目录虚拟URL（网站媒体资料目录的虚拟URL）
        /// </summary>
        public static string UploadUrl
        {
            get
            {
                if (!string.IsNullOrEmpty(_UploadUrl))
                {
                    return _UploadUrl;
                }

                string url = AppUrl + "/Upload";
                url = url.TrimEnd('/');
                return url;
            }
        }
        /// <summary>
        /// 网站媒体资料目录（网站媒体资料目录相对应用程序主目录的路径）
        /// </summary>
        public static string UploadDirectory
        {
            get { return _UploadDirectory; }
        }

        /// <summary>
        /// 静态扩展名
        /// </summary>
        public static string ExtensionName
        {
            get { return _ExtensionName; }
        }

        /// <summary>
        /// 网站域名ID
        /// </summary>
        public static string DomainID
        {
            get { return _DomainID; }
        }

        /// <summary>
        /// 关闭SESSION
        /// </summary>
        public static bool DisableSession
        {
            get { return _DisableSession; }
        }

        /// <summary>
        /// 开启COOKIE(模块)
        /// </summary>
        public static bool UseCookie
        {
            get { return _UseCookie; }
        }

        /// <summary>
        /// COOKIE Name
        /// </summary>
        public static string CookieName
        {
            get { return _CookieName; }
        }

        /// <summary>
        /// COOKIE Domain
        /// </summary>
        public static string CookieDomain
        {
            get { return _CookieDomain; }
        }

        /// <summary>
        /// COOKIE Path
        /// </summary>
        public static string CookiePath
        {
            get { return _CookiePath; }
        }
        #endregion

        #region Static InitializeClass
        /// <summary>
        /// This runs once per application domain before the first member access. If it throws,
        /// every later access to the type fails with a TypeInitializationException.
        /// </summary>
        static AppSetting()
        {
            if (ConfigurationManager.AppSettings["CacheName"] != null)
            {
                _CacheName = ConfigurationManager.AppSettings["CacheName"];
            }
            else
            {
                _CacheName = "BraletroCache";
            }
            // A CacheLevel above zero is what turns on the caching done by Config and FileType.
            _CacheLevel = Caltenix.DataType.Convert.ToInt16(ConfigurationManager.AppSettings["CacheLevel"], 0, 5, 4);
            _IndexCacheLevel = Caltenix.DataType.Convert.ToInt16(ConfigurationManager.AppSettings["IndexCacheLevel"], 0, 2, 1);
            _CacheTimeOut = Caltenix.DataType.Convert.ToInt16(ConfigurationManager.AppSettings["CacheTimeOut"], 0, short.MaxValue, 120);

            _CountSave = Caltenix.DataType.Convert.ToInt16(ConfigurationManager.AppSettings["CountSave"], 1, short.MaxValue, 20);

            if (ConfigurationManager.AppSettings["AppUrl"] != null)
            {
                _AppUrl = ConfigurationManager.AppSettings["AppUrl"];
                // This goes through the AppUrl property. For a non-empty setting the property
                // returns the raw value, but an empty setting makes it build the URL from the
                // current request.
                _AppUrl = AppUrl.TrimEnd('/');
            }
            else
            {
                _AppUrl = string.Empty;
            }
            if (ConfigurationManager.AppSettings["AppPath"] != null)
            {
                _AppPath = ConfigurationManager.AppSettings["AppPath"];
                _AppPath = _AppPath.TrimEnd('/');
                _AppPath = _AppPath.TrimEnd('\\');
            }
            else
            {
                // Without an AppPath key this reads the physical path of the current request, so
                // the first use must then happen inside a request.
                _AppPath = HttpContext.Current.Request.PhysicalApplicationPath;
                _AppPath = _AppPath.TrimEnd('/');
                _AppPath = _AppPath.TrimEnd('\\');
            }

            XmlDocument xDoc = new XmlDocument();
            // web.config is read directly from AppPath, so a wrong AppPath makes Load throw and
            // the whole class fail to initialize.
            xDoc.Load(_AppPath + "/web.config");
            XmlNode Global = xDoc.SelectSingleNode("/configuration/system.web/globalization");
            try
            {
                // A missing globalization element or attribute throws inside the try and is
                // ignored, which leaves the field null for the UTF-8 fallback below.
                _RequestEncoding = xDoc["configuration"]["system.web"]["globalization"].Attributes["requestEncoding"].Value;
            }
            catch
            {
            }
            try
            {
                _ResponseEncoding = xDoc["configuration"]["system.web"]["globalization"].Attributes["responseEncoding"].Value;
            }
            catch
            {
            }

            // Both encodings default to UTF-8, and SendPing in the trackback code uses the request
            // encoding for its form body.
            if (string.IsNullOrEmpty(_RequestEncoding))
            {
                _RequestEncoding = "UTF-8";
            }
            if (string.IsNullOrEmpty(_ResponseEncoding))
            {
                _ResponseEncoding = "UTF-8";
            }

            if (ConfigurationManager.AppSettings["UploadPath"] != null)
            {
                _UploadPath = ConfigurationManager.AppSettings["UploadPath"];
                _UploadPath = _UploadPath.TrimEnd('/');
                _UploadPath = _UploadPath.TrimEnd('\\');

                // When UploadUrl is not set, _UploadUrl stays null so the UploadUrl property
                // derives it. Backslashes become slashes and a trailing slash is
                // dropped.
                if (ConfigurationManager.AppSettings["UploadUrl"] != null)
                {
                    _UploadUrl = ConfigurationManager.AppSettings["UploadUrl"].Replace("\\", "/");
                    _UploadUrl = _UploadUrl.TrimEnd('/');
                }
            }
            else
            {
                // By default uploads go to the Upload folder under AppPath, and _UploadUrl stays
                // null so the UploadUrl property derives it.
                _UploadPath = _AppPath + "\\Upload";
                _UploadPath = _UploadPath.TrimEnd('/');
                _UploadPath = _UploadPath.TrimEnd('\\');
            }
            if (ConfigurationManager.AppSettings["UploadDirectory"] != null)
            {
                _UploadDirectory = ConfigurationManager.AppSettings["UploadDirectory"];
                _UploadDirectory = _UploadDirectory.TrimEnd('/');
                _UploadDirectory = _UploadDirectory.TrimEnd('\\');
            }
            else
            {
                _UploadDirectory = UploadUrl.Replace(AppUrl, "");
                _UploadDirectory = _UploadDirectory.TrimEnd('/');
                _UploadDirectory = _UploadDirectory.TrimEnd('\\');
            }

            if (ConfigurationManager.AppSettings["ExtensionName"] != null)
            {
                _ExtensionName = ConfigurationManager.AppSettings["ExtensionName"];
            }

            if (ConfigurationManager.AppSettings["DomainID"] != null)
            {
                _DomainID = ConfigurationManager.AppSettings["DomainID"];
            }
            else
            {
                // An absent DomainID becomes empty rather than null.
                _DomainID = string.Empty;
            }

            if (ConfigurationManager.AppSettings["DisableSession"] != null)
            {
                // The current default is passed to Convert.ToBoolean as its second argument.
                _DisableSession = Caltenix.DataType.Convert.ToBoolean(ConfigurationManager.AppSettings["DisableSession"], _DisableSession);
            }

            if (ConfigurationManager.AppSettings["UseCookie"] != null)
            {
                _UseCookie = Caltenix.DataType.Convert.ToBoolean(ConfigurationManager.AppSettings["UseCookie"], _UseCookie);
            }

            // CookieName, CookieDomain and CookiePath take a configured value as it stands, and
            // domain and path stay null when absent.
            if (ConfigurationManager.AppSettings["CookieName"] != null)
            {
                _CookieName = ConfigurationManager.AppSettings["CookieName"];
            }

            if (ConfigurationManager.AppSettings["CookieDomain"] != null)
            {
                _CookieDomain = ConfigurationManager.AppSettings["CookieDomain"];
            }

            if (ConfigurationManager.AppSettings["CookiePath"] != null)
            {
                _CookiePath = ConfigurationManager.AppSettings["CookiePath"];
            }
        }
        #endregion
    }
}
