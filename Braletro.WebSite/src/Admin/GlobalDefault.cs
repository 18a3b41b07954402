/*
 * Builds the admin home page and turns the two numeric cache settings into Chinese descriptions,
 * stored in protected fields. Each setting is range-checked first. A negative value reads as off
 * and a value above its maximum reads as the fullest level. Only values in between go through a
 * switch.
 */
using System;

using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Web.ControlBase;

namespace Braletro.WebSite.Admin
{
    public class GlobalDefault : Braletro.Public.Web.PageBase.RootPage
    {
        protected string CacheLevelText;
        protected string IndexCacheLevelText;

        public GlobalDefault()
        {
            // Set in the constructor so the flag is already on the base page before any page event
            // runs.
            this.AdminPage = true;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "管理首页";

            // The range checks run before the switch. For example, a CacheLevel of -1 reads as
            // off, and one above MaxLevel reads as caching all data without reaching a case.
            if (AppSetting.CacheLevel < 0)
                CacheLevelText = "关闭";
            else if (AppSetting.CacheLevel > (short)Caltenix.Common.CacheLevelEnum.MaxLevel)
                CacheLevelText = "缓存所有数据";
            else
            {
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
                    // Level4 and any other in-range value not listed share the all-data text, so
                    // this switch always assigns CacheLevelText.
                    default:
                        CacheLevelText = "缓存所有数据";
                        break;
                }
            }

            if (AppSetting.IndexCacheLevel < 0)
                IndexCacheLevelText = "关闭";
            else if (AppSetting.IndexCacheLevel > (short)Caltenix.Common.CacheLevelEnum.MaxIndexLevel)
                IndexCacheLevelText = "缓存所有索引";
            else
            {
                // This switch has no default, unlike the data switch. An in-range value other than
                // OFF, Index1 or Index2 leaves IndexCacheLevelText at its previous value, which is
                // null on a fresh page.
                switch (AppSetting.IndexCacheLevel)
                {
                    case (short)Caltenix.Common.CacheLevelEnum.OFF:
                        IndexCacheLevelText = "关闭";
                        break;

                    case (short)Caltenix.Common.CacheLevelEnum.Index1:
                        IndexCacheLevelText = "缓存数据读取分散的索引";
                        break;

                    case (short)Caltenix.Common.CacheLevelEnum.Index2:
                        IndexCacheLevelText = "缓存所有索引";
                        break;
                }
            }
        }
    }
}
