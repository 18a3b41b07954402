/*
 * User control that loads the ten latest comments on the current blog's articles into a repeater
 * and prepares a shortened title for each row. Page_Load loads and binds the data.
 * rpComment_ItemCreated then fills the two title fields as each item is created.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Caltenix.Web;
using Caltenix.Data.SqlClient;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Braletro.Blog.Web.ControlBase;
using BusinessRules = Braletro.Public.BusinessRules;
using Entity = Braletro.Public.Entity;


namespace Braletro.WebSite.Blogger.Module
{
    /// <summary>
    /// 最新评论
    /// </summary>
    public class RecentComments : BloggerModule
    {
        protected string CommentTitle;
        protected string CommentFullTitle;
        protected System.Web.UI.WebControls.Repeater rpComment;

        private string _SeparatorTemplate = "<br />";
        public string SeparatorTemplate
        {
            set { _SeparatorTemplate = value; }
            get { return _SeparatorTemplate; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // A title already given to the module is kept; only an empty one gets the default.
            if (string.IsNullOrEmpty(this.Title))
            {
                this.Title = "最新评论";
            }

            BusinessRules.Comment brComment = new BusinessRules.Comment();
            System.Data.DataSet dsReply = brComment.LoadDataSet("Braletro.Article", this.MyPage.MyBlogData.ID, 0, 10);
            rpComment.DataSource = dsReply;
            rpComment.DataBind();
        }

        protected void rpComment_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is only set while binding. Items rebuilt from view state on postback leave
            // both title fields as they were.
            if (e.Item.DataItem != null)
            {
                CommentFullTitle = ((System.Data.DataRowView)e.Item.DataItem).Row["Title"].ToString();
                if (CommentFullTitle.Length > 12)
                {
                    // Titles longer than 12 characters are cut. A 20-character title becomes its
                    // first 12 characters plus "...", while CommentFullTitle keeps the whole text.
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
