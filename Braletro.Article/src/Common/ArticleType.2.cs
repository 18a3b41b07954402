/*
 * Loads the post type list from PostType.config into a DataSet and keeps it in the cache. The file
 * is read again only when no cached copy is found.
 */
using System;
using System.Data;
using Braletro.Common;
using Caching = Braletro.Common.Helper.Caching;

namespace Braletro.Article.Common
{
	/// <summary>
	/// 内容类型
	/// </summary>
	public class ArticleType
	{
		/// <summary>
		/// 返回字典表
		/// </summary>
		public static DataSet LoadDataSet()
		{
			DataSet ds = null;
			if (AppSetting.CacheLevel > 1)
				ds = Caching.Cache<DataSet>.Get(AppSetting.CacheName + "_Braletro.Blog.Common.PostType");
			if (ds == null)
			{
				string XmlFilePath =AppSetting.AppPath + "\\Common\\Config\\Blogger\\PostType.config";
				ds = new DataSet("PostType");
				// The columns are declared before ReadXml because IgnoreSchema drops any data that
				// matches no existing table or column. Declaring them also makes Visible load as a
				// Boolean.
				DataTable tb = ds.Tables.Add("PostType");
				tb.Columns.Add("Name", typeof(string));
				tb.Columns.Add("DisplayName", typeof(string));
				tb.Columns.Add("Description", typeof(string));
				tb.Columns.Add("Visible", typeof(System.Boolean));

				ds.ReadXml(XmlFilePath, XmlReadMode.IgnoreSchema);
				if (AppSetting.CacheLevel > 0)
					Caching.Cache<DataSet>.Insert(AppSetting.CacheName + "_Braletro.Blog.Common.PostType", ds, new Caching.Cache.CacheDependency(XmlFilePath), Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Caching.CacheItemPriority.AboveNormal, (System.Web.Caching.CacheItemRemovedCallback)null);
			}
			return ds;
		}
		
	}
}
