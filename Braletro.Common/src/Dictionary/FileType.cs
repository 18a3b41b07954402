/*
 * Returns a map from image file extension to MIME type, cached under CacheName_ImageTypeList when
 * CacheLevel is above zero.
 */
using System;
using System.Web;
using System.Collections.Generic;

namespace Braletro.Common.Dictionary
{
    /// <summary>
    /// 文件类型字典带换表
    /// </summary>
    public class FileType
    {
        /// <summary>
        /// 图片类型
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> Image()
        {
            Dictionary<string, string> FileTypeList = null;

            if (AppSetting.CacheLevel > 0)
            {
                FileTypeList = Helper.Caching.Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_ImageTypeList");
            }

            // Only three lowercase keys exist, so lookups must be lowercase to match: .jpg works,
            // but .JPG and .jpeg do not.
            if (FileTypeList == null)
            {
                FileTypeList = new Dictionary<string, string>();
                FileTypeList.Add(".gif", "image/gif");
                FileTypeList.Add(".jpg", "image/pjpeg");
                FileTypeList.Add(".png", "image/x-png");

                if (AppSetting.CacheLevel > 0)
                {
                    // This entry uses the timeout-only overload with no file dependency, since the
                    // table is built in code.
                    Helper.Caching.Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_ImageTypeList", FileTypeList, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Helper.Caching.CacheItemPriority.NotRemovable);
                }
            }

            return FileTypeList;
        }
    }
}
