/*
 * Exposes the ASP.NET cache's no-expiration constants and a small wrapper that builds a file-based
 * cache dependency. Config and the rewrite rule loader pass these values into their generic cache
 * inserts, so entries can follow a file instead of a fixed expiry time.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Caching;

namespace Braletro.Common.Helper.Caching
{
    /// <summary>
    /// 缓存操作类
    /// </summary>
    public class Cache
    {
        #region 静态属性
        /// <summary>
        /// 获取一个System.DateTime对象，该对象设置为无到期。
        /// </summary>
        public static DateTime NoAbsoluteExpiration
        {
            get { return System.Web.Caching.Cache.NoAbsoluteExpiration; }
        }

        /// <summary>
        /// 获取一个System.TimeSpan对象，该对象设置为无到期，禁用可调到期。
        /// </summary>
        public static TimeSpan NoSlidingExpiration
        {
            get { return System.Web.Caching.Cache.NoSlidingExpiration; }
        }
        #endregion

        #region dependency
        /// <summary>
        /// 缓存依赖类
        /// </summary>
        public class CacheDependency
        {
            /// <summary>
            /// 结果参数
            /// </summary>
            public System.Web.Caching.CacheDependency MyCacheDependency = null;

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="filename">文件名</param>
            public CacheDependency(string filename)
            {
                // A null or empty file name leaves MyCacheDependency null rather than throwing.
                if (!string.IsNullOrEmpty(filename))
                {
                    // The framework dependency watches this file, and changing or deleting the
                    // file invalidates entries inserted with it.
                    MyCacheDependency = new System.Web.Caching.CacheDependency(filename);
                }
            }
        }
        #endregion
    }
}
