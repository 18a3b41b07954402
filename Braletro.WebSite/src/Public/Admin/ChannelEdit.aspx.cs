/*
 * Lets an administrator edit a blog channel's settings. Page_Load first checks that the admin's
 * member group holds the channel-management power and shows an error page if it does not. On first
 * load it reads ChannelID from the request, loads the channel and fills the form, or shows an
 * error when no channel is found. btSave_Click reads ChannelID again, parses the order and passes
 * every field to Update. It then shows either a success page with two return links or an error
 * page carrying the exception.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Braletro.WebSite.Public.Admin
{
	/// <summary>
	///		修改博客频道 的摘要说明。
	/// </summary>
	public class ChannelEdit : Braletro.Public.Web.PageBase.PublicAdmin
	{
		protected TextBox tbName;
		protected TextBox tbDisplayName;
		protected TextBox tbDescription;
		protected CheckBox cbxVisible;
		protected CheckBox cbxIsAggregated;
		protected TextBox tbOrder;
		protected Button btSave;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			this.MyTitle="修改博客频道";
			#region 权限检查
			Braletro.Public.BusinessRules.MemberGroup br = new Braletro.Public.BusinessRules.MemberGroup();
			// PowerCheck takes an array of powers and is indexed per entry, so [0] is the result
			// for the single power asked for here.
			if (!br.PowerCheck(this.AdminMember.MemberGroupID,new int[]{(int)Braletro.Public.Entity.EnumMemberPowerList.博客频道管理})[0])
			{
				Braletro.Common.Web.Handler.Error(this.MyTitle,this.CurrentUrl,this.RedirectUrl,new Braletro.Common.Exception.PowerCheck((int)Braletro.Public.Entity.EnumMemberPowerList.博客频道管理));
				return;
			}
			#endregion

			if(!this.IsPostBack)
			{
				// Uses the same bounds 1 and int.MaxValue and the same fallback 0 as btSave_Click,
				// so both handlers resolve the same channel id from the request.
				int ChannelID=Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID",string.Empty),1,int.MaxValue,0);
                Braletro.Public.BusinessRules.Channel br1 = new Braletro.Public.BusinessRules.Channel();
                Braletro.Public.Entity.pbChannel channel = br1.LoadData(ChannelID);
                // A null channel shows the error page and skips filling the form.
                if (channel == null)
                {
                    Braletro.Common.Web.Handler.Error("修改博客频道设置", this.CurrentUrl, this.CurrentUrl, new Exception("频道不存在"));
                    return;
                }
                this.tbName.Text = channel.Name;
                this.tbDisplayName.Text = channel.DisplayName; 
                this.tbDescription.Text=channel.Description;
                this.cbxVisible.Checked = channel.Visible;
                this.cbxIsAggregated.Checked = channel.IsAggregated;
                this.tbOrder.Text = channel.Order.ToString(); 
			}
		}

		protected void btSave_Click(object sender, System.EventArgs e)
		{
			try
			{
                int ChannelID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID", string.Empty), 1, int.MaxValue, 0);
                // Order is parsed with a fallback of -1 rather than the 0 used for the id, and
                // that value goes to Update as is.
                int Order= Caltenix.DataType.Convert.ToInt32(tbOrder.Text,1,int.MaxValue,-1);
                Braletro.Public.BusinessRules.Channel br = new Braletro.Public.BusinessRules.Channel();
                br.Update(ChannelID, this.tbName.Text, this.tbDisplayName.Text,this.tbDescription.Text, this.cbxVisible.Checked, this.cbxIsAggregated.Checked, Order);

				// Action labels and ActionUrl entries pair up by index, and the URLs are built
				// from AppUrl plus the site's extension name.
				string[] Action={"返回博客频道管理","返回博客管理首页"};
				string[] ActionUrl={this.AppUrl+"/Admin/Channel/ChannelManage"+this.ExtensionName,this.AppUrl+"/Admin/Default"+this.ExtensionName};
				Braletro.Common.Web.Handler.Succeed("修改博客频道设置成功！",Action,ActionUrl);
			}
			catch(Exception ex)
			{
				// Any exception from parsing or Update is shown through the error handler instead
				// of propagating.
				Braletro.Common.Web.Handler.Error("修改博客频道设置",this.CurrentUrl,this.RedirectUrl,ex);
			}
		}
	}
}
