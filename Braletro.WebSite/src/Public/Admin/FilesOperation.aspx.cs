/*
 * Confirmation page for deleting uploaded files in bulk. On first load it accepts only
 * Action=delete, turns the comma-separated FilesID parameter into IDs and binds the matching Files
 * rows to a repeater, looking up each row's member as the item is created. On the button click it
 * collects the IDs of the checked rows, checks permission 96 and deletes those files. It then
 * shows the success page with links back to file management and the admin home.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Braletro.Public.Entity;
using Caltenix.Web;
using Convert = Caltenix.DataType.Convert;
using Braletro.Common.Web;

namespace Braletro.WebSite.Public.Admin
{
	public class FilesOperation : Braletro.Public.Web.PageBase.PublicAdmin
	{
		/// <summary>
		/// This is filled only on first load; on postback it keeps its default null.
		/// </summary>
		public string ActionText;

		protected Braletro.Public.BusinessRules.Member brMember = new Braletro.Public.BusinessRules.Member();
		protected Braletro.Public.Entity.pbMember MyMember;
		protected System.Data.DataRow drMyData;

		protected Repeater rpFilesList;
		protected Button btEnter;

		/// <summary>
		/// 页面加载
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
        {
            // 获取操作参数: Action=delete
			if (!IsPostBack)
			{
				// 获取操作动作
				switch (Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower())
				{
					case("delete"):						// 删除操作
						MyTitle = "删除文件";
						ActionText = "删除";
						btEnter.Attributes.Add("onclick", "return confirm('您是否确定要删除这些文件吗？');");
						break;
					default:							// 未知操作
						Handler.Error("会员管理", CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl,  new Exception("未知的操作请求！"));
						return;
				}

                int[] itemIds = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("FilesID", string.Empty).Split(','), 1, int.MaxValue, 0);
				// 如果ID参数不存在则给出错误提示
				if (itemIds.Length < 1)
				{
					Handler.Error(MyTitle, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("FilesID错误！"));
					return;
				}

				//////////////////////////////////////////////////////////
				// 读取 Files 表数据, 并且绑定到列表控件
				Braletro.Public.BusinessRules.Files brFiles = new Braletro.Public.BusinessRules.Files();
				// DataBind runs only on first load, so on postback btEnter_Click reads
				// rpFilesList.Items as rebuilt by the page rather than rebound from the database.
				rpFilesList.DataSource = brFiles.LoadDataSet(itemIds);
				rpFilesList.DataBind();
			}
		}

        /// <summary>
        /// 对Repeater控件的事件的支持
        /// </summary>
        protected void rpMemberList_ItemCreated(Object sender, RepeaterItemEventArgs e)
        {
            // DataItem is set only during data binding. When items are recreated on postback it is
            // null, so the row and member lookup is skipped.
            if (e.Item.DataItem != null)
            {
                // 为数据源计算字段做准备
                drMyData = ((System.Data.DataRowView)(e.Item.DataItem)).Row;
                // If no member is found, an empty pbMember is used instead, so anything reading
                // MyMember for this row still gets an object.
                MyMember = brMember.LoadData((int)drMyData["MemberID"]);
                if (MyMember == null)
                    MyMember = new pbMember();
            }
        }

		/// <summary>
		/// 执行 按钮 点击时触发事件
		/// </summary>
		protected void btEnter_Click(object sender, EventArgs e)
		{
			try
			{
				// 取得参数: Action=delete
				string Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();

                // 获取所有要删除(或者执行其他动作)记录的FilesID,组合生成ID列表
				string strIDs = string.Empty;
				// A row adds its ID only if its cbxSelect box is checked and it has an lbID label.
				// The IDs build a string such as "3,8,", and the trailing comma is trimmed before
				// splitting.
				foreach (RepeaterItem Item in rpFilesList.Items)
				{
					if ((Item.FindControl("cbxSelect") != null && ((CheckBox)Item.FindControl("cbxSelect")).Checked)
						&& Item.FindControl("lbID") != null)
						strIDs += ((Label)Item.FindControl("lbID")).Text + ",";
				}
                // Unlike the parsing in Page_Load, this conversion passes -1 as its fallback
                // value.
                int[] itemIds = Convert.ToInt32(strIDs.TrimEnd(',').Split(','), 1, int.MaxValue, -1);

				// 操作区域
				Braletro.Public.BusinessRules.Files FilesList = new Braletro.Public.BusinessRules.Files();
				switch (Action)
				{
                    case ("delete"):  // 删除操作
						MyTitle = "删除文件";
						// 权限验证: 有权限继续,无权限提示出错
						if (!new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(AdminMember.MemberGroupID, 96)[0])
						{
							Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Common.Exception.PowerCheck(96));
							return;
						}
						// 执行操作
						FilesList.Delete(itemIds);
						break;
					default: // 未知操作
						Handler.Error("Trackback" + ActionText, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl,  new Exception("未知的操作请求！"));
						return;
				}

                // 前台提示操作已经成功
                string[] returnText = { "返回文件管理", "返回公共框架管理首页" };
                string[] returnUrl = { AppUrl + "/Admin/Files/FilesManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName };
                Handler.Succeed(MyTitle + "成功!", returnText, returnUrl);
			}
			catch (Exception exc)
			{
				Handler.Error(MyTitle, CurrentUrl, CurrentUrl, exc);
			}
		}
	}
}
