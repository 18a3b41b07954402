/*
 * Returns post state codes mapped to display labels, built on demand and optionally held in the
 * shared cache under a fixed key.
 */
using System;
using System.Collections.Generic;

using Braletro.Common;
using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.Article.Common.Dictionary
{
    public class PostState
    {
        public const int DefaultValue = 1;
        public const int MixValue = 1;
        public const int MaxValue = 5;

        public static Dictionary<int, string> Get()
        {
            Dictionary<int, string> dc = null;
            // The cache is read from CacheLevel 1 but written only from level 2, so at level 1 the
            // dictionary is rebuilt on every call.
            if (AppSetting.CacheLevel > 0) dc = Cache<Dictionary<int, string>>.Get(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.PostState");
            if (dc == null)
            {
                dc = new Dictionary<int, string>();
                dc.Add(1, "公开发表");
                dc.Add(2, "会员可见");
                dc.Add(3, "私人日志");
                dc.Add(5, "草稿日志");

                if (AppSetting.CacheLevel > 1) Cache<Dictionary<int, string>>.Insert(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.PostState", dc, TimeSpan.FromSeconds(AppSetting.CacheTimeOut));
            }
            return dc;
        }
    }
}
