/*
 * Supplies the date formats to choose from as a table mapping a sample date to its format string,
 * built in code and cached for reuse; reading the cache needs a cache level above zero, writing it
 * a level above one.
 */
using System;
using System.Collections.Generic;
using Braletro.Common;
using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.Common.Dictionary
{
    /// <summary>
    /// DateFormat 的摘要说明
    /// </summary>
    public class DateFormat
    {
        #region 默认值

        public const string DefaultValue = "yyyy-MM-dd";

        #endregion

        /// <summary>
        /// 读取数据 - 日期格式
        /// </summary>
        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> CollectionDataTable = null;

            if (AppSetting.CacheLevel > 0)
            {
                CollectionDataTable = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.DateFormat");
            }

            if (CollectionDataTable == null)
            {
                CollectionDataTable = new Dictionary<string, string>();
                // Each key shows one date in its format, so yyyy/dd/MM renders year 1984, day 19,
                // month 06 as 1984/19/06.
                CollectionDataTable.Add("1984/19/06", "yyyy/dd/MM");
                CollectionDataTable.Add("1984-06-19", DefaultValue);

                // At cache level 1 the table is looked up but never stored, so it is rebuilt on
                // every call.
                if (AppSetting.CacheLevel > 1)
                {
                    Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_Braletro.Blog.Common.Dictionary.DateFormat", CollectionDataTable, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.High);
                }
            }

            return CollectionDataTable;
        }
    }
}
