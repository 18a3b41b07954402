/*
 * Builds the admin home page after the admin's member group passes permission check 7. It turns
 * the numeric cache level and index cache level from AppSetting into readable text in
 * CacheLevelText and IndexCacheLevelText for the markup to show. Each value is range-checked
 * first: anything below the Close member reads as off, anything above the top member reads as the
 * highest setting, and a switch maps the values in between.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Braletro.Common.Web;
using Braletro.Public.Web.PageBase;
using Caltenix.Web;
using Braletro.Common;


namespace Braletro.WebSite.Public.Admin
{
	/// <summary>
	/// 公共框架管理首页
	/// </summary>
	public class Default : Braletro.Public.Web.PageBase.PublicAdmin
	{
        /// <summary>
        /// Both texts stay null if the permission check fails, because Page_Load returns before
        /// setting them. They also stay null if a value is in range but matches none of the switch
        /// cases.
        /// </summary>
        protected string CacheLevelText = null;
        protected string IndexCacheLevelText = null;

        // 页面加载时触发事件
		protected void Page_Load(object sender, EventArgs e)
		{
			MyTitle = "首页";

			//////////////////////////////////////////////////////////
			// 权限验证: 有权限继续,无权限提示出错
			if (!brMemberGroup.PowerCheck(AdminMember.MemberGroupID, 7)[0])
			{
				Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Common.Exception.PowerCheck(7));
				return;
			}

            // Out-of-range values are handled before the switch so that an unknown number still
            // gets text: a level above Intelligent shows the same text as Intelligent itself.
            if (AppSetting.CacheLevel < (int)CacheLevel.Close)
                CacheLevelText = "关闭";
            else if (AppSetting.CacheLevel > (int)CacheLevel.Intelligent)
                CacheLevelText = "缓存所有数据";
            else
                switch (AppSetting.CacheLevel)
                {
                    case (int)CacheLevel.Close:
                        CacheLevelText = "关闭";
                        break;
                    case (int)CacheLevel.OnlyDict:
                        CacheLevelText = "缓存少量公共数据以及各子系统的字典数据";
                        break;
                    case (int)CacheLevel.OnlySmall:
                        CacheLevelText = "缓存各子系统的少量系统数据";
                        break;
                    case (int)CacheLevel.Big:
                        CacheLevelText = "缓存比较多的数据";
                        break;
                    case (int)CacheLevel.Intelligent:
                        CacheLevelText = "缓存所有数据";
                        break;
                }

            if (AppSetting.IndexCacheLevel < (int)IndexCacheLevel.Close)
                IndexCacheLevelText = "关闭";
            else if (AppSetting.IndexCacheLevel > (int)IndexCacheLevel.AllIndex)
                IndexCacheLevelText = "缓存所有索引";
            else
                switch (AppSetting.IndexCacheLevel)
                {
                    case (int)IndexCacheLevel.Close:
                        IndexCacheLevelText = "关闭";
                        break;
                    case (int)IndexCacheLevel.OnlySmallIndex:
                        IndexCacheLevelText = "缓存数据读取分散的索引";
                        break;
                    case (int)IndexCacheLevel.AllIndex:
                        IndexCacheLevelText = "缓存所有索引";
                        break;
                }
		}
	}
}
