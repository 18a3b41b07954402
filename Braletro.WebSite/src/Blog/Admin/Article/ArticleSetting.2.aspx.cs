/*
 * Lets a blog administrator edit an article's recommendation flag, recommendation order, pin value
 * and post state, along with its view, comment and trackback counts. On the first request
 * Page_Load checks the editing permission, loads the article named by the ArticleID request
 * parameter and copies its values into the controls. On the save postback, btSave_Click reads
 * ArticleID again, converts each control's text and passes all eight values to Article.Update in
 * one call. ASP.NET runs Page_Load's permission check on every request, before the button's click
 * handler, so saving also requires that permission.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Article.BusinessRules;
using Braletro.Article.Entity;
using Braletro.Blog.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blog.Admin.Article
{
    public class ArticleSetting : BlogAdmin
    {
        protected CheckBox cbxCommend;
        protected TextBox tbCommendOrder;
        protected TextBox tbLockTop;
        protected DropDownList ddlState;
        protected TextBox tbViewCount;
        protected TextBox tbCommentCount;
        protected TextBox tbTrackbackCount;
        protected Button btSave;

        /// <summary>
        /// Filled only during the first, non-postback request and not kept across postbacks, so
        /// btSave_Click does not rely on it.
        /// </summary>
        protected Braletro.Article.Entity.bgArticle ArticleData;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "修改日志属性";
            // Only one power type is requested, so its result is read from index 0 of the returned
            // array.
            bool[] PConfirm = new MemberGroup().PowerCheck(AdminMember.MemberGroupID, new int[] { (int)(PowerType.Blog_Article_Edit_Admin) });
            if (!PConfirm[0])
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck((int)(PowerType.Blog_Article_Edit_Admin)));
                return;
            }
            if (!IsPostBack)
            {
                int ArticleID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ArticleID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();
                ArticleData = brArticle.LoadData(ArticleID);
                if (ArticleData == null)
                {
                    // When the article is missing, the error points back to CurrentUrl rather than
                    // RedirectUrl.
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, CurrentUrl, new DataIsNull("日志"));
                    return;
                }
                // A recommended article is stored with Commend equal to 2; any other value leaves
                // the box unchecked, which matches the 1/2 mapping used when saving.
                if (ArticleData.Commend == 2) { cbxCommend.Checked = true; }
                tbCommendOrder.Text = ArticleData.CommendOrder.ToString();
                tbLockTop.Text = ArticleData.LockTop.ToString();
                tbViewCount.Text = ArticleData.ViewCount.ToString();
                tbCommentCount.Text = ArticleData.CommentCount.ToString();
                tbTrackbackCount.Text = ArticleData.TrackbackCount.ToString();
                // The list is bound only on the first request; each item takes its value from the
                // dictionary entry's Key and its text from its Value.
                ddlState.DataSource = Braletro.Article.Common.Dictionary.PostState.Get();
                ddlState.DataValueField = "Key";
                ddlState.DataTextField = "Value";
                ddlState.DataBind();
                // The stored PostState is selected only if the list contains a matching key;
                // otherwise the drop-down shows its first item.
                if (ddlState.Items.FindByValue(ArticleData.PostState.ToString()) != null)
                {
                    ddlState.Items.FindByValue(ArticleData.PostState.ToString()).Selected = true;
                }
            }
        }

        /// <summary>
        /// 保存设置按钮单击事件
        /// </summary>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The ID comes from the request again because ArticleData exists only on the first
                // request, so the posted-back URL must still carry ArticleID.
                int ArticleID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ArticleID", string.Empty), 1, int.MaxValue, 0);
                // Recommendation is saved as 1 when the box is unchecked and as 2 when it is
                // checked.
                short Commend = 1;
                if (cbxCommend.Checked) { Commend = 2; }
                short CommendOrder = Caltenix.DataType.Convert.ToInt16(tbCommendOrder.Text, 0, short.MaxValue, 0);
                short LockTop = Caltenix.DataType.Convert.ToInt16(tbLockTop.Text, 0, short.MaxValue, 0);
                short State = Caltenix.DataType.Convert.ToInt16(ddlState.SelectedValue, 1, 5, 1);
                int ViewCount = Caltenix.DataType.Convert.ToInt32(tbViewCount.Text, 0, int.MaxValue, 0);
                int CommentCount = Caltenix.DataType.Convert.ToInt32(tbCommentCount.Text, 0, int.MaxValue, 0);
                int TrackbackCount = Caltenix.DataType.Convert.ToInt32(tbTrackbackCount.Text, 0, int.MaxValue, 0);
                Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();
                // Every field on the form is sent, changed or not, so the counters are written
                // back with whatever the text boxes currently hold.
                brArticle.Update(ArticleID, Commend, CommendOrder, LockTop, State, 
                    ViewCount, CommentCount, TrackbackCount);
                
                // The two names pair by index with the two URLs below, linking back to article
                // management and to the admin home page.
                string[] RelevantNaviName = new string[] { "返回博客日志管理", "返回博客管理首页" };
                string[] RelevantNaviUrl = new string[] { AppUrl + "/Admin/Blogger/Article/ArticleManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName };
                Braletro.Common.Web.Handler.Succeed(MyTitle + "成功!", RelevantNaviName, RelevantNaviUrl);
            }
            catch (Exception ex)
            {
                // Any exception from converting, updating or showing the success page is routed to
                // the shared error handler instead of escaping the page.
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, ex);
            }
        }
    }
}
