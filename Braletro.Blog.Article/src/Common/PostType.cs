/*
 * Loads the post types from a blog config XML file into a one-table DataSet and caches it when
 * caching is enabled.
 */
using System;
using System.Data;
using Braletro.Common;
using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.Article.Common
{
    public class PostType
    {
        public static DataSet LoadDataSet()
        {
            DataSet ds = null;
            if (AppSetting.CacheLevel > 1) ds = Cache<DataSet>.Get(AppSetting.CacheName + "_Braletro.Blog.Common.PostType");
            if (ds == null)
            {
                string file_path = AppSetting.AppPath + "\\" + SysType.GetPath("Blog") + "\\Common\\Config\\PostType.config";
                ds = new DataSet("PostType");
                // The columns are declared first so that ReadXml with IgnoreSchema fills these
                // typed columns and drops XML data that does not fit them.
                DataTable dt = ds.Tables.Add("PostType");
                dt.Columns.Add("Name", typeof(string));
                dt.Columns.Add("DisplayName", typeof(string));
                dt.Columns.Add("Description", typeof(string));
                dt.Columns.Add("Visible", typeof(bool));
                ds.ReadXml(file_path, XmlReadMode.IgnoreSchema);
                // Caching starts at CacheLevel 1, but the read above needs level 2, so at level 1
                // the entry is stored yet never used.
                if (AppSetting.CacheLevel > 0) Cache<DataSet>.Insert(AppSetting.CacheName + "_Braletro.Blog.Common.PostType", ds, new global::Braletro.Common.Helper.Caching.Cache.CacheDependency(file_path), global::Braletro.Common.Helper.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut));
            }
            return ds;
        }
    }
}
