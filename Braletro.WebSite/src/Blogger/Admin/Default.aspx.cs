/*
 * Fills the blog control panel's home page with comments on the current blog's articles. Two
 * counts come from the same comment query, which differ only in the fourth argument (1 versus -1),
 * and the repeater is bound to the first ten rows of that query.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Public;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Blog.Common;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blogger.Admin
{
    public partial class Default : BloggerAdmin
    {
        protected int CommentNum;
        protected int ShowCommentNum;
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "控制面版首页";

            Braletro.Public.BusinessRules.Comment brComment = new Braletro.Public.BusinessRules.Comment();

            //------------------加载新评论---------------
            CommentNum = brComment.RecordCount("Braletro.Article", MyBlogData.ID, -1, 1, string.Empty);
            //---------------------------------------------
            rpComment.DataSource = brComment.LoadDataSet("Braletro.Article", MyBlogData.ID, -1, -1, string.Empty, 0, 10);
            rpComment.DataBind();
            // Only ten rows are loaded above, so the shown count is capped at 10, e.g. 37 comments
            // give 10 and 4 comments give 4.
            ShowCommentNum = brComment.RecordCount("Braletro.Article", MyBlogData.ID, -1, -1, string.Empty);
            if (ShowCommentNum > 10)
            {
                ShowCommentNum = 10;
            }
        }
    }
}
