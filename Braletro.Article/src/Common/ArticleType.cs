/*
 * Provides the article-type table, read from an XML config file under the application path and
 * kept in the cache. Reading from the cache needs a level above ServerCaching, while storing needs
 * only a level above NoCaching.
 */
using System;
using System.Data;
using Braletro.Common;
using Braletro.Common.SchemaProvider;

namespace Braletro.Article.Common
{
	public class ArticleType
	{
		/// <summary>
		/// 获得当前日志类型(只读)
		/// </summary>
        public static DataSet LoadDataSet() {
            DataSet Result = null;
            string PostTypePath;
            DataTable Table;

            //从缓存中获取
            if (AppSetting.CacheLevel > CacheCommonLevel.ServerCaching) {
                Result = Braletro.Common.Helper.Caching.Cache<DataSet>.Get(AppSetting.CacheName + "_Braletro.Blog.Common.PostType");
            }

            //判断是否为空
            if (Result == null) {
                PostTypePath = AppSetting.AppPath + "\\Common\\Config\\Blogger\\PostType.config";

                //实例化
                Result = new DataSet("PostType");
                // Table and column names must match the element names in the file, because ReadXml
                // with IgnoreSchema keeps only data fitting this schema and discards the rest.
                // Visible values must parse as booleans.
                Table = Result.Tables.Add("PostType");
                Table.Columns.Add("Name", typeof(string));
                Table.Columns.Add("DisplayName", typeof(string));
                Table.Columns.Add("Description", typeof(string));
                Table.Columns.Add("Visible", typeof(bool));

                // If the file or its folder is missing, ReadXml throws and nothing is cached.
                Result.ReadXml(PostTypePath, XmlReadMode.IgnoreSchema);

                //保存至缓存
                if (AppSetting.CacheLevel > CacheCommonLevel.NoCaching) {
                    // The entry is tied to the config file path through the dependency object,
                    // with no absolute expiry and a span of CacheTimeOut seconds.
                    Braletro.Common.Helper.Caching.Cache<DataSet>.Insert(AppSetting.CacheName + "_Braletro.Blog.Common.PostType", Result, new Braletro.Common.Helper.Caching.Cache.CacheDependency(PostTypePath), Braletro.Common.Helper.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Braletro.Common.Helper.Caching.CacheItemPriority.BelowNormal, null);
                }
            }
            return Result;
        }
}
}
