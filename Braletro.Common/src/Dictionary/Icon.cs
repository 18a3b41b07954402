/*
 * Lists the icon image files in the site's Common\Images\Icon folder as a dictionary whose key and
 * value are both the bare file name. When AppSetting.CacheLevel is above zero, the list is cached
 * with a dependency on that folder.
 */
using System;
using System.Collections.Generic;
using Braletro.Common.Helper.Caching;

namespace Braletro.Common.Dictionary
{
    public class Icon
    {
        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> _Dictionary = null;
            if (AppSetting.CacheLevel > 0)
            {
                _Dictionary = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_Braletro.Common.Dictionary.Icon");
            }
            if (_Dictionary == null)
            {
                _Dictionary = new Dictionary<string, string>();
                string Path = AppSetting.AppPath + "\\Common\\Images\\Icon";
                // Throws DirectoryNotFoundException when the folder is missing.
                string[] fileArray = System.IO.Directory.GetFiles(Path);
                for (int i = 0; i < fileArray.Length; i++)
                {
                    if (fileArray[i].LastIndexOf('.') > -1)
                    {
                        // The suffix is compared in lower case, so Home.PNG passes while its key
                        // keeps the original Home.PNG; files without a dot are skipped.
                        string FileSuffix = fileArray[i].Substring(fileArray[i].LastIndexOf('.')).ToLower();
                        if (FileSuffix == ".gif" || FileSuffix == ".png" || FileSuffix == ".jpg" )
                        {
                            if (fileArray[i].LastIndexOfAny(new char[] { '\\', '/' }) > -1)
                            {
                                string FileName = fileArray[i].Substring(fileArray[i].LastIndexOfAny(new char[] { '\\', '/' }) + 1);
                                _Dictionary.Add(FileName, FileName);
                            }
                        }
                    }
                }
                if (AppSetting.CacheLevel > 0)
                {
                    // Unlike the other option lists, this insert passes a Cache.CacheDependency on
                    // the folder path along with the sliding expiry.
                    Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_Braletro.Common.Dictionary.Icon", _Dictionary, new Cache.CacheDependency(Path), Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable, null);
                }
            }
            return _Dictionary;
        }
    }
}
