/*
 * Builds the two cache status texts for the admin home page, but only after a permission check.
 * The page title is set first. The admin's member group is then checked against permission 7, and
 * on refusal the error handler takes over and nothing else runs. If the check passes, the general
 * cache level and the index cache level settings are each turned into a Chinese description that
 * the page markup reads through the two protected fields.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Braletro.Common;
using Braletro.Blog;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;
using Braletro.Common.Exception;
using Braletro.Common.Web;

namespace Braletro.WebSite.Public.Admin
{
    public class Default : Braletro.Public.Web.PageBase.PublicAdmin
    {
        /// <summary>
        /// Filled in Page_Load from AppSetting.CacheLevel; it stays null if the value falls in
        /// range but matches no case in the switch.
        /// </summary>
        protected string CacheLevelText;
        protected string IndexCacheLevelText;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            this.MyTitle = "首页";

            MemberGroup mg = new MemberGroup();
            // Only the first flag of the returned array is read; false means the admin's member
            // group lacks permission 7.
            bool[] power = mg.PowerCheck(AdminMember.MemberGroupID, 7);
            if (power[0] == false)
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(7));
                return;
            }

            // Three-way range check: a negative level reads as off, a level above MaxLevel reads
            // as caching all data, and only values in between reach the switch.
            if (AppSetting.CacheLevel < 0)
            {
                CacheLevelText = "关闭";
            }
            else if (AppSetting.CacheLevel > (short)Caltenix.Common.CacheLevelEnum.MaxLevel)
            {
                CacheLevelText = "缓存所有数据";
            }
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
                        CacheLevelText = "缓存所有数据";
                        break;
                }
            }

            // Same pattern for the index cache but capped by MaxIndexLevel, so a setting above
            // that cap reads as caching all indexes instead of going through the switch.
            if (AppSetting.IndexCacheLevel < 0)
            {
                IndexCacheLevelText = "关闭";
            }
            else if (AppSetting.IndexCacheLevel > (short)Caltenix.Common.CacheLevelEnum.MaxIndexLevel)
            {
                IndexCacheLevelText = "缓存所有索引";
            }
            else
            {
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
