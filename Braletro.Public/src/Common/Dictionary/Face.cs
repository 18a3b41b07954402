/*
 * Supplies avatar image locations: three fixed URLs under AppSetting.AppUrl for the default faces,
 * and a name-to-name dictionary of the image files found in the Member\Images\Face folder under
 * AppSetting.AppPath. Get scans that folder on a cache miss. When AppSetting.CacheLevel is above
 * 0, it caches the result with a dependency on the folder and the configured timeout.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Braletro.Common;
using Braletro.Common.Helper.Caching;


namespace Braletro.Public.Common.Dictionary
{
    /// <summary>
    /// 表情字典
    /// </summary>
    public class Face
    {
        /// <summary>
        /// 男默认头像
        /// </summary>
        public static string ManFace
        {
            // Built by plain concatenation on each read, so it follows AppSetting.AppUrl.
            get { return AppSetting.AppUrl + "/Member/Images/Face/Man.gif"; }
        }

        /// <summary>
        /// 女默认头像
        /// </summary>
        public static string WomanFace
        {
            get { return AppSetting.AppUrl + "/Member/Images/Face/Woman.gif"; }
        }

        /// <summary>
        /// 默认头像
        /// </summary>
        public static string DefaultFace
        {
            get { return AppSetting.AppUrl + "/Member/Images/Face/Default.gif"; }
        }

        /// <summary>
        /// 返回字典结果集
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> Get()
        {
            int p;
            string FileName;
            string FileExtension;
            Dictionary<string, string> Result = null;
            // With CacheLevel 0 the cache is neither read nor written, and the folder is scanned
            // on every call.
            if (AppSetting.CacheLevel > 0)
            {
                Result = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_Braletro.Public.Dictionary.Face");
            }
            if (Result == null)
            {
                Result = new Dictionary<string, string>();
                // Physical folder path using backslash separators, also used below as the cache
                // dependency.
                string FilePath = AppSetting.AppPath + "\\Member\\Images\\Face";//目录
                string[] Files = Directory.GetFiles(FilePath);//目录中的文件
                for (int i = 0; i < Files.Length; i++)
                {
                    // The extension is taken from the last dot and lowercased before comparison,
                    // so "Smile.GIF" is accepted, while files without a dot or with other
                    // extensions are skipped.
                    p = Files[i].LastIndexOf('.');
                    if (p > -1)
                    {
                        FileExtension = Files[i].Substring(p).ToLower();
                        if (FileExtension == ".gif" || FileExtension == ".png" || FileExtension == ".jpg")
                        {
                            // The bare file name after the last slash or backslash becomes both
                            // key and value; for example "...\Face\Man.gif" yields "Man.gif".
                            p = Files[i].LastIndexOfAny(new char[] { '\\', '/' });
                            if (p > -1)
                            {
                                FileName = Files[i].Substring(p + 1);
                                Result.Add(FileName, FileName);
                            }
                        }
                    }
                }

                #region 加入缓存
                if (AppSetting.CacheLevel > 0)
                {
                    // The entry depends on the face folder and uses NoAbsoluteExpiration together
                    // with the CacheTimeOut span, so a change to the folder can drop it before the
                    // timeout ends.
                    Cache<Dictionary<string, string>>.Insert(
                        AppSetting.CacheName + "_Braletro.Public.Dictionary.Face",
                        Result,
                        new Braletro.Common.Helper.Caching.Cache.CacheDependency(FilePath),
                        Braletro.Common.Helper.Caching.Cache.NoAbsoluteExpiration,
                        TimeSpan.FromSeconds(AppSetting.CacheTimeOut),
                        CacheItemPriority.High, null);
                }
                #endregion
            }
            return Result;
        }
    }
}
