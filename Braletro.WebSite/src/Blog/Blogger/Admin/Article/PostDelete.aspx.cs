/*
 * Shows a confirmation page for deleting one post of the current blog and deletes it when the
 * button is clicked. Page_Load first requires blog power 5 for the member's group. On the first
 * request it loads the post named by the PostID parameter, checks that it belongs to this blog and
 * builds PostPath, the post's public address. btDelete_Click repeats the load and ownership check,
 * deletes the post, and passes either three return links to the shared success handler or any
 * exception to the shared error handler.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Braletro.Public.BusinessRules;
using Braletro.Blog.Article.BusinessRules;
using Braletro.Blog.Article.Entity;
using Braletro.Common;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blog.Blogger.Admin.Article
{
    public class PostDelete : BloggerAdmin
    {
        protected Button btDelete;
        protected bgArticle ArticleData;
        protected string PostPath;

        /// <summary>
        /// 页面装载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "删除日志";

            //权限检查
            MemberGroup groupParser = new MemberGroup();
            // PowerCheck returns one flag per requested power id, so with the single id 5 the
            // result is at index 0. The check sits outside the IsPostBack branch, so it also runs
            // on the postback, before the delete click handler.
            bool[] powerArray = groupParser.PowerCheck("Blog", Member.MemberGroupID, new int[] { 5 });
            if (!powerArray[0])
            {
                Braletro.Common.Web.Handler.Error(MyTitle, Request.RawUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck("Blog", 5));
                return;
            }

            if (!IsPostBack)
            {
                //加载并验证数据
                int postID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID", string.Empty), 1, int.MaxValue, 0);
                // Any parsed result of 0 or below is rejected here, before any database access.
                if (postID <= 0)
                {
                    Braletro.Common.Web.Handler.Error("删除日志", Request.RawUrl, Request.RawUrl, new Exception("日志ID有误！"));
                    return;
                }

                Braletro.Blog.Article.BusinessRules.Article postParser = new Braletro.Blog.Article.BusinessRules.Article();
                ArticleData = postParser.LoadData(postID);
                // A missing post and a post of another blog get the same message, and neither gets
                // a PostPath.
                if (ArticleData == null || ArticleData.BlogID != MyBlogData.ID)
                {
                    Braletro.Common.Web.Handler.Error("删除日志", Request.RawUrl, Request.RawUrl, new Exception("日志数据不存在！"));
                    return;
                }

                // Posts without a Name get the path PostType/yyyy/MM/dd/ID with zero-padded month
                // and day. Named posts get PostType/Name. For example, post 42 of type "post" ends
                // in "/post/yyyy/MM/dd/42" plus ExtensionName. RSS2 builds item links the same
                // way.
                PostPath = MyBloggerUrl + "/" + ArticleData.PostType;
                if (ArticleData.Name == String.Empty) PostPath += "/" + ArticleData.PostTime.ToString("yyyy") + "/" + ArticleData.PostTime.ToString("MM") + "/" + ArticleData.PostTime.ToString("dd") + "/" + ArticleData.ID;
                else PostPath += "/" + ArticleData.Name;
                PostPath += ExtensionName;
            }
        }

        /// <summary>
        /// 执行删除日志
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                //初始化
                int postID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Blog.Article.BusinessRules.Article postParser = new Braletro.Blog.Article.BusinessRules.Article();
                // The ID is read from the request again because ArticleData is not kept on the
                // page instance between requests. Ownership is also rechecked here, because this
                // request may skip the first-load path.
                ArticleData = postParser.LoadData(postID);
                if (ArticleData == null || ArticleData.BlogID != MyBlogData.ID)
                {
                    throw new Exception("日志数据不存在！");
                }

                //数据写入数据库
                postParser.Delete(postID);

                // Each showText entry is the caption for the showUrl entry with the same index, so
                // both arrays must keep the same length and order.
                string[] showText = new string[3];
                string[] showUrl = new string[3];
                showText[0] = "返回日志管理";
                showUrl[0] = MyBloggerUrl + "/Admin/Article/PostManage" + ExtensionName;
                showText[1] = "返回控制面板";
                showUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                showText[2] = "返回博客首页";
                showUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
                Braletro.Common.Web.Handler.Succeed("日志数据已经成功删除！", showText, showUrl);
            }
            catch (Exception ex)
            {
                // This catches a failed load, the ownership exception above and any failure from
                // Delete. In each case the error page links back to this same URL.
                Braletro.Common.Web.Handler.Error("删除日志", Request.RawUrl, Request.RawUrl, ex);
            }
        }
    }
}
