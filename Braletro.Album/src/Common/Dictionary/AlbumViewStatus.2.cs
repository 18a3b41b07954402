using Braletro.Common;
using Braletro.Common.Helper;
using System.Collections.Generic;

namespace Braletro.Album.Common.Dictionary
{
	public class AlbumViewStatus
	{
        /// <summary>默认值：公开可见</summary>
        public const int DefaultValue = 2;
        /// <summary>最小值：密码保护</summary>
        public const int MixValue = 1;
        /// <summary>最大值：私人相册</summary>
        public const int MaxValue = 5;

        public static Dictionary<int, string> Get()
		{
            Dictionary<int, string> ReturnValue = null;
			if(AppSetting.CacheLevel > 0)
            {
                ReturnValue = Braletro.Common.Helper.Caching.Cache<Dictionary<int, string>>.Get(AppSetting.CacheName + "_VALRETEC.Blog.Album.Common.Dictionary.AlbumState");
            }
			if(ReturnValue == null)
			{
                ReturnValue = new Dictionary<int, string>();
                ReturnValue.Add(1, "密码保护");
                ReturnValue.Add(2, "公开可见");
                ReturnValue.Add(3, "会员可见");
                ReturnValue.Add(5, "私人相册");
				if(AppSetting.CacheLevel > 1)
                {
                    Braletro.Common.Helper.Caching.Cache<Dictionary<int, string>>.Insert(AppSetting.CacheName + "_VALRETEC.Blog.Album.Common.Dictionary.AlbumState", ReturnValue, System.TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.BelowNormal);
                }
			}
            return ReturnValue;
		}
	}
}
