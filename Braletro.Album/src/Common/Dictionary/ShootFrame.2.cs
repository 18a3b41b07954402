using Braletro.Common;
using Braletro.Common.Helper.Caching;
using System.Collections.Generic;
using System.IO;

namespace Braletro.Album.Common.Dictionary
{
	public class ShootFrame
	{
        public static string DefaultValue
        {
            get { return AppSetting.AppUrl + "\\Common\\Plugins\\Paila\\ShootFrame\\Default.png"; }
        }

        public static Dictionary<string, string> Get()
		{
			Dictionary<string, string> ReturnValue = null;
			if(AppSetting.CacheLevel > 0)
			{
				ReturnValue = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_Braletro.Public.Common.Dictionary.ShootFrame");
			}
			if(ReturnValue == null)
			{
                ReturnValue = new Dictionary<string, string>();
                string dir = AppSetting.AppPath + "\\Common\\Plugins\\Paila\\ShootFrame";
				string[] s = Directory.GetFiles(dir);
				for(int i = 0; i < s.Length; i++)
				{
                    if (s[i].LastIndexOf('.') > -1)
                    {
                        string ex = Path.GetExtension(s[i]).ToLower();
                        if (ex == ".gif" || ex == ".png" || ex == ".jpg")
                        {
                            string p = Path.GetFileName(s[i]);
                            if (!string.IsNullOrEmpty(p))
                                ReturnValue.Add(p, p);
                        }
                    }
				}
                if (AppSetting.CacheLevel > 0)
				{
					Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_Braletro.Public.Common.Dictionary.ShootFrame", ReturnValue, new Braletro.Common.Helper.Caching.Cache.CacheDependency(dir), Braletro.Common.Helper.Caching.Cache.NoAbsoluteExpiration, System.TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.BelowNormal, null);
				}
			}
			return ReturnValue;
		}
	}
}
