/*
 * Builds the list of icon images in the application's Common\Images\Icon folder, keyed and valued
 * by bare file name. When caching is on, the list is read from the shared cache first; on a miss
 * it is rebuilt from disk and stored with a dependency on that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Braletro.Common.Helper.Caching;
using Braletro.Common.Helper;
namespace Braletro.Common.Dictionary
{
    public class Icon
    {

        /// <summary>
        /// 取得词典列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> Result = null;
            // A CacheLevel of zero or less skips the cache entirely, so the folder is scanned on
            // every call.
            if (AppSetting.CacheLevel > 0)
                //取得词典列表
                Result = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_" + "Braletro.Common.Dictionary.Icon");

            if (Result == null)
            {
                Result = new Dictionary<string, string>();
                string sURL = AppSetting.AppPath + @"\Common\Images\Icon";
                string[] oFiles = System.IO.Directory.GetFiles(sURL);
                string filename;
                string fileExts;
                for (int i = 0; i < oFiles.Length; i++)
                {
                    if (oFiles[i].LastIndexOf('.') > -1)
                    {
                        // The extension is taken from the last dot and lower-cased, so "Star.PNG"
                        // passes as ".png". Files with no dot are skipped.
                        fileExts = oFiles[i].Substring(oFiles[i].LastIndexOf('.')).ToLower();
                        if (fileExts == ".gif" || fileExts == ".png" || fileExts == ".jpg")
                        {
                            if (oFiles[i].LastIndexOf('\\') > -1)
                            {
                                // Strips the folder part, so ...\Icon\star.png becomes both key
                                // and value "star.png".
                                filename = oFiles[i].Substring(oFiles[i].LastIndexOf('\\') + 1);
                                Result.Add(filename, filename);
                            }
                        }
                    }
                }
                // The directory dependency drops this entry when the folder changes, so added or
                // removed icons appear on the next call.
                if (AppSetting.CacheLevel > 0)
                    //加入到缓存
                    Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_" + "Braletro.Common.Dictionary.Icon"
                            , Result
                            , new Cache.CacheDependency(sURL)
                            , Cache.NoAbsoluteExpiration
                            , TimeSpan.FromSeconds(AppSetting.CacheTimeOut)
                            , CacheItemPriority.NotRemovable
                            , null);
            }
            return Result;
        }
    }
}
