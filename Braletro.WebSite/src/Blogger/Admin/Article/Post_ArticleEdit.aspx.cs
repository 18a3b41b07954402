/*
 * Lets a blogger edit one of their own article posts. Page_Load first checks that the member's
 * group holds power bit 18. On the first request only, it reads PostID, loads the post, rejects it
 * unless its BlogID matches the current blog, and fills every list, checkbox and text box from it.
 * On postback those controls keep their items and values through view state. btSave_Click then
 * turns them back into typed values, repeats the ownership check and passes everything to
 * Article.Update, and any failure while saving is routed to Handler.Error.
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

using Braletro.Article.BusinessRules;
using Braletro.Article.Common;
using Braletro.Article.Entity;

namespace Braletro.WebSite.Blogger.Admin.Article
{
	public class Post_ArticleEdit : Braletro.Blog.Web.PageBase.BloggerAdmin
	{
		protected System.Web.UI.HtmlControls.HtmlForm MainForm;
		protected System.Web.UI.WebControls.TextBox tbTitle;
		protected System.Web.UI.WebControls.CheckBox cbxIsOriginal;
		protected System.Web.UI.WebControls.CheckBox cbxLockTop;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.DropDownList ddlChannel;
		protected Braletro.WebSite.UserControl.HtmlEditor MyEditor;
		protected System.Web.UI.WebControls.Button btSave;
		protected Braletro.WebSite.Blogger.Admin.UserControl.Upload Upload1;
		protected System.Web.UI.WebControls.TextBox tbExcerpt;
		protected System.Web.UI.WebControls.TextBox tbTag;
		protected System.Web.UI.WebControls.TextBox tbSourceName;
		protected System.Web.UI.WebControls.TextBox tbSourceUrl;
		protected System.Web.UI.WebControls.TextBox tbPingTarget;
		protected System.Web.UI.WebControls.CheckBox cbxAutoPing;
		protected System.Web.UI.WebControls.CheckBox cbxCommentStatus;
		protected System.Web.UI.WebControls.CheckBox cbxPingStatus;
		protected System.Web.UI.WebControls.TextBox tbPassword;
		protected System.Web.UI.WebControls.TextBox tbName;
		protected System.Web.UI.WebControls.RadioButtonList rblPostState;
		protected System.Web.UI.WebControls.DropDownList ddlPostYear;
		protected System.Web.UI.WebControls.DropDownList ddlPostMonth;
		protected System.Web.UI.WebControls.DropDownList ddlPostDay;
		protected System.Web.UI.WebControls.DropDownList ddlPostHours;
		protected System.Web.UI.WebControls.DropDownList ddlPostMinutes;
		protected System.Web.UI.WebControls.DropDownList ddlPostSeconds;

		#region Page_Load
		protected void Page_Load(object sender, EventArgs e)
		{
			this.MyTitle = "编辑文章日志";

			Braletro.Public.BusinessRules.MemberGroup MyMemberGroup = new MemberGroup();

			int MemberGroupID = Member.MemberGroupID;		//获取当前会员所属组
			
			// PowerCheck returns one flag per requested bit, and only the first is read. This runs
			// on postbacks too, before the button's click handler, because Load precedes control
			// events.
			bool[] PowerCheck = MyMemberGroup.PowerCheck(MemberGroupID, 18);
			if (!PowerCheck[0])
			{
				Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(18));
				return ;
			}

			if (!IsPostBack)
			{
                // 0 is the conversion's last argument and the value the next check treats as an
                // invalid ID.
                int PostID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID",string.Empty), 1, int.MaxValue, 0);	//获取文章ID

				if (PostID == 0)
				{
					Handler.Error("编辑文章", this.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : this.RedirectUrl, new Exception("编辑的文章ID有误"));
					return ;
				}

				Braletro.Article.BusinessRules.Article MyArticle = new Braletro.Article.BusinessRules.Article();

				bgArticle MyPostData = MyArticle.LoadData(PostID);
				// A post that exists but belongs to another blog is refused the same way as a
				// missing one, so changing PostID in the request cannot open another blog's post.
				if (MyPostData == null || MyPostData.BlogID != MyBlogData.ID)
                {
					Handler.Error("编辑文章", this.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : this.RedirectUrl, new Exception("编辑的文章数据不存在"));
					return ;
                }

                // The radio list is bound from the dictionary's key/value pairs; a stored
                // PostState with no matching key leaves no option selected.
                this.rblPostState.DataSource = Braletro.Article.Common.Dictionary.PostState.Get();
                this.rblPostState.DataValueField = "Key";
                this.rblPostState.DataTextField = "Value";
				this.rblPostState.DataBind();
				if (this.rblPostState.Items.FindByValue(MyPostData.PostState.ToString()) != null)
					this.rblPostState.Items.FindByValue(MyPostData.PostState.ToString()).Selected = true;
				
				Braletro.Public.BusinessRules.Channel MyChannel = new Braletro.Public.BusinessRules.Channel();
				this.ddlChannel.DataSource = MyChannel.LoadDataSet((short)1, (short)(-1), -1, -1);
				this.ddlChannel.DataTextField = "DisplayName";
				this.ddlChannel.DataValueField = "ID";
				this.ddlChannel.DataBind();

				// If the post's ChannelID is not in the loaded set, nothing is marked, and the
				// list shows and later submits its first entry.
				if (this.ddlChannel.Items.FindByValue(MyPostData.ChannelID.ToString()) != null)
					this.ddlChannel.Items.FindByValue(MyPostData.ChannelID.ToString()).Selected = true;

                                Braletro.Public.BusinessRules.Category MyCategory = new Braletro.Public.BusinessRules.Category();

                                this.ddlCategory.DataSource = MyCategory.LoadDataSet("Braletro.Article", MyBlogData.ID, -1, 0, -1);
				this.ddlCategory.DataTextField = "DisplayName";
				this.ddlCategory.DataValueField = "ID";
				this.ddlCategory.DataBind();
                                // The inserted entry with value 0 stands for no category, so a
                                // post with CategoryID 0 selects it.
                                this.ddlCategory.Items.Insert(0, new System.Web.UI.WebControls.ListItem("未分类", "0"));

				if (this.ddlCategory.Items.FindByValue(MyPostData.CategoryID.ToString()) != null)
				{
					// A DropDownList reports its first item as selected when none is marked, and
					// it refuses to render more than one selected item, so that item is cleared
					// before the matching one is marked.
					this.ddlCategory.SelectedItem.Selected = false;
					this.ddlCategory.Items.FindByValue(MyPostData.CategoryID.ToString()).Selected = true;
				}

				// LockTop is read as a flag: any value of 1 or more checks the box, while saving
				// writes back only 1 or 0.
				if (MyPostData.LockTop >= 1)
					this.cbxLockTop.Checked = true;
				else
					this.cbxLockTop.Checked = false;

				// Only a stored 1 checks the comment and ping boxes, and btSave_Click writes 1 for
				// checked and 2 for unchecked. Any other stored value is therefore rewritten as 2
				// if the post is saved unchanged.
				if (MyPostData.CommentStatus == 1)
					this.cbxCommentStatus.Checked = true;
				else
					this.cbxCommentStatus.Checked = false;

				if (MyPostData.PingStatus == 1)
					this.cbxPingStatus.Checked = true;
				else
					this.cbxPingStatus.Checked = false;


				this.tbName.Text = MyPostData.Name;
				this.tbTitle.Text = MyPostData.Title;
				this.tbTag.Text = MyPostData.Tag;
				this.tbPassword.Text = MyPostData.Password;
				this.tbSourceName.Text = MyPostData.SourceName;
				this.tbSourceUrl.Text = MyPostData.SourceUrl;

				this.MyEditor.Text = MyPostData.Body;
				this.tbExcerpt.Text = MyPostData.Excerpt;
				this.cbxIsOriginal.Checked = MyPostData.IsOriginal;


				DateTime PostTime = DateTime.Now;

				// The year list holds the current year and the 30 before it, newest first. A post
				// dated outside that span gets no selected year, and it would be saved with the
				// first year in the list.
				for (int i = 0; i <= 30; ++i)
				{
					this.ddlPostYear.Items.Add(PostTime.Year.ToString());
					PostTime = PostTime.AddYears(-1);
				}
				if (this.ddlPostYear.Items.FindByValue(MyPostData.PostTime.Year.ToString()) != null)
					this.ddlPostYear.Items.FindByValue(MyPostData.PostTime.Year.ToString()).Selected = true;

				PostTime = DateTime.Now;
				for (int i = 1; i <= 12; ++i)
				{
					this.ddlPostMonth.Items.Add(i.ToString());
				}
				if (this.ddlPostMonth.Items.FindByValue(MyPostData.PostTime.Month.ToString()) != null)
					this.ddlPostMonth.Items.FindByValue(MyPostData.PostTime.Month.ToString()).Selected = true;

				for (int i = 1; i <= 31; ++i)
				{
					this.ddlPostDay.Items.Add(i.ToString());
				}
				if (this.ddlPostDay.Items.FindByValue(MyPostData.PostTime.Day.ToString()) != null)
					this.ddlPostDay.Items.FindByValue(MyPostData.PostTime.Day.ToString()).Selected = true;



				// Hours, minutes and seconds are added without leading zeros, so ToString of the
				// stored parts matches an item directly.
				for (int i = 0; i <= 23; ++i)
				{
					this.ddlPostHours.Items.Add(i.ToString());
				}
				if (this.ddlPostHours.Items.FindByValue(MyPostData.PostTime.TimeOfDay.Hours.ToString()) != null)
					this.ddlPostHours.Items.FindByValue(MyPostData.PostTime.TimeOfDay.Hours.ToString()).Selected = true;

				for (int i = 0; i <= 59; ++i)
				{
					this.ddlPostMinutes.Items.Add(i.ToString());
				}
				if (this.ddlPostMinutes.Items.FindByValue(MyPostData.PostTime.TimeOfDay.Minutes.ToString()) != null)
					this.ddlPostMinutes.Items.FindByValue(MyPostData.PostTime.TimeOfDay.Minutes.ToString()).Selected = true;

				for (int i = 0; i <= 59; ++i)
				{
					this.ddlPostSeconds.Items.Add(i.ToString());
				}
				if (this.ddlPostSeconds.Items.FindByValue(MyPostData.PostTime.TimeOfDay.Seconds.ToString()) != null)
					this.ddlPostSeconds.Items.FindByValue(MyPostData.PostTime.TimeOfDay.Seconds.ToString()).Selected = true;

			}

		}

		#endregion Page_Load

		protected void btSave_Click(object sender, EventArgs e)
		{
			try
			{
                // PostID is read again from the request, and ownership is checked again below,
                // because a postback may carry any PostID.
                int PostID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID",string.Empty), 1, int.MaxValue, 0);	//获取文章ID				

                int CategoryID = Caltenix.DataType.Convert.ToInt32(this.ddlCategory.SelectedValue, 0, int.MaxValue, 0);
                int ChannelID = Caltenix.DataType.Convert.ToInt32(this.ddlChannel.SelectedValue, 0, int.MaxValue, 0);
				
				short LockTop = 0;
                if (this.cbxLockTop.Checked)
					LockTop = 1;

                short CommentStatus = 1;
                if (!this.cbxCommentStatus.Checked)
                    CommentStatus = 2;

                short PingStatus = 1;
                if (!this.cbxPingStatus.Checked)
                    PingStatus = 2;

				int PostYear = int.Parse(this.ddlPostYear.SelectedValue), PostMonth = int.Parse(this.ddlPostMonth.SelectedValue);
				// The day is capped at DaysInMonth, since the day list always offers 1 to 31. For
				// example, month 2 with day 31 becomes day 28 in a non-leap year and day 29 in a
				// leap year. An unparseable value here throws and lands in the catch.
				DateTime PostTime = DateTime.Parse(PostYear + "-" + PostMonth + "-" + Math.Min(int.Parse(this.ddlPostDay.SelectedValue), DateTime.DaysInMonth(PostYear, PostMonth)) + " " + this.ddlPostHours.SelectedValue + ":" + this.ddlPostMinutes.SelectedValue + ":" + this.ddlPostSeconds.SelectedValue);

                string strPostType = "Article";

                short PostState = Caltenix.DataType.Convert.ToInt16(this.rblPostState.SelectedValue, Braletro.Article.Common.Dictionary.PostState.MixValue, Braletro.Article.Common.Dictionary.PostState.MaxValue, Braletro.Article.Common.Dictionary.PostState.DefaultValue);

                string Body = this.GetBody();

                bool Excerpted = false;
                // A post counts as excerpted when an excerpt was typed or the body is longer than
                // 1000 characters. For example, an empty excerpt with a 1200-character body still
                // sets Excerpted.
                if (this.tbExcerpt.Text != string.Empty || Body.Length > 1000)
                    Excerpted = true;

				Braletro.Article.BusinessRules.Article MyArticle = new Braletro.Article.BusinessRules.Article();
				bgArticle MyPostData = MyArticle.LoadData(PostID);
				if (MyPostData == null || MyPostData.BlogID != MyBlogData.ID)
					throw new Exception("编辑的文章数据不存在");
				MyArticle.Update(PostID, CategoryID, ChannelID, base.Member, LockTop, PostState, CommentStatus, PingStatus, Convert.ToBoolean(this.cbxAutoPing.Checked), this.tbName.Text, 
                    this.tbTitle.Text, this.tbTag.Text,strPostType,
					this.tbPassword.Text, this.tbPingTarget.Text, this.tbSourceName.Text, this.tbSourceUrl.Text, 
                    Body, this.tbExcerpt.Text, Excerpted, Convert.ToBoolean(this.cbxIsOriginal.Checked), 
                    PostTime, MyBlogData.Title,MyBloggerUrl);
				
				
				// Operatext and Operaling are parallel arrays: each caption pairs with the URL at
				// the same index.
				string[] Operatext ={"返回日志管理", "返回控制面板", "返回博客首页" };
				string[] Operaling ={base.MyBloggerUrl + "/Admin/Article/PostManage" + base.ExtensionName, base.MyBloggerUrl + "/Admin/Default" + base.ExtensionName, base.MyBloggerUrl + "/Default" + base.ExtensionName };

				
				Handler.Succeed("编辑文章成功！", Operatext, Operaling);

			}
			catch (Exception ex)
			{
				// Both URL arguments are the current page, so every failure during saving,
				// including the ownership exception, points back to this editor.
				Handler.Error("编辑文章", this.CurrentUrl, this.CurrentUrl, ex);
				return ;
			}
		}

		/// <summary>
		/// btSave_Click uses this result both for the 1000-character test and for Update.
		/// </summary>
		protected string GetBody()
		{
			return this.MyEditor.Text;
		}

	}
}
