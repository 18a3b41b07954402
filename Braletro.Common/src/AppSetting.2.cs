/*
 * Works out the site's settings once, in a static constructor that runs on the first use of any
 * member. Each value comes from appSettings when its key is present, and otherwise from a built-in
 * default, from the current request or from web.config. Paths and URLs are stored without a
 * trailing slash or backslash. Later values build on earlier ones: UploadPath needs AppPath, and
 * UploadDirectory needs UploadUrl and AppUrl. When no value was configured, AppUrl and UploadUrl
 * are rebuilt from the current request on every read. If the constructor throws, every later
 * access to the class fails for the life of the AppDomain.
 */
using System;
using System.Configuration;
using System.Web;
using System.Xml;

using Caltenix.DataType;
using Braletro.Common.RequestHandle;
using Braletro.Common.Dictionary;

namespace Braletro.Common
{
    /// <summary>
    /// 应用程序参数操作。若应用程序参数不存在，则使用程序默认值。
    /// </summary>
    public class AppSetting
    {
        #region 协议

        /// <summary>
        /// 网站地址协议
        /// </summary>
        public static string UrlScheme
        {
            get
            {
                // Read per request rather than stored, so plain and TLS requests in the same
                // process get different values. Outside a request HttpContext.Current is null and
                // this throws.
                return HttpContext.Current.Request.Url.Scheme + "://";
            }
        }

        #endregion

        #region 通用设置

        /// <summary>
        /// Session、Cookies和Encache的清除时间
        /// </summary>
        private static int _CleanTimeSpan = 20;

        /// <summary>
        /// Session、Cookies和Encache的清除时间
        /// </summary>
        public static int CleanTimeSpan
        {
            get { return AppSetting._CleanTimeSpan; }
        }

        /// <summary>
        /// 默认语言
        /// </summary>
        ///
        private static string _Lang = "zh-cn";

        /// <summary>
        /// 默认语言
        /// </summary>
        ///
        public static string Lang
        {
            get { return AppSetting._Lang; }
        }

        /// <summary>
        /// 客户端浏览器编码
        /// </summary>
        private static string _RequestEncoding = null;

        /// <summary>
        /// 客户端浏览器编码
        /// </summary>
        public static string RequestEncoding
        {
            // Null until the static constructor runs. After that it holds the requestEncoding
            // attribute of web.config's globalization element, or UTF-8 when that attribute is
            // missing or empty.
            get { return AppSetting._RequestEncoding; }
        }

        /// <summary>
        /// 服务器支持的编码
        /// </summary>
        private static string _ResponseEncoding = null;

        /// <summary>
        /// 服务器支持的编码
        /// </summary>
        public static string ResponseEncoding
        {
            // Same source and UTF-8 fallback as RequestEncoding, taken from the responseEncoding
            // attribute.
            get { return AppSetting._ResponseEncoding; }
        }

        /// <summary>
        /// 后台数据每页记录数
        /// </summary>
        private static int _AdminDataPageSize = 20;

        /// <summary>
        /// 后台数据每页记录数
        /// </summary>
        public static int AdminDataPageSize
        {
            get { return AppSetting._AdminDataPageSize; }
        }

        #endregion

        #region 缓存设置

        /// <summary>
        /// 缓存名
        /// </summary>
        private static string _CacheName;

        /// <summary>
        /// 缓存名
        /// </summary>
        public static string CacheName
        {
            // Prefix for the cache keys built by Config, FileType and PasswordEncode. It is
            // BraletroCache when appSettings has no CacheName.
            get { return AppSetting._CacheName; }
        }

        /// <summary>
        /// 缓存级别
        /// 0：不使用缓存
        /// 1：只缓存数据库配置
        /// 2：缓存同级通知
        /// 3：缓存我的文章
        /// 4：缓存备案数据
        /// </summary>
        private static short _CacheLevel;

        /// <summary>
        /// 缓存级别
        /// 0：不使用缓存
        /// 1：只缓存数据库配置
        /// 2：缓存同级通知
        /// 3：缓存我的文章
        /// 4：缓存备案数据
        /// </summary>
        public static short CacheLevel
        {
            // Any value above 0 turns on the caching in Config, FileType and PasswordEncode, and 0
            // makes them rebuild on every call. The rule cache in RequestHandleConfiguration does
            // not consult it.
            get { return AppSetting._CacheLevel; }
        }

        /// <summary>
        /// 索引缓存级别
        /// 0：不使用缓存
        /// 1：给出条数，如：首页获取随前10篇文章，10即为条数
        /// 2：页码+条数，如：获取第一页随前10篇文章，第一页即为页码，10为条数
        /// </summary>
        private static short _IndexCacheLevel;

        /// <summary>
        /// 索引缓存级别
        /// 0：不使用缓存
        /// 1：给出条数，如：首页获取随前10篇文章，10即为条数
        /// 2：页码+条数，如：获取第一页随前10篇文章，第一页即为页码，10为条数
        /// </summary>
        public static short IndexCacheLevel
        {
            get { return AppSetting._IndexCacheLevel; }
        }

        /// <summary>
        /// 缓存过期时间，单位：秒
        /// </summary>
        private static short _CacheTimeOut;

        /// <summary>
        /// 缓存过期时间，单位：秒
        /// </summary>
        public static short CacheTimeOut
        {
            // Callers in this library pass it through TimeSpan.FromSeconds, so it is a count of
            // seconds.
            get { return AppSetting._CacheTimeOut; }
        }

        #endregion

        #region 文章与评论设置

        /// <summary>
        /// 评论发表之前需要输入验证码的次数
        /// </summary>
        private static short _CountSave;

        /// <summary>
        /// 评论发表之前需要输入验证码的次数
        /// </summary>
        public static short CountSave
        {
            get { return AppSetting._CountSave; }
        }

        #endregion

        #region 路径设置

        /// <summary>
        /// 应用程序地址
        /// </summary>
        private static string _AppUrl;

        /// <summary>
        /// 应用程序地址
        /// </summary>
        public static string AppUrl
        {
            get
            {
                // An empty _AppUrl, whether not configured or configured as an empty string, makes
                // this rebuild the URL from the current request on each read. For an application
                // at the site root, ApplicationPath is "/", and TrimEnd removes it, so the result
                // never ends in a slash.
                if (!string.IsNullOrEmpty(_AppUrl))
                    return _AppUrl;
                else
                    return (AppSetting.UrlScheme + HttpContext.Current.Request.Url.Authority + HttpContext.Current.Request.ApplicationPath).TrimEnd('/');
            }
        }

        /// <summary>
        /// 应用程序物理路径
        /// </summary>
        private static string _AppPath;

        /// <summary>
        /// 应用程序物理路径
        /// </summary>
        public static string AppPath
        {
            get { return AppSetting._AppPath; }
        }

        /// <summary>
        /// 上传文件的物理路径
        /// </summary>
        private static string _UploadPath;

        /// <summary>
        /// 上传文件的物理路径
        /// </summary>
        public static string UploadPath
        {
            get { return AppSetting._UploadPath; }
        }

        /// <summary>
        /// 上传文件的访问路径
        /// </summary>
        private static string _UploadUrl;

        /// <summary>
        /// 上传文件的访问路径
        /// </summary>
        public static string UploadUrl
        {
            get
            {
                // Without a configured UploadUrl this is AppUrl plus /Upload, so it also follows
                // AppUrl's request-based fallback.
                if (!string.IsNullOrEmpty(_UploadUrl))
                    return _UploadUrl;
                else
                    return (AppSetting.AppUrl + "/Upload").TrimEnd('/');
            }
        }

        /// <summary>
        /// 上传文件夹名称
        /// </summary>
        private static string _UploadDirectory;

        /// <summary>
        /// 上传文件夹名称
        /// </summary>
        public static string UploadDirectory
        {
            get { return AppSetting._UploadDirectory; }
        }

        #endregion

        /// <summary>
        /// 文件扩展名
        /// </summary>
        private static string _ExtensionName = ".aspx";

        /// <summary>
        /// 文件扩展名
        /// </summary>
        public static string ExtensionName
        {
            get { return AppSetting._ExtensionName; }
        }

        /// <summary>
        /// 当前应用程序Session和Cookie的前缀
        /// </summary>
        private static string _DomainID = null;

        /// <summary>
        /// 当前应用程序Session和Cookie的前缀
        /// </summary>
        public static string DomainID
        {
            get { return AppSetting._DomainID; }
        }

        /// <summary>
        /// 禁用Session
        /// </summary>
        private static bool _DisableSession = false;

        /// <summary>
        /// 禁用Session
        /// </summary>
        public static bool DisableSession
        {
            get { return AppSetting._DisableSession; }
        }

        /// <summary>
        /// 使用Cookie
        /// </summary>
        private static bool _UseCookie = true;

        /// <summary>
        /// 使用Cookie
        /// </summary>
        public static bool UseCookie
        {
            get { return AppSetting._UseCookie; }
        }

        /// <summary>
        /// Cookie名称
        /// </summary>
        private static string _CookieName = "BraletroCookies";

        /// <summary>
        /// Cookie名称
        /// </summary>
        public static string CookieName
        {
            get { return AppSetting._CookieName; }
        }

        /// <summary>
        /// Cookie的有效域名
        /// </summary>
        private static string _CookieDomain = null;

        /// <summary>
        /// Cookie的有效域名
        /// </summary>
        public static string CookieDomain
        {
            get { return AppSetting._CookieDomain; }
        }

        /// <summary>
        /// Cookie的有效路径
        /// </summary>
        private static string _CookiePath = null;

        /// <summary>
        /// Cookie的有效路径
        /// </summary>
        public static string CookiePath
        {
            get { return AppSetting._CookiePath; }
        }

        #region 静态构造函数

        /// <summary>
        /// 初始化应用程序参数
        /// </summary>
        static AppSetting()
        {
            #region 初始化通用设置

            // Runs once per AppDomain, before the first member access. Every appSettings key is
            // optional, and a missing key keeps the field initializer or the default chosen here.
            if (ConfigurationManager.AppSettings["CacheName"] != null)
                _CacheName = ConfigurationManager.AppSettings["CacheName"];
            else
                _CacheName = "BraletroCache";

            #endregion

            #region 初始化缓存设置

            //缓存级别
            _CacheLevel = Caltenix.DataType.Convert.ToInt16(ConfigurationManager.AppSettings["CacheLevel"], 0, 5, 4);
            _IndexCacheLevel = Caltenix.DataType.Convert.ToInt16(ConfigurationManager.AppSettings["IndexCacheLevel"], 0, 2, 1);
            //缓存过期时间，单位：秒
            _CacheTimeOut = Caltenix.DataType.Convert.ToInt16(ConfigurationManager.AppSettings["CacheTimeOut"], 0, 32767, 120);

            #endregion

            #region 初始化文章与评论设置

            //评论发表之前需要输入验证码的次数
            _CountSave = Caltenix.DataType.Convert.ToInt16(ConfigurationManager.AppSettings["CountSave"], 1, 32767, 20);

            #endregion

            XmlDocument XDoc;

            #region 初始化路径设置

            //应用程序地址
            if (ConfigurationManager.AppSettings["AppUrl"] != null)
            {
                //使用手工配置的路径
                _AppUrl = ConfigurationManager.AppSettings["AppUrl"];
                // Reads through the AppUrl property rather than the field. The field already holds
                // the configured text, so the property returns it unless it is empty, in which
                // case the request-based URL is stored instead. Either way a trailing '/' is
                // removed.
                _AppUrl = AppUrl.TrimEnd('/');
            }
            else
            {
                //自动获取
                _AppUrl = string.Empty;
            }

            //应用程序物理路径
            if (ConfigurationManager.AppSettings["AppPath"] != null)
            {
                //使用手工配置的路径
                _AppPath = ConfigurationManager.AppSettings["AppPath"];
                // Trims slashes first and then backslashes, so a configured D:\Site\ is stored as
                // D:\Site.
                _AppPath = _AppPath.TrimEnd('/').TrimEnd('\\');
            }
            else
            {
                //自动获取
                _AppPath = HttpContext.Current.Request.PhysicalApplicationPath;
                // Without AppPath in appSettings, the first access to the class must happen during
                // a request, because HttpContext.Current is null otherwise and the constructor
                // fails.
                _AppPath = _AppPath.TrimEnd('/').TrimEnd('\\');
            }

            XDoc = new XmlDocument();
            // web.config is loaded straight from the physical path. A missing or malformed file
            // makes the static constructor throw.
            XDoc.Load(_AppPath + "/web.config");
            XDoc.SelectSingleNode("/configuration/system.web/globalization");

            try
            {
                // Each indexer step returns null when its element or attribute is absent. The
                // resulting NullReferenceException is swallowed, which leaves the field null for
                // the default below.
                _RequestEncoding = XDoc["configuration"]["system.web"]["globalization"].Attributes["requestEncoding"].Value;
            }
            catch
            {
            }

            try
            {
                _ResponseEncoding = XDoc["configuration"]["system.web"]["globalization"].Attributes["responseEncoding"].Value;
            }
            catch
            {
            }

            // Missing and empty encodings both become UTF-8, so neither encoding property is null
            // or empty after construction.
            if (string.IsNullOrEmpty(_RequestEncoding))
                _RequestEncoding = "UTF-8";
            if (string.IsNullOrEmpty(_ResponseEncoding))
                _ResponseEncoding = "UTF-8";

            //上传文件的物理路径
            if (ConfigurationManager.AppSettings["UploadPath"] != null)
            {
                _UploadPath = ConfigurationManager.AppSettings["UploadPath"];
                _UploadPath = _UploadPath.TrimEnd('/').TrimEnd('\\');

                // UploadUrl is read only when UploadPath is set, and it must then be present too:
                // a missing key gives null and Replace throws inside the constructor. Backslashes
                // become slashes so that a value typed as a path still forms a URL.
                _UploadUrl = ConfigurationManager.AppSettings["UploadUrl"].Replace("\\", "/");
                _UploadUrl = _UploadUrl.TrimEnd('/');
            }
            else
            {
                // The default upload folder is Upload under AppPath. _UploadUrl stays null on this
                // branch, so the UploadUrl property later falls back to AppUrl plus /Upload.
                _UploadPath = _AppPath + "\\Upload";
                _UploadPath = _UploadPath.TrimEnd('/').TrimEnd('\\');
            }

            //存放领域名的根目录
            if (ConfigurationManager.AppSettings["UploadDirectory"] != null)
            {
                _UploadDirectory = ConfigurationManager.AppSettings["UploadDirectory"];
                _UploadDirectory = _UploadDirectory.TrimEnd('/').TrimEnd('\\');
            }
            else
            {
                // Cuts AppUrl out of UploadUrl. With both defaults, UploadUrl is AppUrl +
                // "/Upload", so this yields "/Upload"; TrimEnd strips only the end, so the leading
                // slash stays. If UploadUrl does not contain AppUrl, the whole URL is kept.
                _UploadDirectory = UploadUrl.Replace(AppUrl, "");
                _UploadDirectory = _UploadDirectory.TrimEnd('/').TrimEnd('\\');
            }

            #endregion

            #region 初始化其它参数

            if (ConfigurationManager.AppSettings["ExtensionName"] != null)
                _ExtensionName = ConfigurationManager.AppSettings["ExtensionName"];

            // Defaults to an empty string rather than null, so DomainID is never null after
            // construction.
            if (ConfigurationManager.AppSettings["DomainID"] != null)
                _DomainID = ConfigurationManager.AppSettings["DomainID"];
            else
                _DomainID = string.Empty;

            // The boolean keys are converted only when present. Otherwise DisableSession stays
            // false and UseCookie stays true.
            if (ConfigurationManager.AppSettings["DisableSession"] != null)
                _DisableSession = Caltenix.DataType.Convert.ToBoolean(ConfigurationManager.AppSettings["DisableSession"],_DisableSession);

            if (ConfigurationManager.AppSettings["UseCookie"] != null)
                _UseCookie = Caltenix.DataType.Convert.ToBoolean(ConfigurationManager.AppSettings["UseCookie"],_UseCookie);

            if (ConfigurationManager.AppSettings["CookieName"] != null)
                _CookieName = ConfigurationManager.AppSettings["CookieName"];

            // CookieDomain and CookiePath stay null unless configured.
            if (ConfigurationManager.AppSettings["CookieDomain"] != null)
                _CookieDomain = ConfigurationManager.AppSettings["CookieDomain"];

            if (ConfigurationManager.AppSettings["CookiePath"] != null)
                _CookiePath = ConfigurationManager.AppSettings["CookiePath"];

            #endregion
        }

        #endregion

    }
}
