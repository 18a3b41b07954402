/*
 * Lists the supported password digest names with their display text; "md5" is the only entry and
 * also the default. The list uses the same cache pattern as the image types: it is keyed by
 * CacheName plus this class's full type name, and rebuilt whenever caching is off or the entry is
 * absent.
 */
using System;
using System.Collections.Generic;

using Braletro.Common.Helper.Caching;

namespace Braletro.Common.Dictionary
{
    #region 密码摘要

    /// <summary>
    /// 密码摘要
    /// </summary>
    public class PasswordEncode
    {
        /// <summary>
        /// 默认的密码摘要
        /// </summary>
        public const string DefaultValue = "md5";

        /// <summary>
        ///  Key值对
        /// </summary>
        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> Dic = null;
            //缓存是否设置
            if (AppSetting.CacheLevel > 0)
            {
                //读取缓存是否存在
                Dic = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_" + typeof(PasswordEncode).FullName);
            }

            //缓存不存在，则重新加载
            if (Dic == null)
            {
                Dic = new Dictionary<string, string>();

                // The key is DefaultValue itself, so the default is always in the returned list.
                Dic.Add(DefaultValue, "MD5标准编码");

                //缓存是否设置
                if (AppSetting.CacheLevel > 0)
                {
                    //重设缓存
                    Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_" + typeof(PasswordEncode).FullName,
                        Dic, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
            }
            return Dic;
        }
    }

    #endregion
}
