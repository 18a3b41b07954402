/*
 * Provides three fixed option lists for blog settings, each mapping a display label to a stored
 * value: editor, language and time format. Every Get reads the cache first when CacheLevel is
 * above 0. When nothing is found, it builds the list in code and stores it only when CacheLevel is
 * above 1. At CacheLevel 1 the cache is read but never filled here, so each call rebuilds the
 * dictionary. Each class's DefaultValue also appears as one of its list values.
 */
using System;
using System.Collections.Generic;
using Braletro.Common;
using Braletro.Common.ConstCollection.DateTime;
using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.Common.Dictionary
{
    public class Editor
    {
        /// <summary>
        /// This is also the value of the second editor entry, so the default is always one of the
        /// listed choices.
        /// </summary>
        public const string DefaultValue = "SimpleFCK";

        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> Dict = null;

            // At CacheLevel 0 the cache is skipped and Dict stays null, so the list is rebuilt
            // below.
            if (AppSetting.CacheLevel > 0)
            {
                Dict = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.Editor");
            }


            if (Dict == null)
            {
                // The keys are fixed and distinct, so Add cannot throw for a duplicate key here.
                Dict = new Dictionary<string, string>();
                Dict.Add("FCKeditor2.0", "FCKeditor");
                Dict.Add("FCKeditor2.0精简版", DefaultValue);

                if (AppSetting.CacheLevel > 1)
                {
                    // The key ends in the full class name, so Editor, Lang and TimeFormat each
                    // have their own cache entry.
                    Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.Editor",
                        Dict, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                }

            }
            return Dict;
        }
    }





    public class Lang
    {
        /// <summary>
        /// This is the value of the first language entry.
        /// </summary>
        public const string DefaultValue = "zh-cn";

        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> Dict = null;

            if (AppSetting.CacheLevel > 0)
            {
                Dict = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.Lang");
            }


            if (Dict == null)
            {
                Dict = new Dictionary<string, string>();
                Dict.Add("中文", DefaultValue);
                Dict.Add("英文", "en-us");

                // As with Editor, the list is stored only above level 1 and expires after
                // CacheTimeOut seconds.
                if (AppSetting.CacheLevel > 1)
                {
                    Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.Lang",
                        Dict, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                }

            }
            return Dict;
        }
    }






    public class TimeFormat
    {
        public const string DefaultValue = "HH:mm:ss";

        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> Dict = null;

            if (AppSetting.CacheLevel > 0)
            {
                Dict = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.TimeFormat");
            }


            if (Dict == null)
            {
                Dict = new Dictionary<string, string>();

                // The label is a sample time written in the format that the value holds; this list
                // has a single entry.
                Dict.Add("14:07:20", DefaultValue);

                if (AppSetting.CacheLevel > 1)
                {
                    Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.TimeFormat",
                        Dict, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                }

            }
            return Dict;
        }
    }
}
