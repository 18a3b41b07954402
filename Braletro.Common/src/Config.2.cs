/*
 * Keeps the editable site settings in Common\Config\My.config under AppPath, read into a one-table
 * DataSet whose rows hold Key, Value, Description and UpdateTime. Get and GetNotes turn that set
 * into Key-to-Value and Key-to-Description dictionaries. When CacheLevel is above 0, each of the
 * three is cached separately under CacheName with a dependency on the file. The Update overloads
 * change rows in the set that LoadDataSet returns and then rewrite the whole file.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Braletro.Common.Helper.Caching;

namespace Braletro.Common
{
    /// <summary>
    /// 系统配置项
    /// </summary>
    public class Config
    {
        /// <summary>
        /// 获取Key值对
        /// </summary>
        public static string Get(string Key)
        {
            Dictionary<string, string> Dic = Get();
            // An unknown key gives null rather than throwing. Stored values are never null,
            // because Get() converts each cell with ToString.
            if (Dic == null || !Dic.ContainsKey(Key))
            {
                return null;
            }
            return Dic[Key];
        }

        /// <summary>
        ///  Key值对
        /// </summary>
        public static Dictionary<string, string> Get()
        {
            Dictionary<string, string> Dic = null;
            //缓存是否设置
            if (AppSetting.CacheLevel > 0)
            {
                //读取缓存是否存在
                Dic = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_ConfigDictionary");
            }

            //缓存不存在，则重新加载
            if (Dic == null)
            {
                Dic = new Dictionary<string, string>();

                DataSet Data = LoadDataSet();
                foreach (DataRow Row in Data.Tables[0].Rows)
                {
                    // Keys must be unique in the file: a repeated Key makes Dictionary.Add throw,
                    // and nothing is cached. An empty Value cell comes through as an empty string.
                    Dic.Add(Row["Key"].ToString(), Row["Value"].ToString());
                }

                //缓存是否设置
                if (AppSetting.CacheLevel > 0)
                {
                    //网站配置文件路径
                    string ConfigFile = AppSetting.AppPath + "\\Common\\Config\\My.config";

                    //重设缓存
                    Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_ConfigDictionary",
                    Dic, new Cache.CacheDependency(ConfigFile), Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable, null);
                }
            }
            return Dic;
        }

        /// <summary>
        /// 获取Key值对
        /// </summary>
        public static Dictionary<string, string> GetNotes()
        {
            Dictionary<string, string> Dic = null;
            //缓存是否设置
            if (AppSetting.CacheLevel > 0)
            {
                //读取缓存是否存在
                Dic = Cache<Dictionary<string, string>>.Get(AppSetting.CacheName + "_ConfigNoteaDictionary");
            }

            //缓存不存在，则重新加载
            if (Dic == null)
            {
                Dic = new Dictionary<string, string>();

                DataSet Data = LoadDataSet();
                foreach (DataRow Row in Data.Tables[0].Rows)
                {
                    // Builds the same key set as Get(), but pairs each key with its Description
                    // and stores it under its own cache entry.
                    Dic.Add(Row["Key"].ToString(), Row["Description"].ToString());
                }

                //缓存是否设置
                if (AppSetting.CacheLevel > 0)
                {
                    //网站配置文件路径
                    string ConfigFile = AppSetting.AppPath + "\\Common\\Config\\My.config";

                    //重设缓存
                    Cache<Dictionary<string, string>>.Insert(AppSetting.CacheName + "_ConfigNoteaDictionary",
                    Dic, new Cache.CacheDependency(ConfigFile), Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable, null);
                }
            }
            return Dic;
        }

        /// <summary>
        /// 获取配置数据集
        /// </summary>
        public static DataSet LoadDataSet()
        {
            //配置数据集定义
            DataSet ConfigDataSet = null;

            //缓存是否设置
            if (AppSetting.CacheLevel > 0)
            {
                //读取缓存是否存在
                ConfigDataSet = Cache<DataSet>.Get(AppSetting.CacheName + "_ConfigDataSet");
            }

            //缓存不存在，则重新加载
            if (ConfigDataSet == null)
            {
                string ConfigFile = AppSetting.AppPath + "\\Common\\Config\\My.config";

                // The schema is declared before reading. With XmlReadMode.IgnoreSchema, the file's
                // data is read into these four columns and anything that does not match them is
                // discarded. The row elements must be named Config to land in this table.
                ConfigDataSet = new DataSet("Config");
                DataTable dt = ConfigDataSet.Tables.Add("Config");
                dt.Columns.Add("Key",typeof(string));
                dt.Columns.Add("Value",typeof(string));
                dt.Columns.Add("Description",typeof(string));
                dt.Columns.Add("UpdateTime",typeof(DateTime));
                ConfigDataSet.ReadXml(ConfigFile,XmlReadMode.IgnoreSchema);

                //缓存是否设置
                if (AppSetting.CacheLevel > 0)
                {
                    //重设缓存
                    Cache<DataSet>.Insert(AppSetting.CacheName + "_ConfigDataSet",
                    ConfigDataSet, new Cache.CacheDependency(ConfigFile), Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable, null);
                }
            }
            return ConfigDataSet;
        }

        /// <summary>
        /// 更新系统配置项
        /// </summary>
        public static void Update(string Key, string Value)
        {
            DataSet ConfigDataSet = LoadDataSet().Copy();

            // The key must match exactly one row; no match or several matches both throw before
            // anything changes. Single quotes are doubled, so the key it's becomes the filter
            // literal 'it''s'.
            if (ConfigDataSet.Tables[0].Select("Key = '" + EscapeFilterValue(Key) + "'").Length != 1)
            {
                throw new Exception("没有该系统配置项!");
            }
            ConfigDataSet.Tables[0].Select("Key = '" + EscapeFilterValue(Key) + "'")[0]["Value"] = Value;
            // UpdateTime records the server's local time of the edit.
            ConfigDataSet.Tables[0].Select("Key = '" + EscapeFilterValue(Key) + "'")[0]["UpdateTime"] = DateTime.Now;

            Update(ConfigDataSet);
        }

        /// <summary>
        /// 更新系统配置项
        /// </summary>
        public static void Update(string[] Keys, string[] Values)
        {
            DataSet ConfigDataSet = LoadDataSet().Copy();

            // Values must have at least as many entries as Keys. Rows are changed in a copy of the
            // loaded set. When a key fails the check, the copy is discarded and the file is not
            // written.
            for (int i = 0; i < Keys.Length; i++)
            {
                if (ConfigDataSet.Tables[0].Select("Key = '" + EscapeFilterValue(Keys[i]) + "'").Length != 1)
                {
                    throw new Exception("没有该系统配置项:" + Keys[i]);
                }
                ConfigDataSet.Tables[0].Select("Key = '" + EscapeFilterValue(Keys[i]) + "'")[0]["Value"] = Values[i];
                ConfigDataSet.Tables[0].Select("Key = '" + EscapeFilterValue(Keys[i]) + "'")[0]["UpdateTime"] = DateTime.Now;
            }

            Update(ConfigDataSet);
        }

        /// <summary>
        /// 更新系统配置文件
        /// </summary>
        public static void Update(DataSet ConfigDataSet)
        {
            // Only a set named config, in any letter case, is written, and that is the name
            // LoadDataSet gives. Any other set is ignored without an error.
            if (ConfigDataSet.DataSetName.ToLower() != "config")
            {
                return;
            }
            //配置文件路径
            string ConfigFile = AppSetting.AppPath + "\\Common\\Config\\My.config";
            // AcceptChanges clears the row states, then WriteXml replaces the whole file with the
            // current rows.
            ConfigDataSet.AcceptChanges();
            ConfigDataSet.WriteXml(ConfigFile);
        }

        /// <summary>
        /// 转义筛选表达式中的字符串值
        /// </summary>
        private static string EscapeFilterValue(string Value)
        {
            return Value == null ? null : Value.Replace("'", "''");
        }
    }
}
