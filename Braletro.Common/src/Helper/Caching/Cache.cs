/*
 * Typed access to the ASP.NET cache of the current request. Reads return the stored value only
 * when it is a T and otherwise give default(T), and inserts convert the library's priority to the
 * ASP.NET one by name. Clearing removes every entry whose value is a T.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Caching;

namespace Braletro.Common.Helper.Caching
{
    public class Cache<T>
    {
        public static T Get(string Key)
        {
            // Needs HttpContext.Current, so a call outside a request throws
            // NullReferenceException. An item that expires between this check and the read below
            // still yields default(T).
            if (string.IsNullOrEmpty(Key) || HttpContext.Current.Cache[Key] == null)
            {
                return default(T);
            }
            else
            {
                object _ReturnValue = HttpContext.Current.Cache.Get(Key);
                if (_ReturnValue is T)
                {
                    return (T)_ReturnValue;
                }
                else
                {
                    return default(T);
                }
            }
        }

        public static void Insert(string Key, T Value, TimeSpan SlidingExpiration)
        {
            Insert(Key, Value, SlidingExpiration, CacheItemPriority.Default);
        }

        public static void Insert(string Key, T Value, Cache.CacheDependency CacheDependency, DateTime AbsoluteExpiration, TimeSpan SlidingExpiration)
        {
            Insert(Key, Value, CacheDependency, AbsoluteExpiration, SlidingExpiration, CacheItemPriority.Default, null);
        }

        public static void Insert(string Key, T Value, TimeSpan SlidingExpiration, CacheItemPriority cacheItemPriority)
        {
            Insert(Key, Value, new Cache.CacheDependency(""), Cache.NoAbsoluteExpiration, SlidingExpiration, cacheItemPriority, null);
        }

        public static void Insert(string Key, T Value, Cache.CacheDependency CacheDependency, DateTime AbsoluteExpiration, TimeSpan SlidingExpiration, CacheItemPriority cacheItemPriority, CacheItemRemovedCallback onRemovedCallback)
        {
            // The conversion matches member names, so a priority name with no System.Web.Caching
            // counterpart makes Enum.Parse throw ArgumentException.
            System.Web.Caching.CacheItemPriority priority = (System.Web.Caching.CacheItemPriority)System.Enum.Parse(typeof(System.Web.Caching.CacheItemPriority), cacheItemPriority.ToString(), false);
            HttpContext.Current.Cache.Insert(Key, Value, CacheDependency.MyCacheDependency, AbsoluteExpiration, SlidingExpiration, priority, onRemovedCallback);
        }

        public static bool Update(string Key, T Value)
        {
            T obj = Cache<T>.Get(Key);
            if (obj == null) return false;
            HttpContext.Current.Cache[Key] = Value;
            return true;
        }
        //删除缓存

        public static T Delete(string Key)
        {
            // Removing a missing key returns null, which gives default(T), as does a stored value
            // of another type; the entry is removed either way.
            object _ReturnValue = HttpContext.Current.Cache.Remove(Key);
            if (_ReturnValue is T)
            {
                return (T)_ReturnValue;
            }
            else
            {
                return default(T);
            }
        }

        public static void Clear()
        {
            IDictionaryEnumerator CacheEnum = HttpContext.Current.Cache.GetEnumerator();
            while (CacheEnum.MoveNext())
            {
                // Entries are chosen by value type only, so Cache<Dictionary<string,
                // string>>.Clear also removes the LinkTarget and Icon lists, whatever their keys.
                if (CacheEnum.Value is T)
                {
                    HttpContext.Current.Cache.Remove(CacheEnum.Key.ToString());
                }
            }
        }
    }
}
