/*
 * Confirms and deletes one blog article for administrators. Page_Load checks power bit 99 for the
 * admin's member group. On the first request it loads the article named by the ArticleID request
 * parameter into ArticleData for the page to show, and reports an error if there is none. The
 * delete button's handler reads ArticleID again, deletes the article through the article business
 * rules and shows a success page that links back to article management and the admin home.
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
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Common.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Article.BusinessRules;
using Braletro.Article.Entity;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blog.Admin.Article
{
    /// <summary>
    /// ArticleDelete 的摘要说明
    /// </summary>
    public class ArticleDelete : BlogAdmin
    {
        protected Button btDelete;
        protected bgArticle ArticleData;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "删除日志";
            // The check runs on postbacks too, not only on the first load.
            if (!new MemberGroup().PowerCheck(AdminMember.MemberGroupID, 99)[0])
            {
                Handler.Error(this.MyTitle, base.CurrentUrl, base.RedirectUrl, new PowerCheck(99));
                return;
            }
            if (!IsPostBack)
            {
                //文章 ID
                int ArticleID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ArticleID", String.Empty), 1, int.MaxValue, 0);
                //读文章数据
                Braletro.Article.BusinessRules.Article Article = new Braletro.Article.BusinessRules.Article();
                // ArticleData is filled only on the first load; on a postback the field is null,
                // because page fields are not kept between requests.
                ArticleData = Article.LoadData(ArticleID);
                if (ArticleData == null)
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, base.CurrentUrl, CurrentUrl, new DataIsNull("日志"));
                }
            }
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                //日志 ID
                int ArticleID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ArticleID", String.Empty), 1, int.MaxValue, 0);

                // This local hides the ArticleData field and holds the business-rules object, not
                // the article entity.
                Braletro.Article.BusinessRules.Article ArticleData = new Braletro.Article.BusinessRules.Article();
                ArticleData.Delete(ArticleID);
                Handler.Succeed(MyTitle + "成功！",
                    new string[] { "返回博客日志管理", "返回博客管理首页" },
                    new string[] { AppUrl + "/Admin/Blogger/Article/ArticleManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName }
                    );
            }
            catch (Exception ex)
            {
                // Any exception from the delete or the success step goes to the error handler
                // instead of leaving the page.
                Handler.Error(MyTitle, base.CurrentUrl, base.RedirectUrl, ex);
            }
        }
    }
}
