/*
 * Builds the blog admin home page. It sets the title, then uses one Comment business-rules object
 * to count comments, bind a list of comments to the repeater, and count again for the number
 * shown. Every call is keyed on "Braletro.Blog.Article" and the current blog's MyBlogData.ID.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blog.Blogger.Admin
{
    public class Default : BloggerAdmin
    {
        protected int CommentNum;
        protected int ShowCommentNum;
        protected Repeater rpComment;

        /// <summary>
        /// 页面装载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "控制面版首页";

            Braletro.Public.BusinessRules.Comment commentParser = new Braletro.Public.BusinessRules.Comment();

            // CommentNum passes status argument 1, while the list and ShowCommentNum pass -1, so
            // the two counts can differ.
            CommentNum = commentParser.RecordCount("Braletro.Blog.Article", MyBlogData.ID, -1, (short)1, string.Empty);
            rpComment.DataSource = commentParser.LoadDataSet("Braletro.Blog.Article", MyBlogData.ID, -1, (short)(-1), string.Empty, 0, 10);
            rpComment.DataBind();

            ShowCommentNum = commentParser.RecordCount("Braletro.Blog.Article", MyBlogData.ID, -1, (short)(-1), string.Empty);
            // The repeater is loaded with 0 and 10, so ShowCommentNum is capped at 10; for
            // example, 37 matching comments gives 10.
            if (ShowCommentNum > 10)
            {
                ShowCommentNum = 10;
            }
        }
    }
}
