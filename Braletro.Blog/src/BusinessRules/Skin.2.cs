/*
 * Loads skin descriptions from a SkinInfo.xml file in each skin folder under the application path,
 * using the SySkins or Skins root depending on the public SySkin flag. Each parsed skin is cached
 * by its full folder path. The list of folders whose SkinInfo.xml parses is cached under a
 * separate key for each root. RecordCount and LodaDataSet both read that folder list, and
 * LodaDataSet loads each skin in the requested page and converts the results to a DataSet. Set
 * SySkin before calling, because it chooses both the root folder and the index cache key.
 */
using System;
using Braletro.Blog.Entity;
using Braletro.Common;
using System.Data;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Braletro.Common.Helper.Paging;
using Braletro.Common.Helper.Caching;

namespace Braletro.Blog.BusinessRules
{
    /// <summary>
    /// Skin数据操作类。
    /// </summary>
    public class Skin : BaseClass
    {
        /// <summary>
        /// 表示是否是系统自带样式。
        /// </summary>
        public bool SySkin = false;


        /// <summary>
        /// 载入一条数据。
        /// </summary>
        /// <param name="SkinPath">样式所在路径，如Default</param>
        public Braletro.Blog.Entity.Skin LoadData(string SkinPath)
        {
            if (SySkin)
            {
                // The name is appended after a backslash, so "Default" becomes
                // AppPath\SySkins\Default.
                return LoadDataByFullPath(AppSetting.AppPath + @"\SySkins\" + SkinPath);
            }
            else
            {
                return LoadDataByFullPath(AppSetting.AppPath + @"\Skins\" + SkinPath);
            }
        }

        /// <summary>
        /// 根据路径载入一条数据。
        /// </summary>
        /// <param name="SkinFullPath">样式所在完整路径，如 C:\WINDOWS\TEMP\Upload\Skin\Default</param>
        public Braletro.Blog.Entity.Skin LoadDataByFullPath(string SkinFullPath)
        {
            Braletro.Blog.Entity.Skin pEntity = Braletro.Blog.Cache.Skin.Load(SkinFullPath);
            if (pEntity != null)
            {
                return pEntity;
            }
            XmlDocument pXmlDoc = new XmlDocument();
            // With no resolver, external references in the XML file are not fetched.
            pXmlDoc.XmlResolver = null;
            try
            {
                // A missing file, bad XML, or a missing element (SelectSingleNode returns null) is
                // caught below and gives null, and nothing is cached.
                string xml = File.ReadAllText(SkinFullPath + "\\SkinInfo.xml", Encoding.UTF8);
                pEntity = new Braletro.Blog.Entity.Skin();
                pXmlDoc.LoadXml(xml);
                pEntity.SkinName = pXmlDoc.SelectSingleNode("/SkinInfo/SkinName").InnerXml;
                pEntity.Description = pXmlDoc.SelectSingleNode("/SkinInfo/Description").InnerXml;
                pEntity.IssueDate = pXmlDoc.SelectSingleNode("/SkinInfo/IssueDate").InnerXml;
                pEntity.AuthorName = pXmlDoc.SelectSingleNode("/SkinInfo/AuthorName").InnerXml;
                pEntity.AuthorMail = pXmlDoc.SelectSingleNode("/SkinInfo/AuthorMail").InnerXml;
                pEntity.AuthorURL = pXmlDoc.SelectSingleNode("/SkinInfo/AuthorURL").InnerXml;
                // SkinPath is the last path segment, so "...\Skins\Default" gives "Default"; a
                // forward slash is tried only when there is no backslash, and with neither
                // separator SkinPath is left unset.
                int sInt = SkinFullPath.LastIndexOf(@"\");
                if (sInt < 0)
                {
                    sInt = SkinFullPath.LastIndexOf(@"/");
                }
                if (sInt > -1)
                {
                    sInt++;
                    pEntity.SkinPath = SkinFullPath.Substring(sInt, SkinFullPath.Length - sInt);
                }
                Braletro.Blog.Cache.Skin.Insert(pEntity);
                return pEntity;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// 计算记录数。
        /// </summary>
        public int RecordCount()
        {
            // Counts the folders whose SkinInfo.xml parsed when the index was built.
            return LoadSkinDirectory().Count;
        }

        /// <summary>
        /// 根据参数载入数据集。
        /// </summary>
        /// <param name="MaxResults">最大记录数</param>
        public DataSet LodaDataSet(int FirstResult, int MaxResults)
        {
            Braletro.Blog.Entity.Skin pEntity;
            System.Collections.IList LResult = new System.Collections.ArrayList();
            //载入路径列表
            IList<string> LPath = new List<string>(LoadSkinDirectory());
            if (FirstResult < 0)
            {
                FirstResult = 0;
            }
            if (MaxResults < 0)
            {
                MaxResults = int.MaxValue;
            }
            if (LPath.Count > MaxResults) //如果实际结果小于在取结果数，查从 FirstResult 查到 FirstResult + MaxResults
            {
                // With 12 paths, FirstResult 5 and MaxResults 4, i runs 5 to 8. A path that no
                // longer loads is removed and i is decremented, so the next path moves into the
                // same index and is read next.
                for (int i = FirstResult; i < LPath.Count && i < FirstResult + MaxResults; i++)
                {
                    pEntity = LoadDataByFullPath(LPath[i]);
                    if (pEntity != null)
                    {
                        LResult.Add(pEntity);
                    }
                    else
                    {
                        LPath.RemoveAt(i);
                        i--;
                    }
                }
            }
            else //如果实际结果大于在取结果数，查从 FirstResult 查到 FirstResult + LPath 的结果数
            {
                // Paths are read from LPath[0] onward, offset by FirstResult; for example,
                // FirstResult 5 with 3 paths runs i from 5 to 7 and reads LPath[0] to LPath[2].
                for (int i = FirstResult; i < FirstResult + LPath.Count && i < FirstResult + MaxResults; i++)
                {
                    pEntity = LoadDataByFullPath(LPath[i - FirstResult]);
                    if (pEntity != null)
                    {
                        LResult.Add(pEntity);
                    }
                    else
                    {
                        LPath.RemoveAt(i - FirstResult);
                        i--;
                    }
                }
            }
            return Braletro.Common.NhibernateTools.ConvertDataSet(LResult, typeof(Braletro.Blog.Entity.Skin));
        }


        /// <summary>
        /// 取得样式列表
        /// </summary>
        /// <returns>样式路径列表</returns>
        private IList<string> LoadSkinDirectory()
        {
            IList<string> LResult;
            if (SySkin)
            {
                //判断缓存是否存在
                if (Cache<IList<string>>.Get(AppSetting.CacheName + "_SySkin_Index") != null)
                {
                    LResult = Cache<IList<string>>.Get(AppSetting.CacheName + "_SySkin_Index");
                }
                else
                {
                    // Only subfolders whose SkinInfo.xml loads are indexed; loading each one also
                    // fills the per-skin cache. The index is kept for CacheTimeOut seconds.
                    string pPath = AppSetting.AppPath + @"\SySkins";
                    string[] LPath = Directory.GetDirectories(pPath);
                    LResult = new List<string>();
                    for (int i = 0; i < LPath.Length; i++)
                    {
                        if (LoadDataByFullPath(LPath[i]) != null)
                        {
                            LResult.Add(LPath[i]);
                        }
                    }
                    Cache<IList<string>>.Insert(AppSetting.CacheName + "_SySkin_Index", LResult,
                        TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                }
            }
            else
            {
                //判断缓存是否存在
                if (Cache<IList<string>>.Get(AppSetting.CacheName + "_Blog_Skin_Index") != null)
                {
                    LResult = Cache<IList<string>>.Get(AppSetting.CacheName + "_Blog_Skin_Index");
                }
                else
                {
                    // Builds the same kind of index for the Skins root, under its own cache key.
                    string pPath = AppSetting.AppPath + @"\Skins";
                    string[] LPath = Directory.GetDirectories(pPath);
                    LResult = new List<string>();
                    for (int i = 0; i < LPath.Length; i++)
                    {
                        if (LoadDataByFullPath(LPath[i]) != null)
                        {
                            LResult.Add(LPath[i]);
                        }
                    }
                    Cache<IList<string>>.Insert(AppSetting.CacheName + "_Blog_Skin_Index", LResult,
                        TimeSpan.FromSeconds(AppSetting.CacheTimeOut), CacheItemPriority.Default);
                }
            }
            return LResult;
        }
    }
}
