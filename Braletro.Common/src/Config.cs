/*
 * Reads, caches and rewrites the site's key/value settings stored in Common\Config\My.config under
 * AppPath. LoadDataSet reads the file into a fixed four-column table. Get and GetNotes turn its
 * rows into key-to-value and key-to-description dictionaries. When CacheLevel is above zero, each
 * of the three results is cached under its own name with a dependency on that file and a timeout
 * of CacheTimeOut seconds. The Update overloads change rows in the loaded table and write the
 * whole table back to the same file.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Braletro.Common
{
    /// <summary>
    /// 配置类
    /// </summary>
    public class Config
    {
        #region 获取单项
        /// <summary>
        /// 获取一个系统配置项
        /// </summary>
        /// <param name="Key">系统配置项名称</param>
        /// <returns>获取到的系统配置项的值</returns>
        public static string Get(string Key)
        {
            // A null Key throws from ContainsKey, while an unknown key returns null rather than
            // throwing.
            Dictionary<string, string> ConfigDictionary = Get();

            if (ConfigDictionary == null || !ConfigDictionary.ContainsKey(Key))
            {
                return null;
            }

            return ConfigDictionary[Key];
        }
        /// <summary>
        /// 获取指定系统的配置项; all systems' keys are in the one My.config, so Section (the
        /// system type, e.g. "Blog") does not change the lookup.
        /// </summary>
        public static string Get(string Section, string Key)
        {
            return Get(Key);
        }
        #endregion

        #region 获取全部
        /// <summary>
        /// 获取全部系统配置项
        /// </summary>
        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> ConfigDictionary = null;

            // With CacheLevel 0 the cache is neither read nor written, so every call reads the
            // file again.
            if (AppSetting.CacheLevel > 0)
            {
                ConfigDictionary = Helper.Caching.Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_ConfigDictionary");
            }

            if (ConfigDictionary == null)
            {
                ConfigDictionary = new Dictionary<string, string>();
                DataSet ds = LoadDataSet();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // A key that appears twice in the file makes Add throw, and an empty Value
                    // cell becomes an empty string.
                    ConfigDictionary.Add(dr["Key"].ToString(), dr["Value"].ToString());
                }

                if (AppSetting.CacheLevel > 0)
                {
                    string filename = AppSetting.AppPath + "\\Common\\Config\\My.config";
                    Helper.Caching.Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_ConfigDictionary", ConfigDictionary, new Braletro.Common.Helper.Caching.Cache.CacheDependency(filename), Helper.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Helper.Caching.CacheItemPriority.NotRemovable, null);
                }
            }

            return ConfigDictionary;
        }
        #endregion

        #region 获取备注
        /// <summary>
        /// 获取全部系统配置项的备注
        /// </summary>
        public static Dictionary<string, string> GetNotes()
        {
            Dictionary<string, string> ConfigNotesDictionary = null;

            if (AppSetting.CacheLevel > 0)
            {
                // This uses its own cache name, separate from the values dictionary, so notes and
                // values are cached and expire independently.
                ConfigNotesDictionary = Helper.Caching.Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_ConfigNoteaDictionary");
            }

            if (ConfigNotesDictionary == null)
            {
                ConfigNotesDictionary = new Dictionary<string, string>();
                DataSet ds = LoadDataSet();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ConfigNotesDictionary.Add(dr["Key"].ToString(), dr["Description"].ToString());
                }

                if (AppSetting.CacheLevel > 0)
                {
                    string filename = AppSetting.AppPath + "\\Common\\Config\\My.config";
                    Helper.Caching.Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_ConfigNoteaDictionary", ConfigNotesDictionary, new Braletro.Common.Helper.Caching.Cache.CacheDependency(filename), Helper.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Helper.Caching.CacheItemPriority.NotRemovable, null);
                }
            }

            return ConfigNotesDictionary;
        }
        /// <summary>
        /// 获取指定系统的配置项备注 (the notes of the one My.config, as Get(Section, Key)).
        /// </summary>
        public static Dictionary<string, string> GetNotes(string Section)
        {
            return GetNotes();
        }
        #endregion

        #region 加载DataSet
        /// <summary>
        /// 加载DataSet
        /// </summary>
        /// <returns></returns>
        public static DataSet LoadDataSet()
        {
            DataSet ConfigDataSet = null;

            if (AppSetting.CacheLevel > 0)
            {
                ConfigDataSet = Helper.Caching.Cache<DataSet>.Get(AppSetting.CacheName + "_ConfigDataSet");
            }

            if (ConfigDataSet == null)
            {
                string filename = AppSetting.AppPath + "\\Common\\Config\\My.config";
                // The table name Config and the four columns must exist before reading, because
                // IgnoreSchema loads only data that fits this existing shape and drops the rest.
                // The DataSet name Config is also what Update(DataSet) checks before writing.
                ConfigDataSet = new DataSet("Config");
                DataTable dt = ConfigDataSet.Tables.Add("Config");

                dt.Columns.Add("Key", typeof(string));
                dt.Columns.Add("Value", typeof(string));
                dt.Columns.Add("Description", typeof(string));
                dt.Columns.Add("UpdateTime", typeof(DateTime));

                ConfigDataSet.ReadXml(filename, XmlReadMode.IgnoreSchema);

                if (AppSetting.CacheLevel > 0)
                    Helper.Caching.Cache<DataSet>.Insert(AppSetting.CacheName + "_ConfigDataSet", ConfigDataSet, new Braletro.Common.Helper.Caching.Cache.CacheDependency(filename), Helper.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), Helper.Caching.CacheItemPriority.NotRemovable, null);
            }

            return ConfigDataSet;
        }
        #endregion

        #region 更新系统配置项
        /// <summary>
        /// 更新系统配置项
        /// </summary>
        /// <param name="Key">系统配置项名称</param>
        /// <param name="Value">要更新的值</param>
        public static void Update(string Key, string Value)
        {
            DataSet ds = LoadDataSet().Copy();

            // The key must match exactly one row, and no match or several matches throw.
            // EscapeFilterValue doubles single quotes, so a key a'b becomes the filter Key =
            // 'a''b'.
            if (ds.Tables[0].Select("Key = '" + EscapeFilterValue(Key) + "'").Length != 1)
            {
                throw new System.Exception("没有该系统配置项!");
            }

            ds.Tables[0].Select("Key = '" + EscapeFilterValue(Key) + "'")[0]["Value"] = Value;
            ds.Tables[0].Select("Key = '" + EscapeFilterValue(Key) + "'")[0]["UpdateTime"] = DateTime.Now;
            Update(ds);
        }

        /// <summary>
        /// 更新系统配置项
        /// </summary>
        /// <param name="Keys">系统配置项名称</param>
        /// <param name="Values">要更新的值</param>
        public static void Update(string[] Keys, string[] Values)
        {
            DataSet ds = LoadDataSet().Copy();

            // Values must be at least as long as Keys. If a key is missing, the exception comes
            // after earlier keys were already changed in a copy of the loaded table, which is
            // dropped, before anything is written to the file.
            for (int i = 0; i < Keys.Length; i++)
            {
                if (ds.Tables[0].Select("Key = '" + EscapeFilterValue(Keys[i]) + "'").Length != 1)
                {
                    throw new System.Exception("没有该系统配置项:" + Keys[i]);
                }

                ds.Tables[0].Select("Key = '" + EscapeFilterValue(Keys[i]) + "'")[0]["Value"] = Values[i];
                ds.Tables[0].Select("Key = '" + EscapeFilterValue(Keys[i]) + "'")[0]["UpdateTime"] = DateTime.Now;
            }

            Update(ds);
        }

        /// <summary>
        /// 更新系统配置项
        /// </summary>
        public static void Update(DataSet ConfigDataSet)
        {
            // Only a DataSet named config, in any letter case, is written; any other name is
            // silently ignored.
            if (ConfigDataSet.DataSetName.ToLower() != "config")
            {
                return;
            }

            string filename = AppSetting.AppPath + "\\Common\\Config\\My.config";
            // AcceptChanges clears the row change states before WriteXml replaces the file.
            // Writing the file also invalidates the cached entries that depend on it.
            ConfigDataSet.AcceptChanges();
            ConfigDataSet.WriteXml(filename);
        }

        /// <summary>
        /// 转义筛选表达式中的单引号
        /// </summary>
        private static string EscapeFilterValue(string Value)
        {
            // Example: it's becomes it''s, the filter syntax for a literal quote; null stays null.
            return Value == null ? null : Value.Replace("'", "''");
        }
        #endregion
    }
}
