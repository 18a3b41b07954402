/*
 * Lets an administrator who holds the Blog_Skin_Manage power page through the system skins and
 * switch the site-wide skin. Page_Load checks that power first, and only when it passes does
 * UpdateSkin look for Action=useskin in the request and write SkinPath to the SySkin config key,
 * reporting success or the caught exception through Handler. On first load MyDataBind counts the
 * system skins for the pager and binds the current page to the repeater. Page changes rebind
 * without recounting.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;
using Caltenix.Web;
using Caltenix.SQLServerDAL;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blog.Admin
{
	/// <summary>
	/// 网站皮肤设置
	/// </summary>
	public class SySkinManage : BlogAdmin
	{
		protected Repeater rpSkins;
		protected AspNetPager Pager;

		protected void Page_Load(object sender, EventArgs e)
		{
			MyTitle = "系统皮肤设置";
			//权限检查
			bool[] PowerList = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(AdminMember.MemberGroupID, (int)Braletro.Public.MemberGroup.Power.Blog_Skin_Manage);
			// Only the first flag returned by PowerCheck decides access here.
			if (!PowerList[0])
			{
				Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck((int)Braletro.Public.MemberGroup.Power.Blog_Skin_Manage));
			}
			else
			{
				// This runs on every request, postbacks included, and before any binding, so a
				// useskin action is handled even when the list is not rebound.
				UpdateSkin();//更新皮肤
				if (!IsPostBack)
				{
					MyDataBind(true);//绑定数据
				}
			}
		}

        /// <summary>
        /// 绑定数据
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Blog.BusinessRules.Skin brSkin = new Braletro.Blog.BusinessRules.Skin();
            // Setting SySkin limits both the count and the page query to system skins.
            brSkin.SySkin = true;
            if (ReloadRecordCount)
            {
                Pager.RecordCount = brSkin.RecordCount();
            }
            // The first argument is the number of rows to skip: page 3 with a page size of 10
            // starts at row 20.
            rpSkins.DataSource = brSkin.LodaDataSet((Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpSkins.DataBind();
        }

        protected void Pager_PageChanged(object src, EventArgs e)
        {
            // The record count from first load is kept, so only the page of rows is fetched again.
            MyDataBind(false);
        }

		/// <summary>
		/// 更新系统皮肤
		/// </summary>
		private void UpdateSkin()
		{
            // ToLower makes the match case-insensitive, so "UseSkin" also triggers the update.
            if (Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower()== "useskin")
            {
                try
                {
                    // If SkinPath is missing, the empty default is what gets written to the
                    // config.
                    string SkinPath=Caltenix.Web.Request.ReadParamsString("SkinPath",string.Empty);
					Braletro.Common.Config.Update("SySkin", SkinPath);
                    string[] ReturnNames = { "返回系统皮肤设置", "返回博客管理首页" };
                    string[] ReturnUrls = { AppUrl + "/Admin/SySkinManage" + ExtensionName,
										AppUrl + "/Admin/Default" + ExtensionName};
                    Handler.Succeed("修改系统皮肤成功！", ReturnNames, ReturnUrls);
                }
                catch (Exception ex)
                {
                    Handler.Error("修改系统皮肤", CurrentUrl, RedirectUrl, ex);
                }
            }
        }
	}

}
