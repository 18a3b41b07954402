/*
 * Builds a blogger's home page: the newest posts of one blog, filtered by category, post type,
 * tag, keyword and an archive year, month or day taken from request parameters. On the first
 * request Page_Load calls MyDataBind and then LayoutLoad. MyDataBind turns the parameters into a
 * query, a readable filter summary in ParamsHtml and a feed query string in FeedParams, then binds
 * one screen of rows. LayoutLoad places the blog's sidebar web parts. During binding,
 * rpArticleList_ItemCreated fills shared protected fields for each post that the item template
 * reads, and rpComment_ItemCreated does the same for comment titles.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Public.Entity;
using Braletro.Blog;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Article.BusinessRules;
using Braletro.Public.BusinessRules;

using Caltenix.DataType;
using Caltenix.Web;

namespace Braletro.WebSite.Blogger
{
	public class Default : Braletro.Blog.Web.PageBase.Blogger
	{
		private Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();

		protected HtmlForm MainForm;
		protected Repeater rpArticleList;
		protected PlaceHolder phSidebar;

		protected bool ShowExcerpt;
		protected DateTime PostTime;
		protected DataRow drArticleData;

		protected pbCategory tmpCategory;

		protected string CategoryHtml;
		protected string TagHtml;
		protected string ParamsHtml;
		protected string FeedParams;
		protected string PostFile;
		protected string PostType;
		protected string PostBody;

		protected string CommentTitle;  //在Repeater项使用，保存的是截取后的评论标题
		protected string CommentFullTitle;  //在Repeater项使用，保存的是完整评论标题


		protected void Page_Load(object sender, EventArgs e)
		{
			// Nothing is rebound on postback; the ItemCreated handlers skip items created without
			// a data item.
			if (!IsPostBack)
			{
				MyDataBind(true);
				LayoutLoad();
			}
		}

		protected void MyDataBind(bool ReloadRecordCount)
		{
			//取得查询文章的相关参数
			#region

			int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), -1, int.MaxValue, -1);
			string CategoryName = Caltenix.Web.Request.ReadParamsString("CategoryName", string.Empty);
			// -1 is the value CategoryID keeps when no category is given; an explicit ID wins over
			// a name, and a name is looked up within this blog.
			if (CategoryID > 0 || !string.IsNullOrEmpty(CategoryName))
			{
				Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();
				pbCategory Category;
				if (CategoryID > 0)
				{
					Category = brCategory.LoadData(CategoryID);
				}
				else
				{
					Category = brCategory.LoadData(MyBlogData.ID, CategoryName);
				}
				// If no category matches, CategoryID keeps its requested value and nothing is
				// added to the summary or feed parameters.
				if (Category != null)
				{
					CategoryID = Category.ID;
					ParamsHtml += " 分类：" + Category.DisplayName;
					FeedParams += "&CategoryID=" + CategoryID;
				}
				Category = null;
				brCategory = null;
			}
			// 0 selects uncategorized posts, so it gets its own label and feed parameter instead
			// of a lookup.
			if (CategoryID == 0)
			{
				ParamsHtml += " 分类：未分类";
				FeedParams += "&CategoryID=0";
			}

			string PostType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);
			if (!string.IsNullOrEmpty(PostType))
			{
				// Filter values are HTML-encoded for the on-page summary and URL-encoded for the
				// feed link.
				ParamsHtml += " 类型：" + HttpUtility.HtmlEncode(PostType);
				FeedParams += "&PostType=" + HttpUtility.UrlEncode(PostType);
			}

			string Tag = Caltenix.Web.Request.ReadParamsString("Tag", string.Empty);
			if (!string.IsNullOrEmpty(Tag))
			{
				ParamsHtml += " 标签：" + HttpUtility.HtmlEncode(Tag);
				FeedParams += "&Tag=" + HttpUtility.UrlEncode(Tag);
			}

			string Keyword = Caltenix.Web.Request.ReadParamsString("Keyword", string.Empty);
			if (!string.IsNullOrEmpty(Keyword))
			{
				ParamsHtml += " 关键字：" + HttpUtility.HtmlEncode(Keyword);
				FeedParams += "&Keyword=" + HttpUtility.UrlEncode(Keyword);
			}


			//计算归档的起始时间和结束时间
			DateTime StartTime = DateTime.MinValue;
			DateTime EndTime = DateTime.MaxValue;

			// Year is capped at the current year, month at 12 and day at 31; a day only counts
			// when a month is given, and a month only when a year is given.
			int year = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Year", string.Empty), 0, DateTime.Now.Year, 0);
			int month = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Month", string.Empty), 0, 12, 0);
			int day = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Day", string.Empty), 0, 31, 0);

			string sbStartDate = string.Empty;
			string sbEndDate = string.Empty;
			if (year > 0)
			{
				sbStartDate += year + "-";
				sbEndDate += year + "-";
				ParamsHtml += "归档：" + year + "年";
				FeedParams += "&Year=" + year;

				if (month > 0)
				{
					sbStartDate += month + "-";
					sbEndDate += month + "-";
					ParamsHtml += month + "月";
					FeedParams += "&Month=" + month;

					// A day past the month's end, such as 30 for February, falls back to 0 so the
					// whole month is used.
					if (day > DateTime.DaysInMonth(year, month))
					{
						day = 0;
					}
					if (day > 0)
					{
						sbStartDate += day;
						sbEndDate += day;
						ParamsHtml += day + "日";
						FeedParams += "&Day=" + day;
					}
					else
					{
						// Without a day, the range covers the whole month, from the 1st to
						// DaysInMonth.
						sbStartDate += "01";
						sbEndDate += DateTime.DaysInMonth(year, month);
					}
				}
				else
				{
					// With a year only, the range runs from January 1 to December 31.
					sbStartDate += "01-01";
					sbEndDate += "12-" + DateTime.DaysInMonth(year, 12);
				}

				// The bounds run from 00:00:00 of the first day to 23:59:59 of the last day, so
				// posts on the last day are included.
				StartTime = DateTime.Parse(sbStartDate + " 00:00:00");
				EndTime = DateTime.Parse(sbEndDate + " 23:59:59");
			}

			if (!string.IsNullOrEmpty(ParamsHtml))
			{
				ParamsHtml = ParamsHtml.TrimStart(' ');
			}
			if (!string.IsNullOrEmpty(FeedParams))
			{
				// Each parameter was appended as "&name=value"; the first "&" is replaced by "?",
				// so Tag a and Keyword b give "?Tag=a&Keyword=b".
				FeedParams = FeedParams.TrimStart('&');
				FeedParams = "?" + FeedParams;
			}
			#endregion

			//构造文章查询对象
			#region
			Braletro.Article.BusinessRules.Article brArticleList = new Braletro.Article.BusinessRules.Article();

			//作者本人可以浏览自己的全部文章，登录用户可以查看公开的和认证用户可见的文章，游客则只能浏览所有公开的文章
			short postStatus = (short)PostStatus.Issued;
			if (IsBlogOwnerMember)
			{
				// The statuses are combined as bit flags, so the owner's query passes both Trusted
				// and Private.
				postStatus = (short)(PostStatus.Trusted | PostStatus.Private);
			}
			else if (IsLogin)
			{
				postStatus = (short)PostStatus.Trusted;
			}

			// A blog setting below 1 falls back to 10 posts.
			int recordCount = MyBlogData.PostPerPage;
			if (recordCount < 1)
			{
				recordCount = 10;
			}
			#endregion

			// Only the first recordCount matching posts are fetched, starting at offset 0.
			rpArticleList.DataSource = brArticleList.LoadDataSet(-1, MyBlogData.ID, CategoryID, PostType, postStatus, true, StartTime, EndTime, Tag, Keyword, 0, recordCount);
			rpArticleList.DataBind();
		}

		protected void rpArticleList_ItemCreated(object sender, RepeaterItemEventArgs e)
		{
			if (e.Item.DataItem != null)
			{
				// The fields below belong to the item being created and are overwritten for each
				// row.
				drArticleData = ((DataRowView)e.Item.DataItem).Row;

				PostTime = (DateTime)drArticleData["PostTime"];
				PostFile = drArticleData["Name"].ToString();
				PostType = drArticleData["PostType"].ToString();
				// A post without a Name gets the date-based path PostType/yyyy/MM/dd/ID followed
				// by ExtensionName.
				if (PostFile == string.Empty)
				{
					PostFile = PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd") + "/" + drArticleData["ID"].ToString();
				}
				PostFile = PostType + "/" + PostFile + ExtensionName;
				ShowExcerpt = true;
				PostBody = drArticleData["Excerpt"].ToString();
				// The body is only shown for posts with no excerpt and no password: an Article
				// shows Body with ShowExcerpt false, a Music post shows generated HTML, and other
				// types keep the empty excerpt.
				if (string.IsNullOrEmpty(PostBody) && string.IsNullOrEmpty(drArticleData["Password"].ToString()))
				{
					if (PostType == "Article")
					{
						PostBody = drArticleData["Body"].ToString();
						ShowExcerpt = false;
					}
					else if (PostType == "Music")
					{
						PostBody = Braletro.Blog.PostType.Music.GetHtml(Braletro.Blog.PostType.Music.GetEntity(drArticleData["Body"].ToString()));
					}
				}

				// The category is looked up for each row; a missing category or one whose ID is
				// not above 0 gets the uncategorized link.
				tmpCategory = brCategory.LoadData((int)drArticleData["CategoryID"]);
				if (tmpCategory != null && tmpCategory.ID > 0)
				{
					CategoryHtml = "<a href='" + MyBloggerUrl + "/Category/" + tmpCategory.Name + "/ArticleList" + ExtensionName + "'>" + tmpCategory.DisplayName + "</a>";
				}
				else
				{
					CategoryHtml = "<a href='" + MyBloggerUrl + "/Category/ArticleList" + ExtensionName + "'>未分类</a>";
				}

				if (!string.IsNullOrEmpty(drArticleData["Tag"].ToString()))
				{
					TagHtml = string.Empty;
					// Unlike the site-wide list, these tag links point into this blogger's own
					// default page.
					string[] tagList = drArticleData["Tag"].ToString().Split(',');
					for (int i = 0; i < tagList.Length; i++)
					{
						TagHtml += "<a href=\"" + MyBloggerUrl + "/Default" + ExtensionName + "?Tag=" + HttpUtility.UrlEncode(tagList[i]) + "\">" + HttpUtility.HtmlEncode(tagList[i]) + "</a>, ";
					}
					TagHtml = TagHtml.TrimEnd(new char[] { ',', ' ' });
					TagHtml = "<br /><img src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/icon_tag.gif\" /><strong>Tags:</strong> " + TagHtml;
				}
				else
				{
					// Reset so an untagged item does not show the previous item's tags.
					TagHtml = string.Empty;
				}
			}
		}

		protected void rpComment_ItemCreated(object sender, RepeaterItemEventArgs e)
		{
			if (e.Item.DataItem != null)
			{
				CommentFullTitle = ((DataRowView)e.Item.DataItem).Row["Title"].ToString();
				// Titles over 12 characters are cut to their first 12 plus "...": a 15-character
				// title shows 12 characters and the ellipsis, while CommentFullTitle keeps all 15.
				if (CommentFullTitle.Length > 12)
				{
					CommentTitle = CommentFullTitle.Substring(0, 12) + "...";
				}
				else
				{
					CommentTitle = CommentFullTitle;
				}
			}
		}

		/// <summary>
		/// 用户自定义区域布局加载
		/// </summary>
		protected void LayoutLoad()
		{
			Braletro.Public.BusinessRules.WebPart.Layout brLayout = new Braletro.Public.BusinessRules.WebPart.Layout();
			Braletro.Public.Common.WebPart WebPart = new Braletro.Public.Common.WebPart();

			// Layouts are looked up for this blog and this page's type name; an empty list falls
			// back to the entries stored under ID 0.
			List<wpLayout> lyLayout = brLayout.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blogger.Default");
			if (lyLayout.Count < 1)
			{
				lyLayout = brLayout.LoadDataList(0, "Braletro.WebSite.Blogger.Default");
			}
			foreach (wpLayout layout in lyLayout)
			{
				// Only the "sidebar" place is handled; layouts for any other place are ignored.
				switch (layout.Place)
				{
					case "sidebar":
						WebPart.LoadPageLayout(this, phSidebar, layout.Layout);
						break;
				}
			}
		}
	}
}
