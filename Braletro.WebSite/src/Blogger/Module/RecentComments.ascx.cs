/*
 * Binds a repeater to the comment data set loaded for the current blog. As each item is created,
 * it exposes the comment title in full and in a shortened form for the item template. The module
 * title falls back to a default when none was set.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Braletro.WebSite.Blogger.Module
{
	/// <summary>
	///		用于显示最新评论的用户控件
	/// </summary>
	public class RecentComments : Braletro.Blog.Web.ControlBase.BloggerModule
	{
		protected string CommentTitle;
		protected string CommentFullTitle;
		protected Repeater rpComment;

		public string SeparatorTemplate
		{
			get{return _SeparatorTemplate;}
			set{_SeparatorTemplate=value;}
		}
		private string _SeparatorTemplate="<br />";


	
		#region 事件
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(this.Title==string.Empty)
			{
				this.Title="最新评论";
			}
			Braletro.Public.BusinessRules.Comment br=new Braletro.Public.BusinessRules.Comment();
			this.rpComment.DataSource=br.LoadDataSet("Braletro.Article",this.MyPage.MyBlogData.ID,0,10);
			this.rpComment.DataBind();
		}

		protected void rpComment_ItemCreated(object sender, RepeaterItemEventArgs e)
		{
			// DataItem is null for header, footer and separator items and for items rebuilt on
			// postback, so only freshly bound rows set the titles.
			if(e.Item.DataItem!=null)
			{
				this.CommentFullTitle=((DataRowView)e.Item.DataItem).Row["Title"].ToString();
				// Titles longer than 12 characters are cut to their first 12 plus "...", so a
				// 20-character title becomes 15 characters. Both fields hold only the latest
				// item's values.
				if(this.CommentFullTitle.Length>12)
				{
					this.CommentTitle=this.CommentFullTitle.Substring(0,12)+"...";
				}
				else
				{
					this.CommentTitle=this.CommentFullTitle;
				}
			}
		}
		#endregion
	}
}
