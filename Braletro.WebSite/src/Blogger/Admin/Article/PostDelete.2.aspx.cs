/*
 * Page that lets a blogger delete one article from their own blog. Page_Load requires permission
 * 19 for the member's group. On the first load it reads PostID, loads the article, confirms it
 * belongs to the current blog, and builds PostPath for display. The delete click does not rely on
 * that earlier state: it reads PostID again, reloads the article and repeats the ownership check
 * before calling Delete. After a successful delete it shows links back to the management pages.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Caltenix.DataType;
using Caltenix.DataFormat;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;

using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

using Braletro.Article.Entity;
using Braletro.Article.BusinessRules;

namespace Braletro.WebSite.Blogger.Admin.Article
{
    public class PostDelete : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected HtmlForm MainForm;
        protected Button btDelete;
        /// <summary>
        /// 要删除的日志
        /// </summary>
        protected bgArticle ArticleData;
        /// <summary>
        /// 日志的访问路径
        /// </summary>
        protected string PostPath;

        /// <summary>
        /// 页面载入时事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //设定页面Title
            this.MyTitle = "删除日志";

            #region 判断会员是否具有该页面的访问权限

            MemberGroup brMemberGroup = new MemberGroup();
            bool[] reVal = brMemberGroup.PowerCheck(
                this.Member.MemberGroupID, 19);
            // Only the first element of the PowerCheck result decides access, and a failure stops
            // all further loading.
            if (!reVal[0])
            {
                Handler.Error(
                    this.MyTitle, this.CurrentUrl, this.RedirectUrl, new PowerCheck(19));
                return;
            }
            #endregion 判断会员是否具有该页面的访问权限

            if (!this.IsPostBack)
            {
                //查询ID
                int MyPostID = Caltenix.Web.Request.ReadParamsString("PostID", string.Empty).ToInt32(1, int.MaxValue, 0);
                // A PostID that is missing or cannot be used ends up at zero or below and is
                // rejected here before any lookup.
                if (MyPostID <= 0)
                {
                    Handler.Error("删除日志", this.CurrentUrl, this.CurrentUrl, new Exception("日志ID有误！"));
                    return;
                }
                //实例化bgPost
                Braletro.Article.BusinessRules.Article brBgPost = new Braletro.Article.BusinessRules.Article();
                this.ArticleData = brBgPost.LoadData(MyPostID);
                // A null result means the article was not found. The BlogID comparison stops a
                // blogger from opening another blog's article on this page.
                if (this.ArticleData == null || this.ArticleData.BlogID != this.MyBlogData.ID)
                {
                    Handler.Error("删除日志", this.CurrentUrl, this.CurrentUrl, new Exception("日志数据不存在！"));
                    return;
                }
                this.PostPath = this.MyBloggerUrl + "/" + this.ArticleData.PostType;
                // Unnamed articles get a yyyy/MM/dd date folder path ending in their ID. Named
                // ones use Name as the last segment, so Name "hello" gives
                // MyBloggerUrl/PostType/hello plus ExtensionName.
                if (ArticleData.Name == string.Empty)
                {
                    PostPath += "/" + this.ArticleData.PostTime.ToString("yyyy") + "/" + this.ArticleData.PostTime.ToString("MM") + "/" + this.ArticleData.PostTime.ToString("dd") + "/" + this.ArticleData.ID.ToString();
                }
                else
                {
                    PostPath += "/" + this.ArticleData.Name;
                }
                PostPath += this.ExtensionName;
            }
        }
        /// <summary>
        /// 删除按钮事件
        /// </summary>
        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Page fields are rebuilt on each request, so the ID and article are read again
                // instead of reusing the values set during the first load.
                int MyPostID = Caltenix.Web.Request.ReadParamsString("PostID", string.Empty).ToInt32(1, int.MaxValue, 0);
                Braletro.Article.BusinessRules.Article brBgPost = new Braletro.Article.BusinessRules.Article();
                this.ArticleData = brBgPost.LoadData(MyPostID);
                // The same ownership check is repeated, so a posted PostID for another blog's
                // article raises an error before anything is deleted.
                if (this.ArticleData == null || this.ArticleData.BlogID != this.MyBlogData.ID)
                {
                    throw new Exception("日志数据不存在！");
                }
                // Reached only after the article exists and belongs to the current blog.
                brBgPost.Delete(MyPostID);

                //操作成功
                Handler.Succeed("日志数据已经成功删除！",
                    new string[] { "返回日志管理", "返回控制面板", "返回博客首页" },
                    new string[] { this.MyBloggerUrl + "/Admin/Article/PostManage" + this.ExtensionName, this.MyBloggerUrl + "/Admin/Default" + this.ExtensionName, this.MyBloggerUrl + "/Default" + this.ExtensionName }
                 );
            }
            catch (Exception ex)
            {
                // Both the not-found exception and any failure from Delete end here, with the
                // current URL used for both return targets.
                Handler.Error("删除日志", this.CurrentUrl, this.CurrentUrl, ex);
            }
        }

    }
}
