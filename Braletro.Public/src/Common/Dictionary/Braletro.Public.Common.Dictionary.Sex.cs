/*
 * Provides the fixed sex code table (codes 1, 2 and 3 with their Chinese labels) and a lookup of
 * one label by code. Get returns the cached table when AppSetting.CacheLevel is above 0 and one is
 * stored. Otherwise it builds the table and, at those levels, caches it for
 * AppSetting.CacheTimeOut seconds. GetValue goes through Get, so it shares that cache.
 */
using System;
using System.Collections.Generic;

using Braletro.Common;
using Braletro.Common.Helper.Caching;

namespace Braletro.Public.Common.Dictionary
{
    /// <summary>
    /// 性别数据表示类
    /// </summary>
    public class Sex
    {
        /// <summary>
        /// 默认值(保密)
        /// </summary>
        public const Int16 DefaultValue = 3;
        /// <summary>
        /// 范围比较值小
        /// </summary>
        public const Int16 MixValue     = 1;
        /// <summary>
        /// 范围比较值大
        /// </summary>
        public const Int16 MaxValue     = 3;
        /// <summary>
        /// 性别代码
        /// </summary>
        public enum EnumSex : short
        {
            /// <summary>
            /// Only code 3 has an enum member; codes 1 and 2 exist only as dictionary keys in Get.
            /// DefaultValue is this same code.
            /// </summary>
            保密 = 3
        }

        #region 加载字典数据
        /// <summary>
        /// 加载或从缓存中读取字典数据
        /// </summary>
        /// <returns>性别数据表</returns>
        public static Dictionary<Int16, String> Get()
        {
            //尝试读取缓存
            Dictionary<Int16, String> dicSexs  = null;
            // At CacheLevel 0 the cache is never read, so every call builds a new table.
            if (AppSetting.CacheLevel > 0)
            {
                // The key is CacheName, an underscore and a fixed string, so it does not depend on
                // any argument.
                dicSexs = Cache<Dictionary<Int16, String>>.Get(String.Concat(AppSetting.CacheName, "_", "Braletro.Common.Dictionary.Sex"));
            }
            if (dicSexs == null)
            {
                //建立性别数据表
                dicSexs = new Dictionary<Int16, String>();

                //性别数据
                dicSexs.Add((short)1, "男性");
                dicSexs.Add((short)2, "女性");
                // Keys 1 through 3 match MixValue and MaxValue, and key 3 matches DefaultValue.
                dicSexs.Add((short)3, "保密");

                //插入缓存
                if (AppSetting.CacheLevel > 0)
                {
                    Cache<Dictionary<Int16, String>>.Insert(String.Concat(AppSetting.CacheName, "_", "Braletro.Common.Dictionary.Sex"), dicSexs, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                }
            }
            return dicSexs;
        }

        /// <summary>
        /// 加载或从缓存中读取字典值
        /// </summary>
        /// <param name="Key">性别代码</param>
        /// <returns>指定的性别描述信息</returns>
        public static String GetValue(Int16 Key)
        {
            // TryGetValue leaves returnValue null when the key is missing, so codes outside 1 to
            // 3, such as 0, return null rather than throwing.
            String returnValue;
            Dictionary<Int16, String> dic = Get();
            //输出字典对象
            dic.TryGetValue(Key, out returnValue);
            return returnValue;
        }
        #endregion
    }
}
