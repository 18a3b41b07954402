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
            this.AdminPage = true;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "管理首页";

            if (AppSetting.CacheLevel < 0)
                CacheLevelText = "关闭";
            else if (AppSetting.CacheLevel > 4)
                CacheLevelText = "缓存所有数据";
            else
            {
                switch (AppSetting.CacheLevel)
                {
                    case 0:
                        CacheLevelText = "关闭";
                        break;

                    case 1:
                        CacheLevelText = "缓存少量公共数据以及各子系统的字典数据";
                        break;

                    case 2:
                        CacheLevelText = "缓存各子系统的少量系统数据";
                        break;

                    case 3:
                        CacheLevelText = "缓存比较多的数据";
                        break;

                    case 4:
                    default:
                        CacheLevelText = "缓存所有数据";
                        break;
                }
            }

            if (AppSetting.IndexCacheLevel < 0)
                IndexCacheLevelText = "关闭";
            else if (AppSetting.IndexCacheLevel > 2)
                IndexCacheLevelText = "缓存所有索引";
            else
            {
                switch (AppSetting.IndexCacheLevel)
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
    }
}
