/*
 * Admin page for editing a blog channel's name, display name, description, visibility, aggregation
 * flag and order. Page_Load first checks that the admin member's group has the advanced blog
 * settings power. On the first request it then fills the form from the channel given by the
 * ChannelID query value. btSave_Click reads the same query value again and saves the form through
 * the channel business rules.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Caltenix.Web;
using Caltenix.Data.SqlClient;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Web.ControlBase;
using BusinessRules = Braletro.Public.BusinessRules;
using Entity = Braletro.Public.Entity;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Public.Admin
{
	public class ChannelEdit : Braletro.Public.Web.PageBase.PublicAdmin
	{
		protected System.Web.UI.WebControls.TextBox tbName, tbDisplayName, tbDescription;
		protected System.Web.UI.WebControls.CheckBox cbxVisible, cbxIsAggregated;
		protected System.Web.UI.WebControls.TextBox tbOrder;
		protected System.Web.UI.WebControls.Button btSave;

		
        public ChannelEdit()  {}

		protected void Page_Load(object sender, System.EventArgs e)
		{
		    this.MyTitle = "修改博客频道";

			// 检查权限
			BusinessRules.MemberGroup grBr = new BusinessRules.MemberGroup();
			// Only the first element of the returned array is checked. When it is false, an error
			// is shown and the rest of Page_Load is skipped.
			bool[] PowerLimits = grBr.PowerCheck(this.AdminMember.MemberGroupID, (int)Braletro.Common.Enum.MemberPower.博客高级设置);
			if (!PowerLimits[0])
			{
				Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(Braletro.Common.Enum.MemberPower.博客高级设置));
				return;
			}

            if (!IsPostBack)
            {
                // A missing or unreadable ChannelID is handled by the conversion's fallback
                // argument. A channel that is not found stops the page with an error before any
                // field is filled.
                int ChannelID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID", string.Empty), 1, int.MaxValue, 0);
                
                BusinessRules.Channel objBr = new BusinessRules.Channel();
                Entity.pbChannel entity = objBr.LoadData(ChannelID);
                if (entity == null)
                {
                    Handler.Error("修改博客频道设置", CurrentUrl, CurrentUrl, new Exception("频道不存在"));
                    return;
                }

                tbName.Text = entity.Name;
                tbDisplayName.Text = entity.DisplayName;
                tbDescription.Text = entity.Description;
                cbxVisible.Checked = entity.Visible;
                cbxIsAggregated.Checked = entity.IsAggregated;
                tbOrder.Text = entity.Order.ToString();
            }
		}

		protected void btSave_Click(object sender, EventArgs e)
		{
			try
			{
				// The ID comes from the query string again rather than from view state, so the
				// posted URL must still carry it.
				int ChannelID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID", string.Empty), 1, int.MaxValue, 0);
				// Order uses -1 as its fallback argument, where the ID uses 0.
				int order = Convert.ToInt32(tbOrder.Text, 1, int.MaxValue, -1);

				BusinessRules.Channel objBr = new BusinessRules.Channel();
                objBr.Update(ChannelID, tbName.Text, tbDisplayName.Text, tbDescription.Text, cbxVisible.Checked, cbxIsAggregated.Checked, order);

				string[] Titles = new string[2];
				string[] Address = new string[2];
				Titles[0] = "返回博客频道管理";
				Address[0] = this.AppUrl + "/Admin/Channel/ChannelManage" + this.ExtensionName;
				Titles[1] = "返回博客管理首页";
				Address[1] = this.AppUrl + "/Admin/Default" + this.ExtensionName;
				Handler.Succeed("修改博客频道设置成功！", Titles, Address);
			}
			catch (Exception Err)
			{
				Handler.Error("修改博客频道设置", CurrentUrl, RedirectUrl, Err);
			}
		}
		
	}

}
