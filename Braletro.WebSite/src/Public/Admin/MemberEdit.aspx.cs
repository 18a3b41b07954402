/*
 * Admin form for editing a member's login name, display name, email and member group. Every
 * request first checks the Public_Member power. On first load the member named by MemberID is
 * loaded, the group list is bound and the fields are filled, and an unknown member is reported as
 * an error. Saving re-reads MemberID from the request and sends the edited fields with the
 * selected group to UpdateSetting.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.Web;
using Braletro.Common;
using Braletro.Common.Web;

namespace Braletro.WebSite.Public.Admin
{
	/// <summary>
	/// 修改会员设置
	/// </summary>
	public class MemberEdit : Braletro.Public.Web.PageBase.PublicAdmin
	{
		protected TextBox tbLoginName;
		protected TextBox tbDisplayName;
		protected TextBox tbEmail;
		protected DropDownList ddlMemberGroupID;
		protected Button btSave;

		//会员实体
		protected Braletro.Public.Entity.pbMember MemberEntity;
		
		protected void Page_Load(object sender, EventArgs e)
		{
			MyTitle = "会员设置";
			//权限检查
			bool[] PowerList = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(AdminMember.MemberGroupID, (int)Braletro.Public.MemberGroup.Power.Public_Member);
			if (!PowerList[0])
			{
				Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck((int)Braletro.Public.MemberGroup.Power.Public_Member));
			}
			else
			{
				// The form is filled only on first load, so values typed before a postback are not
				// overwritten.
				if (!IsPostBack)
				{
					//加载数据
					int MemberID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("MemberID", string.Empty), 1, Int32.MaxValue, 0);
					Braletro.Public.BusinessRules.Member brMember = new Braletro.Public.BusinessRules.Member();
					MemberEntity = brMember.LoadData(MemberID);
					// A null result from LoadData is treated as "会员不存在", and the form is left
					// unbound.
					if (MemberEntity == null)
					{
						Handler.Error("修改会员设置", CurrentUrl, CurrentUrl, new Exception("会员不存在"));
					}
					else
					{
						ddlMemberGroupID.DataSource = new Braletro.Public.BusinessRules.MemberGroup().LoadDataSet(-1, -1, -1);
						ddlMemberGroupID.DataTextField = "Name";
						ddlMemberGroupID.DataValueField = "ID";
						ddlMemberGroupID.DataBind();
						//获取数据
						tbLoginName.Text = MemberEntity.LoginName;
						tbDisplayName.Text = MemberEntity.DisplayName;
						tbEmail.Text = MemberEntity.Email;
						// If the member's group is missing from the list, the drop-down keeps its
						// default selection.
						if (ddlMemberGroupID.Items.FindByValue(MemberEntity.MemberGroupID.ToString()) != null)
						{
							// The existing selection is cleared first, because a DropDownList
							// throws if two items are selected.
							ddlMemberGroupID.SelectedItem.Selected = false;
							ddlMemberGroupID.Items.FindByValue(MemberEntity.MemberGroupID.ToString()).Selected = true;
						}
					}
				}
			}
		}
		protected void btSave_Click(object sender, EventArgs e)
		{
			try
			{
				// MemberEntity is only assigned on first load and is null on this postback, so the
				// ID comes from the request again.
				int MemberID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("MemberID", string.Empty), 1, Int32.MaxValue, 0);
				// The group ID from the drop-down is converted with a range of 1 to Int32.MaxValue
				// and a default of -1.
				int MemberGroupID = Caltenix.DataType.Convert.ToInt32(ddlMemberGroupID.SelectedValue, 1, Int32.MaxValue, -1);
				Braletro.Public.BusinessRules.Member brMember = new Braletro.Public.BusinessRules.Member();
				brMember.UpdateSetting(MemberID, tbLoginName.Text, tbDisplayName.Text, tbEmail.Text, MemberGroupID);
				string[] ReturnNames = { "返回会员管理", "返回公共框架管理首页" };
				string[] ReturnUrls = { AppUrl + "/Admin/Member/MemberManage" + ExtensionName,
										AppUrl + "/Admin/Default" + ExtensionName};
				Handler.Succeed("修改会员设置成功！", ReturnNames, ReturnUrls);
			}
			catch (Exception ex)
			{
				// Any exception from the update is shown with the current URL as the return
				// target, so the form can be resubmitted.
				Handler.Error("修改会员设置", CurrentUrl, CurrentUrl, ex);
			}
		}
}
}
