/*
 * Returns the map of image file extensions to MIME types. When CacheLevel is above 0, the map is
 * looked up under CacheName plus _ImageTypeList, and it is rebuilt and stored only when that entry
 * is absent. At level 0 a fresh map is built on every call.
 */
using System;
using System.Collections.Generic;

using Braletro.Common.Helper.Caching;

namespace Braletro.Common.Dictionary
{
    #region 文件类型

    /// <summary>
    /// 文件类型
    /// 扩展名-MIME类型
    /// </summary>
    public class FileType
    {
        /// <summary>
        /// 图片类型
        /// 扩展名-MIME类型
        /// </summary>
        public static Dictionary<string, string> Image()
        {
            Dictionary<string, string> Dic = null;
            //缓存是否设置
            if (AppSetting.CacheLevel > 0)
            {
                //读取缓存是否存在
                Dic = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_ImageTypeList");
            }

            //缓存不存在，则重新加载
            if (Dic == null)
            {
                Dic = new Dictionary<string, string>();

                // Keys include the leading dot, so lookups must pass the extension with its dot,
                // such as ".gif".
                Dic.Add(".gif", "image/gif");
                Dic.Add(".jpg", "image/pjpeg");
                Dic.Add(".png", "image/x-png");

                //缓存是否设置
                if (AppSetting.CacheLevel > 0)
                {
                    //重设缓存
                    Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_ImageTypeList",
                        Dic, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
            }
            return Dic;
        }
    }

    #endregion
}
