/*
 * Wraps the ASP.NET HttpContext cache with a generic, type-checked interface. Get and Delete
 * return an entry only when it is a T, Insert forwards to the platform cache after mapping its
 * priority, and Clear removes entries whose value is a T. The nested CacheDependency lets callers
 * pass a file path, or an empty string for no dependency. Every method reads HttpContext.Current,
 * so calls need an active request context.
 */
using System;
using System.Collections.Generic;
using System.Web.Caching;
using System.Web;
using System.Collections;
namespace Braletro.Common.Helper.Caching
{
    // 创建这个类，是为了使用泛型
    public class Cache<T>
    {
        public static T Get(string Key)
        {
            // A missing key and an empty key both yield default(T) without touching the cache
            // further.
            if (string.IsNullOrEmpty(Key) || HttpContext.Current.Cache[Key] == null)
            {
                return default(T);
            }
            object o = HttpContext.Current.Cache.Get(Key);
            // An entry stored under the key with another type also yields default(T), so callers
            // cannot tell a type mismatch from a miss.
            if (o is T)
            {
                return (T)o;
            }
            return default(T);
        }
        public static void Insert(string Key, T Value, TimeSpan SlidingExpiration, CacheItemPriority cacheItemPriority)
        {
            // An empty path leaves the inner dependency null, which the platform cache treats as
            // no dependency.
            Insert(Key, Value
                , new Cache.CacheDependency("")   //CacheDependency
                , System.Web.Caching.Cache.NoAbsoluteExpiration
                , SlidingExpiration
                , cacheItemPriority
                , null);
        }

        public static void Insert(string Key, T Value, Cache.CacheDependency CacheDependency, DateTime AbsoluteExpiration, TimeSpan SlidingExpiration, CacheItemPriority cacheItemPriority, CacheItemRemovedCallback onRemovedCallback)
        {
            // Converts the priority by member name to the System.Web.Caching enum; Enum.Parse
            // throws if the name has no match there.
            System.Web.Caching.CacheItemPriority priority = (System.Web.Caching.CacheItemPriority)Enum.Parse(typeof(System.Web.Caching.CacheItemPriority), cacheItemPriority.ToString(), false);
            HttpContext.Current.Cache.Insert(Key, Value
                , CacheDependency.MyCacheDependency
                , AbsoluteExpiration
                , SlidingExpiration
                , priority
                , onRemovedCallback);
        }

        /// <summary>
        /// 注意,这个函数并不能将值更新到缓存中
        /// 所以还需要再调用Insert函数
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static bool Update(string Key, T Value)
        {
            T o = Get(Key);
            if (o == null)
            {
                return false;
            }
            // Assigns only the local variable; the return value just reports whether Get found a
            // value.
            o = Value;
            return true;
        }

        public static T Delete(string Key)
        {
            // Remove returns the removed object, or null when the key was absent.
            object o = HttpContext.Current.Cache.Remove(Key);
            //如果本类型的对象释放成功
            if (o is T)
            {
                return (T)o;
            }
            return default(T);
        }

        public static void Clear()
        {
            IDictionaryEnumerator enum1 = HttpContext.Current.Cache.GetEnumerator();
            while (enum1.MoveNext())
            {
                if (enum1.Value is T)
                {
                    HttpContext.Current.Cache.Remove(enum1.Key.ToString());
                }
            }
        }
    }
    // 创建这个类是为用户取得一些系统常用的参数
    public class Cache
    {
        public static DateTime NoAbsoluteExpiration
        {
            get { return System.Web.Caching.Cache.NoAbsoluteExpiration; }
        }
        public static TimeSpan NoSlidingExpiration
        {
            get { return System.Web.Caching.Cache.NoSlidingExpiration; }
        }
        // 创建这个类是为了在不同的插入函数中使用比较紧凑的形式
        public class CacheDependency
        {
            public System.Web.Caching.CacheDependency MyCacheDependency;
            public CacheDependency(string filename)
            {
                if (!string.IsNullOrEmpty(filename))
                {
                    MyCacheDependency = new System.Web.Caching.CacheDependency(filename);
                }
            }
        }
    }
}
