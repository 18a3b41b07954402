/*
 * Deletes a blog article. Every request first requires power 99 for the admin member. The first
 * request loads the article named by the ArticleID parameter into ArticleData, and the delete
 * button removes that ID and shows two success links. Missing data, lacking power and exceptions
 * are all reported through Handler.Error.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Web.WebControls;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.WebControls;
using Braletro.Article.BusinessRules;
using Braletro.Article.Entity;


namespace Braletro.WebSite.Blog.Admin.Article
{
    /// <summary>
    /// 删除日志
    /// </summary>
    public class ArticleDelete : BlogAdmin
    {
        protected System.Web.UI.WebControls.Button btDelete;
        protected Braletro.Article.Entity.bgArticle ArticleData;
        /// <summary>
        /// 页面初始化
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "删除日志";
            //权限检查
            MemberGroup rMemberGroup = new MemberGroup();
            // Runs on postbacks as well as the first request, ahead of the button's Click handler.
            if (!rMemberGroup.PowerCheck(base.AdminMember.MemberGroupID, new int[1] { 99 })[0]) { Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, new PowerCheck(99)); return; }
            //准备删除过程
            if (!base.IsPostBack)
            {
                // The ID is converted with bounds 1 and int.MaxValue and fallback 0.
                int inArticleID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ArticleID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Article.BusinessRules.Article rArticle = new Braletro.Article.BusinessRules.Article();
                ArticleData = rArticle.LoadData(inArticleID);
                // A null result means no article matched that ID; this call passes the current URL
                // where the other error calls pass RedirectUrl.
                if (ArticleData == null) { Handler.Error(base.MyTitle, base.CurrentUrl, base.CurrentUrl, new DataIsNull("日志")); }
            }
        }
        /// <summary>
        /// btDelete按钮的Click事件
        /// </summary>
        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                //执行删除过程
                int inArticleID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ArticleID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Article.BusinessRules.Article rArticle = new Braletro.Article.BusinessRules.Article();
                // Any exception from Delete skips the success links and is reported by the catch
                // below.
                rArticle.Delete(inArticleID);
                string[] sLinkName = new string[2];
                string[] sLinkUrl = new string[2];
                sLinkName[0] = "返回博客日志管理";
                // Two links follow: back to article management and back to the blog admin home.
                sLinkUrl[0] = base.AppUrl + "/Admin/Blogger/Article/ArticleManage" + base.ExtensionName;
                sLinkName[1] = "返回博客管理首页";
                sLinkUrl[1] = base.AppUrl + "/Admin/Default" + base.ExtensionName;
                Handler.Succeed(base.MyTitle + "成功！", sLinkName, sLinkUrl);
            }
            catch (System.Exception ex) { Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, ex); }
        }
    }
}
