/*
 * Reads skin descriptions from SkinInfo.xml files in the subfolders of the application path, using
 * the SySkins or the Skins folder according to the SySkin flag. Each parsed skin is cached by its
 * full path. The list of folders that parsed correctly is cached as an index for each folder kind.
 * RecordCount and the paging method both go through that index and then load each skin by full
 * path, so a folder whose XML fails to parse appears in neither. The page is turned into a DataSet
 * through NhibernateTools.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Braletro.Common.Helper.Caching;
using Caltenix.DataType;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Tool.hbm2ddl;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Blog.Entity;
using Braletro.Common.Exception;

namespace Braletro.Blog.BusinessRules
{
    public class Skin : BaseClass
    {
        /// <summary>
        /// Chooses the folder set for every method: true uses AppPath\SySkins and the _SySkin_Index
        /// cache key, false uses AppPath\Skins and _Blog_Skin_Index.
        /// </summary>
        public bool SySkin;

        /// <summary>
        /// SkinPath is a single folder name joined with a backslash; for example "blue" with SySkin
        /// false gives AppPath + "\Skins\blue".
        /// </summary>
        public Braletro.Blog.Entity.Skin LoadData(string SkinPath)
        {
            if (SySkin)
            {
                return LoadDataByFullPath(Braletro.Common.AppSetting.AppPath + "\\SySkins\\" + SkinPath);
            }
            else
            {
                return LoadDataByFullPath(Braletro.Common.AppSetting.AppPath + "\\Skins\\" + SkinPath);
            }
        }

        /// <summary>
        /// Any failure while reading or parsing, such as a missing file, or a missing node that
        /// makes SelectSingleNode return null before InnerXml is read, is caught and becomes a null
        /// result, which the index builder takes to mean the folder is not a skin.
        /// </summary>
        public Braletro.Blog.Entity.Skin LoadDataByFullPath(string SkinFullPath)
        {
            Braletro.Blog.Entity.Skin Entity = Braletro.Blog.Cache.Skin.Load(SkinFullPath);
            if (Entity != null)
            {
                return Entity;
            }
            try
            {
                string XmlText = File.ReadAllText(SkinFullPath + "\\SkinInfo.xml", System.Text.Encoding.UTF8);
                Entity = new Braletro.Blog.Entity.Skin();
                XmlDocument XmlDoc = new XmlDocument();
                XmlDoc.LoadXml(XmlText);
                Entity.SkinName = XmlDoc.SelectSingleNode("/SkinInfo/SkinName").InnerXml;
                Entity.Description = XmlDoc.SelectSingleNode("/SkinInfo/Description").InnerXml;
                Entity.IssueDate = XmlDoc.SelectSingleNode("/SkinInfo/IssueDate").InnerXml;
                Entity.AuthorName = XmlDoc.SelectSingleNode("/SkinInfo/AuthorName").InnerXml;
                Entity.AuthorMail = XmlDoc.SelectSingleNode("/SkinInfo/AuthorMail").InnerXml;
                Entity.AuthorURL = XmlDoc.SelectSingleNode("/SkinInfo/AuthorURL").InnerXml;
                // Keeps only the last path segment: for "C:\site\Skins\blue", i lands on the final
                // separator (backslash or slash, whichever comes last), i++ steps past it, and the
                // substring is "blue". A path with no separator at all leaves SkinPath unset.
                int i = SkinFullPath.LastIndexOf("\\");
                if (i < SkinFullPath.LastIndexOf("/"))
                {
                    i = SkinFullPath.LastIndexOf("/");
                }

                if (i > -1)
                {
                    i++;
                    Entity.SkinPath = SkinFullPath.Substring(i, SkinFullPath.Length - i);
                }

                // Only a fully parsed skin is cached, so a folder that failed is read from disk
                // again on the next call.
                Braletro.Blog.Cache.Skin.Insert(Entity);
                return Entity;
            }
            catch
            {
                return null;
            }
        }

        public int RecordCount()
        {
            return LoadSkinDirectory().Count;
        }

        public System.Data.DataSet LodaDataSet(int FirstResult, int MaxResults)
        {
            Braletro.Blog.Entity.Skin Entity;
            IList PageList = new ArrayList();
            IList<string> DirectoryList = new List<string>(LoadSkinDirectory());
            if (FirstResult < 0)
            {
                FirstResult = 0;
            }

            if (MaxResults < 0)
            {
                MaxResults = Int32.MaxValue;
            }

            // For example, with 30 indexed folders and MaxResults 10, the first branch reads
            // positions FirstResult to FirstResult+9. When the whole index fits within MaxResults,
            // the second branch walks the index from position 0.
            if (DirectoryList.Count > MaxResults)
            {
                for (int i = FirstResult; i < DirectoryList.Count && i < FirstResult + MaxResults; i++)
                {
                    Entity = LoadDataByFullPath(DirectoryList[i]);
                    if (Entity != null)
                    {
                        PageList.Add(Entity);
                    }
                    else
                    {
                        DirectoryList.RemoveAt(i);
                        i--;
                    }
                }
            }
            else
            {
                for (int i = FirstResult; i < FirstResult + DirectoryList.Count && i < FirstResult + MaxResults; i++)
                {
                    Entity = LoadDataByFullPath(DirectoryList[i - FirstResult]);
                    if (Entity != null)
                    {
                        PageList.Add(Entity);
                    }
                    else
                    {
                        DirectoryList.RemoveAt(i - FirstResult);
                        i--;
                    }
                }
            }

            // Skins that failed to load are not added, so a page can hold fewer than MaxResults
            // rows.
            return Braletro.Common.NhibernateTools.ConvertDataSet(PageList, typeof(Braletro.Blog.Entity.Skin));
        }

        /// <summary>
        /// Returns the full paths of the subfolders whose SkinInfo.xml loads. The list is built
        /// once and then held for CacheTimeOut seconds, and building it also fills the per-skin
        /// cache through LoadDataByFullPath. Unlike the entity caches, this index is inserted
        /// without any CacheLevel check.
        /// </summary>
        private IList<string> LoadSkinDirectory()
        {
            IList<string> Directory;
            if (SySkin)
            {
                if (Cache<IList<string>>.Get(Braletro.Common.AppSetting.CacheName + "_SySkin_Index") != null)
                {
                    Directory = Cache<IList<string>>.Get(Braletro.Common.AppSetting.CacheName + "_SySkin_Index");
                }
                else
                {
                    string WebPath = Braletro.Common.AppSetting.AppPath + "\\SySkins";
                    string[] PathArray = System.IO.Directory.GetDirectories(WebPath);
                    Directory = new List<string>();
                    for (int i = 0; i < PathArray.Length; i++)
                    {
                        if (LoadDataByFullPath(PathArray[i]) != null)
                        {
                            Directory.Add(PathArray[i]);
                        }
                    }
                    Cache<IList<string>>.Insert(Braletro.Common.AppSetting.CacheName + "_SySkin_Index", Directory, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
            }
            else
            {
                if (Cache<IList<string>>.Get(Braletro.Common.AppSetting.CacheName + "_Blog_Skin_Index") != null)
                {
                    Directory = Cache<IList<string>>.Get(Braletro.Common.AppSetting.CacheName + "_Blog_Skin_Index");
                }
                else
                {
                    string WebPath = Braletro.Common.AppSetting.AppPath + "\\Skins";
                    string[] PathArray = System.IO.Directory.GetDirectories(WebPath);
                    Directory = new List<string>();
                    for (int i = 0; i < PathArray.Length; i++)
                    {
                        if (LoadDataByFullPath(PathArray[i]) != null)
                        {
                            Directory.Add(PathArray[i]);
                        }
                    }
                    Cache<IList<string>>.Insert(Braletro.Common.AppSetting.CacheName + "_Blog_Skin_Index", Directory, TimeSpan.FromSeconds(Braletro.Common.AppSetting.CacheTimeOut), CacheItemPriority.NotRemovable);
                }
            }

            return Directory;
        }
    }
}
