/*
 * Offers the photo frame images found in a plugin folder, plus the address of a default frame
 * image. The frame list is built by scanning that folder on disk. It is then cached with a
 * dependency on the folder, so later calls can serve it without reading the disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Braletro.Common;
using Braletro.Common.Helper.Caching;

namespace Braletro.Album.Common.Dictionary
{
    /// <summary>
    /// 拍拍相框
    /// </summary>
    public class ShootFrame
    {
        /// <summary>
        /// 默认拍拍静态原图
        /// </summary>
        public static string DefaultValue
        {
            get
            {
                // Joined onto AppUrl with backslashes, unlike the forward slashes Helper uses when
                // building upload URLs.
                return AppSetting.AppUrl + "\\Common\\Plugins\\Paila\\ShootFrame\\Default.png";
            }
        }

        /// <summary>
        /// 取得相框列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> d = null;
            // Both reading and writing here need only a CacheLevel above 0, a lower bar than
            // AlbumViewStatus sets for writing.
            if (AppSetting.CacheLevel > 0)
                d = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_Braletro.Public.Common.Dictionary.ShootFrame");

            if (d == null)
            {
                d = new Dictionary<string, string>();

                string f = AppSetting.AppPath + "\\Common\\Plugins\\Paila\\ShootFrame";
                // Directory.GetFiles returns full paths and throws if the folder does not exist.
                string[] fl = System.IO.Directory.GetFiles(f);
                for (int i = 0; i < fl.Length; i++)
                {
                    // Skips names with no dot. GetExtension would return an empty string for
                    // those, which the test below would reject anyway.
                    if (fl[i].LastIndexOf('.') > -1)
                    {
                        string ext = Path.GetExtension(fl[i]).ToLower();
                        // Only .gif, .png and .jpg count, compared in lowercase. Files ending in
                        // .jpeg or .bmp are left out, even though AllowPhotoFileType accepts those
                        // extensions for photos.
                        if (ext == ".gif" || ext == ".png" || ext == ".jpg")
                        {
                            string name = Path.GetFileName(fl[i]);
                            if (!String.IsNullOrEmpty(name))
                            {
                                // Key and value are both the bare file name. Names within one
                                // folder are distinct, so Add sees no duplicates.
                                d.Add(name, name);
                            }
                        }
                    }
                }

                if (AppSetting.CacheLevel > 0)
                {
                    // A dependency object built on the folder path is passed with the entry, along
                    // with a span of CacheTimeOut seconds.
                    Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_Braletro.Public.Common.Dictionary.ShootFrame", d,
                        new Braletro.Common.Helper.Caching.Cache.CacheDependency(f), Braletro.Common.Helper.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.High, null);
                }
            }
            return d;
        }
    }
}
