/*
 * Lets a blogger create a new photo album for their blog. Page_Load requires power 23 for the
 * member's group and otherwise reports a PowerCheck error and returns. On the first request it
 * fills the channel drop-down, preselecting the blog's own channel, and fills the view-status
 * radio list from the album dictionary, selecting its default value. Each option is also wired to
 * a client-side ShowViewStatus call. On save, the selections are converted to numbers and passed
 * with the title, description and password to Album.Add under the current blog's ID. A success
 * page then links back to album management, the control panel and the blog home.
 */
using System;
using System.Collections.Generic;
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

using Braletro.Album.Entity;
using Braletro.Album.Common;
using Braletro.Album.BusinessRules;


namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
	public class AlbumAdd : Braletro.Blog.Web.PageBase.BloggerAdmin
	{
		protected System.Web.UI.HtmlControls.HtmlForm MainForm;
		protected System.Web.UI.WebControls.TextBox tbTitle;
		protected System.Web.UI.WebControls.DropDownList ddlChannel;
		protected System.Web.UI.WebControls.TextBox tbDescription;
		protected System.Web.UI.WebControls.RadioButtonList rblViewStatus;
		protected System.Web.UI.WebControls.TextBox tbPassword;
		protected System.Web.UI.WebControls.Button btSave;
		
		#region Page_Load

		protected void Page_Load(object sender, EventArgs e)
		{
			MyTitle = "创建相册";

			Braletro.Public.BusinessRules.MemberGroup MyMemberGroup = new MemberGroup();

			int MemberGroupID = Member.MemberGroupID;		//获取当前会员所属组
			
			bool[] PowerCheck = MyMemberGroup.PowerCheck(MemberGroupID, 23);
			if (!PowerCheck[0])
			{
				Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(23));
				return ;
			}

			if (!IsPostBack)
			{
				
				Braletro.Public.BusinessRules.Channel MyChannel = new Braletro.Public.BusinessRules.Channel();

				ddlChannel.DataSource = MyChannel.LoadDataSet((short)1, (short)(-1), -1, -1);
				ddlChannel.DataTextField = "DisplayName";
				ddlChannel.DataValueField = "ID";
				ddlChannel.DataBind();

				// The blog's channel is selected only when it appears among the loaded channels;
				// otherwise the list keeps its default selection.
				if (ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()) != null)
					ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()).Selected = true;

				this.rblViewStatus.DataSource = Braletro.Album.Common.Dictionary.AlbumViewStatus.Get();
				this.rblViewStatus.DataValueField = "Key";
				this.rblViewStatus.DataTextField = "Value";
				this.rblViewStatus.DataBind();
				if (this.rblViewStatus.Items.FindByValue(Braletro.Album.Common.Dictionary.AlbumViewStatus.DefaultValue.ToString()) != null)
					this.rblViewStatus.Items.FindByValue(Braletro.Album.Common.Dictionary.AlbumViewStatus.DefaultValue.ToString()).Selected = true;

				// Every radio option gets the same onclick handler, so the page script runs
				// whichever status is clicked.
				for (int i = 0; i < this.rblViewStatus.Items.Count; ++i)
					this.rblViewStatus.Items[i].Attributes.Add("onclick", "ShowViewStatus()");

			}

		}

		#endregion Page_Load

		protected void btSave_Click(object sender, EventArgs e)
		{
			try
			{
				
				Braletro.Album.BusinessRules.Album MyAlbum = new Braletro.Album.BusinessRules.Album();
                // The selected channel ID is parsed with bounds from 0 to int.MaxValue and 0 as
                // the fallback.
                int ChannelID = Caltenix.DataType.Convert.ToInt32(this.ddlChannel.SelectedValue, 0, int.MaxValue, 0);
                // The selected status is converted using the dictionary's MixValue, MaxValue and
                // DefaultValue.
                short ViewStatus = Caltenix.DataType.Convert.ToInt16(this.rblViewStatus.SelectedValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.MixValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.MaxValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.DefaultValue);


                // The blog ID comes from the base page's MyBlogData, and the fourth text argument
                // is passed as an empty string.
                int AlbumID = MyAlbum.Add(base.MyBlogData.ID, ChannelID, this.tbTitle.Text, this.tbDescription.Text, string.Empty,
                    this.tbPassword.Text, ViewStatus);
				
				string[] Operatext ={ "返回相册管理", "返回控制面板", "返回博客首页" };
				// The three links pair by position with the three labels in Operatext.
				string[] Operaling ={ base.MyBloggerUrl + "/Admin/Album/AlbumManage" + base.ExtensionName, base.MyBloggerUrl + "/Admin/Default" + base.ExtensionName, base.MyBloggerUrl + "/Default" + base.ExtensionName };

				
				Handler.Succeed(this.MyTitle + "成功！", Operatext, Operaling);

			}
			catch (Exception ex)
			{
				// CurrentUrl is passed in both URL positions, unlike the admin pages, which pass
				// RedirectUrl second.
				Handler.Error(this.MyTitle, this.CurrentUrl, this.CurrentUrl, ex);
				return ;
			}
		}
	}
}
