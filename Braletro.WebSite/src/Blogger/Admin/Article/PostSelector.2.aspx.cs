/*
 * On first load, this page checks whether the current member's group passes PowerCheck for code
 * 17; if it does, the dlPostType list is filled from ArticleType.LoadDataSet(), and if it does
 * not, the error goes to Handler.Error and nothing is bound. Postbacks skip both the check and the
 * binding.
 */
using System;
using Braletro.Public.BusinessRules;
using Braletro.Public.BusinessRules.WebPart;
using Braletro.Public.Common;
using Braletro.Public.Entity;
using Braletro.Common.Web.Controls;
using Braletro.Common.Web;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.Controls;
using Braletro.Public.Web.Controls;
using Braletro.Common;
using Braletro.Blog.BusinessRules;
using Braletro.Article.Common;
using Braletro.Album.BusinessRules;
using Braletro.Album.Entity;


namespace Braletro.WebSite.Blogger.Admin.Article
{
    /// <summary>
    /// PostSelector 撰写新日志
    /// </summary>
    public class PostSelector : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.DataList dlPostType;

        /// <summary>
        /// 初始化 Page_Load 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                this.MyTitle = "撰写新日志";
                Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                int Gid = this.Member.MemberGroupID;
                // PowerCheck gets an array holding one code, and the code reads element 0 of the
                // result as the answer for that code.
                bool[] PowerCheck = brMemberGroup.PowerCheck(Gid, new int[] { 17 });
                if (!PowerCheck[0])
                {
                    Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(17));
                    // Returning here stops the post type list from being bound for a member who
                    // failed the check.
                    return;
                }
                this.dlPostType.DataSource = ArticleType.LoadDataSet();
                this.dlPostType.DataBind();
            }
        }
    }
}
