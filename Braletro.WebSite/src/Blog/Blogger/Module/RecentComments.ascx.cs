/*
 * Sidebar module that lists recent comments on the current blog's articles in a Repeater, binding
 * on every load, and gives each item a shortened title for display.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.Web;

namespace Braletro.WebSite.Blog.Blogger.Module
{
    public class RecentComments : Braletro.Blog.Web.ControlBase.BloggerModule
    {
        protected Repeater rpComment;

        private string _SeparatorTemplate = "<br />";
        public string SeparatorTemplate
        {
            get { return _SeparatorTemplate; }
            set { _SeparatorTemplate = value; }
        }

        /// <summary>
        /// Both are reassigned as each repeater item is created, so markup must read them while
        /// that item is built; after binding they hold only the last item's titles.
        /// </summary>
        protected string CommentTitle;
        protected string CommentFullTitle;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Title))
            {
                Title = "最新评论";
            }

            Braletro.Public.BusinessRules.Comment MyComment = new Braletro.Public.BusinessRules.Comment();
            DataSet ds = MyComment.LoadDataSet("Braletro.Blog.Article"
                , MyPage.MyBlogData.ID, 0, 10);
            rpComment.DataSource = ds;
            rpComment.DataBind();
        }

        protected void rpComment_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null when items are rebuilt without binding, so titles are computed only
            // during DataBind; a 15-character title becomes its first 12 characters plus "...",
            // while one of 12 or fewer stays whole.
            if (e.Item.DataItem != null)
            {
                CommentFullTitle = ((DataRowView)e.Item.DataItem).Row["Title"].ToString();
                if (CommentFullTitle.Length > 12)
                {
                    CommentTitle = CommentFullTitle.Substring(0, 12) + "...";
                }
                else
                {
                    CommentTitle = CommentFullTitle;
                }
            }
        }
    }
}
