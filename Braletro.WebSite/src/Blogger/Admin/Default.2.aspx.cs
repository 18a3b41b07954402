/*
 * Builds the control panel home on every request, postbacks included. It counts comments on this
 * blog's articles, binds up to ten of them to rpComment, and records how many are shown.
 * CommentNum and ShowCommentNum are protected fields, so the page markup can read them after
 * Page_Load.
 */
using System;
using Braletro.Common.Web.Controls;
using Braletro.Public.Web.Controls;
using Caltenix;

namespace Braletro.WebSite.Blogger.Admin
{
    /// <summary>
    /// Default 控制面版首页
    /// </summary>
    public class Default : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        /// <summary>
        /// 评论数量
        /// </summary>
        protected int CommentNum;
        /// <summary>
        /// 显示的评论数量
        /// </summary>
        protected int ShowCommentNum;

        protected System.Web.UI.WebControls.Repeater rpComment;


        /// <summary>
        /// 初始化 Page_Load 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            this.MyTitle = "控制面版首页";


            Braletro.Public.BusinessRules.Comment brComment = new Braletro.Public.BusinessRules.Comment();
            // This count differs from the ShowCommentNum query below only in its fourth argument,
            // which is 1 here and -1 there.
            this.CommentNum = brComment.RecordCount("Braletro.Article"
                , this.MyBlogData.ID, -1, 1, string.Empty);
            // The trailing 0 and 10 match the cap of ten applied to ShowCommentNum below.
            this.rpComment.DataSource = brComment.LoadDataSet("Braletro.Article"
                , this.MyBlogData.ID, -1, -1, string.Empty, 0, 10);
            this.rpComment.DataBind();

            this.ShowCommentNum =brComment.RecordCount("Braletro.Article", this.MyBlogData.ID, -1, -1, string.Empty);
            // The cap keeps ShowCommentNum in step with the ten rows requested above: 25 matching
            // comments give 10, and 4 give 4.
            if (this.ShowCommentNum > 10)
            {
                this.ShowCommentNum = 10;
            }
        }
    }
}
