/*
 * Admin home page that turns the configured CacheLevel and IndexCacheLevel settings into
 * descriptive text. The constructor marks the page as an admin page before any page event runs,
 * and Page_Load fills CacheLevelText and IndexCacheLevelText for the markup.
 */
namespace Braletro.WebSite.Global.Admin
{
    #region using namespaces

    using System;

    using Braletro.Common;

    using Braletro.Public.Entity;
    using Braletro.Public.BusinessRules;
    using Braletro.Public.Common;
    using Braletro.Public.Web.PageBase;

    #endregion

    public class Default : RootPage
    {
        #region 变量定义

        protected string CacheLevelText;
        protected string IndexCacheLevelText;

        #endregion

        public Default()
        {
            // Set in the constructor, so the flag is in place before any page event runs.
            AdminPage = true;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "管理首页";

            #region 缓存级别

            switch (AppSetting.CacheLevel)
            {
                case (short)Caltenix.Common.CacheLevelEnum.OFF:
                    CacheLevelText = "关闭";
                    break;
                case (short)Caltenix.Common.CacheLevelEnum.Level1:
                    CacheLevelText = "缓存少量公共数据以及各子系统的字典数据";
                    break;
                case (short)Caltenix.Common.CacheLevelEnum.Level2:
                    CacheLevelText = "缓存各子系统的少量系统数据";
                    break;
                case (short)Caltenix.Common.CacheLevelEnum.Level3:
                    CacheLevelText = "缓存比较多的数据";
                    break;
                case (short)Caltenix.Common.CacheLevelEnum.Level4:
                    CacheLevelText = "缓存所有数据";
                    break;
                default:
                    // For values outside the enum, a negative number reads as off and anything
                    // else as caching all data.
                    if (AppSetting.CacheLevel < 0)
                    {
                        CacheLevelText = "关闭";
                    }
                    else
                    {
                        CacheLevelText = "缓存所有数据";
                    }
                    break;
            }

            // A negative IndexCacheLevel turns index caching off; otherwise the text depends on
            // CacheLevel, not on IndexCacheLevel's own value.
            if (AppSetting.IndexCacheLevel < 0)
            {
                IndexCacheLevelText = "关闭";
            }
            else
            {
                // A CacheLevel above 2 means all indexes are cached, and 0, 1 and 2 are mapped
                // below. A negative CacheLevel matches no case, which leaves IndexCacheLevelText
                // null.
                if (AppSetting.CacheLevel > 2)
                {
                    IndexCacheLevelText = "缓存所有索引";
                }
                else
                {
                    switch (AppSetting.CacheLevel)
                    {
                        case 0:
                            IndexCacheLevelText = "关闭";
                            break;
                        case 1:
                            IndexCacheLevelText = "缓存数据读取分散的索引"; 
                            break;
                        case 2:
                            IndexCacheLevelText = "缓存所有索引"; 
                            break;
                    }
                }
            }

            #endregion
        }
    }
}
