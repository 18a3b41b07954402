/*
 * Builds readable labels for the configured data cache level and index cache level and stores them
 * in two protected fields for the page to render. Each level is range-checked first. A negative
 * value reads as off. A value above the enum's upper bound gets the label for caching everything.
 * Anything in between is matched against the enum members.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Braletro.WebSite.Admin
{
	/// <summary>
	///		GlobalDefault 的摘要说明。
	/// </summary>
	public class GlobalDefault : Braletro.Public.Web.PageBase.RootPage
	{
		protected string CacheLevelText;
		protected string IndexCacheLevelText;
		public GlobalDefault()
		{
			// Set in the constructor, before any page event handler runs.
			this.AdminPage=true;
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			this.MyTitle="管理首页";
				#region 获取缓存模式
				// Negative levels are treated like OFF, so -1 gets the off label without reaching
				// the switch.
				if (Braletro.Common.AppSetting.CacheLevel < 0)
				{
					this.CacheLevelText = "关闭";
				}
				else if (Braletro.Common.AppSetting.CacheLevel > (short)Caltenix.Common.CacheLevelEnum.MaxLevel)
				{
					// Any level above MaxLevel gets the same label as Level4.
					this.CacheLevelText = "缓存所有数据";
				}
				else
				{
					// Only values from 0 to MaxLevel reach here, and a value in that range that
					// matches no case leaves CacheLevelText unassigned.
					switch(Braletro.Common.AppSetting.CacheLevel)
					{
						case (short)Caltenix.Common.CacheLevelEnum.OFF:
							this.CacheLevelText = "关闭";
							break;
						case (short)Caltenix.Common.CacheLevelEnum.Level1:
							this.CacheLevelText = "缓存少量公共数据以及各子系统的字典数据";
							break;
						case (short)Caltenix.Common.CacheLevelEnum.Level2:
							this.CacheLevelText = "缓存各子系统的少量系统数据";
							break;
						case (short)Caltenix.Common.CacheLevelEnum.Level3:
							this.CacheLevelText = "缓存比较多的数据";
							break;
						case (short)Caltenix.Common.CacheLevelEnum.Level4:
							this.CacheLevelText = "缓存所有数据";
							break;
					}
                }
                #endregion

                #region 获取索引缓存模式
                // Same pattern as the data cache level, but bounded by MaxIndexLevel and mapped
                // onto the Index1 and Index2 members.
                if (Braletro.Common.AppSetting.IndexCacheLevel < 0)
                {
                    this.IndexCacheLevelText = "关闭";
                }
                else if (Braletro.Common.AppSetting.IndexCacheLevel > (short)Caltenix.Common.CacheLevelEnum.MaxIndexLevel)
                {
                    this.IndexCacheLevelText = "缓存所有索引";
                }
                else
                {
                    switch (Braletro.Common.AppSetting.IndexCacheLevel)
                    {
                        case (short)Caltenix.Common.CacheLevelEnum.OFF:
                            this.IndexCacheLevelText = "关闭";
                            break;
                        case (short)Caltenix.Common.CacheLevelEnum.Index1:
                            this.IndexCacheLevelText = "缓存数据读取分散的索引";
                            break;
                        case (short)Caltenix.Common.CacheLevelEnum.Index2:
                            this.IndexCacheLevelText = "缓存所有索引";
                            break;
                    }
                }
            #endregion
		}
	}
}
