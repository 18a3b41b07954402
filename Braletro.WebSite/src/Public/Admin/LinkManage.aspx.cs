/*
 * Admin list of links, filtered by category and paged, with bulk delete of checked rows. First
 * load checks the Public_Link_Manage power, fills the category drop-down with an "所有" entry,
 * preselects the CategoryID from the request and binds. MyDataBind reads the chosen category and
 * queries the count and one page of links. The filter button resets to page 1 and recounts, and
 * paging only refetches rows. Delete checks the separate Public_Link_Del power, collects the IDs
 * of checked rows and deletes them together.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.Web;
using Braletro.Common.Web;

namespace Braletro.WebSite.Public.Admin
{
	/// <summary>
	/// 链接管理
	/// </summary>
	public class LinkManage : Braletro.Public.Web.PageBase.PublicAdmin
	{
		//当前链接分类实体(用于保存上一次的链接分类实体,可提高速度)
		protected Braletro.Public.Entity.pbLinkCategory MyCategoryData;

		//链接分类业务逻辑类(用于存储上一次的链接分类业务逻辑类)
		protected Braletro.Public.BusinessRules.LinkCategory brLinkCategory;

		protected DropDownList ddlLinkCategory;
		protected Button btSelectData;
		protected Repeater rpLink;
		protected Wuqi.Webdiyer.AspNetPager Pager;
		protected Button btDelete;
		
		protected void Page_Load(object sender, EventArgs e)
		{
			MyTitle = "链接管理";
			//权限检查
			bool[] PowerList;
			// The manage power check and the list setup happen only on first load. Postbacks rely
			// on view state and on the event handlers.
			if (!IsPostBack)
			{
				PowerList = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(AdminMember.MemberGroupID, (int)Braletro.Public.MemberGroup.Power.Public_Link_Manage);
				if (!PowerList[0])
				{
					Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck((int)Braletro.Public.MemberGroup.Power.Public_Link_Manage));
				}
				else
				{
					//绑定数据
					btDelete.Attributes.Add("onclick", "return confirm('您是否确定要删除这些链接？');");
					// Page size comes from the shared admin setting, not from the pager's markup.
					Pager.PageSize = Braletro.Common.AppSetting.AdminDataPageSize;
					brLinkCategory = new Braletro.Public.BusinessRules.LinkCategory();
					ddlLinkCategory.DataSource = brLinkCategory.LoadDataSet();
					ddlLinkCategory.DataTextField = "Name";
					ddlLinkCategory.DataValueField = "ID";
					ddlLinkCategory.DataBind();
					// The entry is inserted after DataBind so binding does not discard it. Its
					// value -1 is passed through as the category for all links.
					ddlLinkCategory.Items.Insert(0, new ListItem("所有", "-1"));
					string CategoryID = Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty);
					// A CategoryID that matches no category is ignored, and "所有" stays selected.
					if (ddlLinkCategory.Items.FindByValue(CategoryID) != null)
					{
						// The current selection is cleared first, because a DropDownList throws if
						// more than one item is marked selected.
						ddlLinkCategory.SelectedItem.Selected = false;
						ddlLinkCategory.Items.FindByValue(CategoryID).Selected = true;
					}
					MyDataBind(true);//绑定数据
				}
			}
		}

		/// <summary>
		/// 绑定数据
		/// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
		{
			Braletro.Public.BusinessRules.Link brLink = new Braletro.Public.BusinessRules.Link();
			// The range starts at -1 so that the "所有" value survives the conversion. Unparseable
			// text also falls back to -1.
			short CategoryID = Caltenix.DataType.Convert.ToInt16(ddlLinkCategory.SelectedValue, -1, Int16.MaxValue, -1);
            if (ReloadRecordCount)
            {
                Pager.RecordCount = brLink.RecordCount(CategoryID);
            }

			rpLink.DataSource = brLink.LoadDataSet(CategoryID, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpLink.DataBind();
		}
		protected void btSelectData_Click(object sender, EventArgs e)
		{
			// Going back to page 1 keeps the pager from pointing past the last page of a smaller
			// filtered result.
			Pager.CurrentPageIndex = 1;//转到第一页
			MyDataBind(true);//绑定数据
		}
		protected void Pager_PageChanged(object src, EventArgs e)
		{
            MyDataBind(false);
		}

		protected void rpLink_ItemCreated(object sender, RepeaterItemEventArgs e)
		{
			// DataItem is null for items rebuilt from view state on postback, so category lookup
			// only happens while data is being bound.
			if (e.Item.DataItem != null)
			{
				//取得链接分类数据
				if (brLinkCategory == null)
				{
					brLinkCategory = new Braletro.Public.BusinessRules.LinkCategory();
				}
				else
				{
					brLinkCategory = new Braletro.Public.BusinessRules.LinkCategory();
				}

				// Each bound row loads its own category into MyCategoryData, which holds the
				// category of the item currently being built.
				MyCategoryData = brLinkCategory.LoadData(Caltenix.DataType.Convert.ToInt32(((DataRowView)e.Item.DataItem).Row["CategoryID"], 1, Int32.MaxValue, -1));
			}
		}

		protected void btDelete_Click(object sender, EventArgs e)
		{
			try
			{
				//权限检查
				bool[] PowerList = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(AdminMember.MemberGroupID, (int)Braletro.Public.MemberGroup.Power.Public_Link_Del);
				// Deletion uses its own power, separate from the list-view power checked on first
				// load.
				if (!PowerList[0])
				{
					Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck((int)Braletro.Public.MemberGroup.Power.Public_Link_Del));
					return;
				}

				//获取需要删除的链接编号
				string IDs = string.Empty;
				// Only rows that have both the cbxSelect checkbox checked and an lbID label add an
				// ID. With rows 3 and 8 checked, IDs becomes "3,8," and then "3,8".
				foreach (RepeaterItem RepeaterrpLinkData in rpLink.Items)
				{
					if (RepeaterrpLinkData.FindControl("cbxSelect") != null && ((CheckBox)RepeaterrpLinkData.FindControl("cbxSelect")).Checked && RepeaterrpLinkData.FindControl("lbID") != null)
					{
						IDs += ((Label)RepeaterrpLinkData.FindControl("lbID")).Text + ",";
					}
				}
				IDs = IDs.TrimEnd(',');
				// Each piece is converted with a range of 1 to Int32.MaxValue and a default of 0.
				// An empty selection leaves one empty piece to convert.
				int[] DelIDs = Caltenix.DataType.Convert.ToInt32(IDs.Split(','), 1, Int32.MaxValue, 0);
				//删除链接
				Braletro.Public.BusinessRules.Link brLink = new Braletro.Public.BusinessRules.Link();
				brLink.Delete(DelIDs);
				string[] ReturnNames = { "返回链接管理", "返回公共框架管理首页" };
				string[] ReturnUrls = { AppUrl + "/Admin/Link/LinkManage" + ExtensionName,
                                        AppUrl + "/Admin/Default" + ExtensionName};
				Handler.Succeed("删除链接分类成功！", ReturnNames, ReturnUrls);
			}
			catch (Exception ex)
			{
				// Failures from any step, including the delete, are reported with the current URL
				// as both the page and the return target.
				Handler.Error("删除链接", CurrentUrl, CurrentUrl, ex);
			}
		}
}
}
