/*
 * Lets an administrator edit the site announcement stored under the "SitePlacard" configuration
 * key through the HtmlEditor user control. It follows the same pattern: it checks power 61 on
 * load, fills the editor only when the page is not a postback, and saves through Config.Update,
 * then shows a success page or an error.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Entity;
using Braletro.Common.Web;

using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Common.Exception;

namespace Braletro.WebSite.Blog.Admin
{
	public class SitePlacardEdit : Braletro.Blog.Web.PageBase.BlogAdmin
	{
		protected Braletro.WebSite.UserControl.HtmlEditor MyHtmlEditor;
		protected System.Web.UI.WebControls.Button btSave;

		#region Page_Load
		protected void Page_Load(object sender, EventArgs e)
		{
			this.MyTitle = "修改系统公告";

			Braletro.Public.BusinessRules.MemberGroup MyMemberGroup = new MemberGroup();

			int MemberGroupID = AdminMember.MemberGroupID;		//获取当前会员所属组

			bool[] PowerCheck = MyMemberGroup.PowerCheck(MemberGroupID, 61);
			if (!PowerCheck[0])
			{
				Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(61));
				return ;
			}

			// Loading only outside postback keeps the edited text from being overwritten before
			// the save handler runs.
			if (!IsPostBack)
			{
				this.MyHtmlEditor.Text = this.Config["SitePlacard"];
			}

		}
		#endregion Page_Load

		protected void btSave_Click(object sender, EventArgs e)
		{
			try
			{
				Braletro.Common.Config.Update("SitePlacard", this.MyHtmlEditor.Text);
				
				string[] Operatext ={"返回系统公告设置", "返回后台管理首页" };
				// These links match the labels by position, so the two arrays must keep the same
				// order and length.
				string[] Operaling ={base.AppUrl + "/Admin/SitePlacardEdit" + base.ExtensionName, base.AppUrl + "/Admin/Default" + base.ExtensionName };

				
				Handler.Succeed("修改系统公告成功！", Operatext, Operaling);

			}
			catch (Exception ex)
			{
				Handler.Error("修改系统公告", this.CurrentUrl, this.RedirectUrl, ex);
				return ;
			}
		}



	}
}
