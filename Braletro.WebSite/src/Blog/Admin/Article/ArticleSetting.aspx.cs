/*
 * Lets an administrator edit an article's recommendation flag, recommend order, lock-top value,
 * post state and its view, comment and trackback counts. Page_Load first checks power 98 for the
 * admin's member group. On the first request it reads the ArticleID parameter, loads the article
 * and fills the controls. btSave_Click reads ArticleID from the request again, converts each
 * control's value to a number and passes all of them to the business layer's Update, then shows a
 * success page with two return links.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Braletro.Blog.Web.PageBase;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Article.Entity;

namespace Braletro.WebSite.Blog.Admin.Article
{
    public partial class ArticleSetting : BlogAdmin
    {
        #region 声明全局变量
        /// <summary>
        /// Checked means the article's Commend value is 2; on save, checked writes 2 and unchecked
        /// writes 1.
        /// </summary>
        protected CheckBox cbxCommend;
        protected TextBox tbCommendOrder;
        protected TextBox tbLockTop;
        protected DropDownList ddlState;
        protected TextBox tbViewCount;
        protected TextBox tbCommentCount;
        protected TextBox tbTrackbackCount;
        protected Button btSave;

        /// <summary>
        /// Filled only on the first request in Page_Load and not read by btSave_Click.
        /// </summary>
        protected bgArticle ArticleData;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 检查权限部分
            MyTitle = "修改日志属性";
            // PowerCheck returns one flag per requested power code, so index 0 is the answer for
            // code 98.
            bool[] UserPower = (new Braletro.Public.BusinessRules.MemberGroup()).PowerCheck(AdminMember.MemberGroupID, new int[] { 98 });
            if (UserPower[0] == false)
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(98));
            }
            #endregion

            #region 页面主要内容
            if (!IsPostBack)
            {
                // Passes the bounds 1 to int.MaxValue with 0 as the last argument; btSave_Click
                // repeats this conversion rather than reusing anything from this request.
                int ArticleID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ArticleID", string.Empty), 1, int.MaxValue, 0);

                Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();
                ArticleData = brArticle.LoadData(ArticleID);
                if (ArticleData == null)
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, CurrentUrl, new Braletro.Common.Exception.DataIsNull("日志"));
                }

                // Any Commend value other than 2 leaves the box unchecked, so saving without
                // touching it stores 1.
                if (ArticleData.Commend == 2)
                {
                    cbxCommend.Checked = true;
                }

                tbCommendOrder.Text = ArticleData.CommendOrder.ToString();
                tbLockTop.Text = ArticleData.LockTop.ToString();
                tbViewCount.Text = ArticleData.ViewCount.ToString();
                tbCommentCount.Text = ArticleData.CommentCount.ToString();
                tbTrackbackCount.Text = ArticleData.TrackbackCount.ToString();

                ddlState.DataSource = Braletro.Article.Common.Dictionary.PostState.Get();
                ddlState.DataValueField = "Key";
                ddlState.DataTextField = "Value";
                ddlState.DataBind();
                // The lookup is checked first so that a stored state missing from the dictionary
                // leaves the list's first item selected instead of dereferencing null.
                if (ddlState.Items.FindByValue(ArticleData.PostState.ToString()) != null)
                {
					ddlState.Items.FindByValue(ArticleData.PostState.ToString()).Selected = true; 
				}
            }
            #endregion
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                int ArticleID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ArticleID", string.Empty), 1, int.MaxValue, 0);
                // 1 and 2 mirror the Commend check in Page_Load.
                short IsCommend = 1;
                if (cbxCommend.Checked)
                {
                    IsCommend = 2;
                }
                // Order, lock-top and the three counters each pass a lower bound of 0 and 0 as the
                // last argument.
                short CommendOrder = Caltenix.DataType.Convert.ToInt16(tbCommendOrder.Text, (short)0, short.MaxValue, (short)0);
                short LockTop = Caltenix.DataType.Convert.ToInt16(tbLockTop.Text, (short)0, short.MaxValue, (short)0);
                // The state's bounds and last argument come from the PostState dictionary, the
                // same source that filled ddlState.
                short PostState = Caltenix.DataType.Convert.ToInt16(ddlState.SelectedValue, Braletro.Article.Common.Dictionary.PostState.MixValue, Braletro.Article.Common.Dictionary.PostState.MaxValue, Braletro.Article.Common.Dictionary.PostState.DefaultValue);
                int ViewCount = Caltenix.DataType.Convert.ToInt32(tbViewCount.Text, 0, int.MaxValue, 0);
                int CommentCount = Caltenix.DataType.Convert.ToInt32(tbCommentCount.Text, 0, int.MaxValue, 0);
                int TrackbackCount = Caltenix.DataType.Convert.ToInt32(tbTrackbackCount.Text, 0, int.MaxValue, 0);

                Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();
                brArticle.Update(ArticleID, IsCommend, CommendOrder, LockTop, PostState, ViewCount, CommentCount, TrackbackCount);

                string[] LinkTitle = new string[] { 
					"返回博客日志管理", 
					"返回博客管理首页"
				};
                string[] LinkHref = new string[] { 
					AppUrl + "/Admin/Blogger/Article/ArticleManage" + ExtensionName, 
					AppUrl + "/Admin/Default" + ExtensionName
				};
                // The first link returns to the article management list and the second to the
                // admin home page, both built from AppUrl and ExtensionName.
                Braletro.Common.Web.Handler.Succeed(MyTitle + "成功!", LinkTitle, LinkHref);

            }
            catch (Exception ex)
            {
                // Failures from the conversions, Update or Succeed all reach the same error
                // handler used by the power check.
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, ex);
            }

        }
    }
}
