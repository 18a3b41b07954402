/*
 * Deletes one post of the current blog, guarded by the Blog_Post_Manage permission, which
 * Page_Load checks on every request. On the first request Page_Load reads PostID, loads the post,
 * checks that it belongs to MyBlogData and builds PostPath for display. btDelete_Click repeats the
 * load and the ownership check before deleting, then reports success with three return links.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Blog.Web.PageBase;
using Caltenix.Web;
using Braletro.Common.Web;
namespace Braletro.WebSite.Blogger.Admin.Article
{
	/// <summary>
	/// 删除日志
	/// </summary>
	public class PostDelete : BloggerAdmin
	{
		protected HtmlForm MainForm;
		protected Button btDelete;
		
		//当前日志
		protected Braletro.Article.Entity.bgArticle ArticleData;
		
		//日志访问路径
		protected string PostPath;
		protected void Page_Load(object sender, EventArgs e)
		{
			MyTitle = "删除日志";
			//权限检查
			bool[] PowerList = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, (int)Braletro.Public.MemberGroup.Power.Blog_Post_Manage);
			if (!PowerList[0])
			{
				Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck((int)Braletro.Public.MemberGroup.Power.Blog_Post_Manage));
			}
			else
			{
				if (!IsPostBack)
				{
					//加载数据
					int PostID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID", string.Empty), 1, Int32.MaxValue, 0);
					// The conversion is given the range 1 to Int32.MaxValue and a fallback of 0,
					// so this test catches a missing or unusable PostID.
					if (PostID <= 0)
					{
						Handler.Error("删除日志", CurrentUrl, CurrentUrl, new Exception("日志ID有误！"));
					}
					else
					{
						//实例化业务逻辑类
						Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();
						ArticleData = brArticle.LoadData(PostID);
						// A post belonging to another blog is treated as not found, so one blog's
						// admin cannot reach another blog's posts by editing the ID.
						if (ArticleData == null || ArticleData.BlogID != MyBlogData.ID)
						{
							Handler.Error("删除日志", CurrentUrl, CurrentUrl, new Exception("日志数据不存在！"));
						}
						else
						{
							//获取日志路经
							PostPath = MyBloggerUrl + "/" + ArticleData.PostType;
							// A post with no Name gets a date-based path, for example
							// year/month/day/42 for post ID 42; otherwise the Name is the last
							// segment.
							if (ArticleData.Name == string.Empty)
							{
								PostPath = PostPath + "/" + ArticleData.PostTime.ToString("yyyy") + "/"
									+ ArticleData.PostTime.ToString("MM") + "/" + ArticleData.PostTime.ToString("dd")
									+ "/" + ArticleData.ID.ToString();
							}
							else
							{
								PostPath = PostPath + "/" + ArticleData.Name;
							}
							PostPath = PostPath + ExtensionName;
						}
					}
				}
			}
		}
		protected void btDelete_Click(object sender, EventArgs e)
		{
			try
			{
				// Fields do not survive the postback, so the ID is read again and the post is
				// reloaded instead of trusting the first load.
				int PostID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID", string.Empty), 1, Int32.MaxValue, 0);
				Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();
				ArticleData = brArticle.LoadData(PostID);
				if (ArticleData == null || ArticleData.BlogID != MyBlogData.ID)
				{
					throw new Exception("日志数据不存在！");
				}
				// Deletion runs only after the ownership check above has passed.
				brArticle.Delete(PostID);
				// Each name pairs by index with the URL at the same position in ReturnUrls.
				string[] ReturnNames = { "返回日志管理", "返回控制面板", "返回博客首页" };
				string[] ReturnUrls = { MyBloggerUrl + "/Admin/Article/PostManage" + ExtensionName,
										MyBloggerUrl + "/Admin/Default" + ExtensionName,
										MyBloggerUrl + "/Default" + ExtensionName};
				Handler.Succeed("日志数据已经成功删除！", ReturnNames, ReturnUrls);
			}
			catch (Exception ex)
			{
				// Any failure, including the ownership exception thrown above, returns the user to
				// this page's error view.
				Handler.Error("删除日志", CurrentUrl, CurrentUrl, ex);
			}
		}
}
}
