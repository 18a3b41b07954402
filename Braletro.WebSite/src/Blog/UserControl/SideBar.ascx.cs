/*
 * A side-bar user control that fills four repeaters with blog lists, all from the same LoadDataSet
 * call on one shared Blog business object. The first list uses whatever sort the object starts
 * with; the others use view count, post count and comment count, each descending. Because sort
 * settings persist on the shared object, each assignment must come right before the load it
 * belongs to. The control only works on pages derived from the Blog page base; on any other page
 * it reports an error and binds nothing.
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Blog.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Article.BusinessRules;
using Braletro.Blog.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Blog.UserControl
{
    /// <summary>
    /// 该控件只允许在继承至Ruiao.Blog.Web.PageBase.Blog的页面中使用
    /// </summary>
    public class SideBar : System.Web.UI.UserControl
    {
        /// <summary>
        /// This is set only when the host page derives from the Blog page base; otherwise it stays
        /// null.
        /// </summary>
        protected Braletro.Blog.Web.PageBase.Blog MyPage;

        protected Repeater rpNewBlog;
        protected Repeater rphvBlog;
        protected Repeater rphpBlog;
        protected Repeater rphcBlog;

        /// <summary>
        /// This single instance serves all four lists, so SortOrder and SortAsc set for one load
        /// are still in effect for the next.
        /// </summary>
        private Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
        private Braletro.Article.BusinessRules.Article brPost = new Braletro.Article.BusinessRules.Article();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The page type is checked before any data work, so a wrong host page triggers the
            // error handler and returns without touching the repeaters.
            if (this.Page is Braletro.Blog.Web.PageBase.Blog)
            {
                MyPage = (Braletro.Blog.Web.PageBase.Blog)this.Page;
            }
            else
            {
                Braletro.Common.Web.Handler.Error("页面访问", this.Request.RawUrl, string.Empty, new Braletro.Common.Exception.Other("页面必须继承至Ruiao.Blog.Web.PageBase.Blog才允许使用该控件(SideBar.ascx)!"));

                return;
            }

            // The lists are bound only on the first request, not on postbacks.
            if (!IsPostBack)
            {
                // This load runs before any SortOrder assignment, so the newest-blog list uses the
                // business object's initial sort order.
                rpNewBlog.DataSource = brBlog.LoadDataSet(-1, -1, (short)1, 0, 10);
                rpNewBlog.DataBind();
                // Moving or dropping one of these assignments would change the order of this list
                // and of every list bound after it.
                brBlog.SortOrder = "ViewCount";
                brBlog.SortAsc = false;
                rphvBlog.DataSource = brBlog.LoadDataSet(-1, -1, (short)1, 0, 10);
                rphvBlog.DataBind();
                brBlog.SortOrder = "PostCount";
                brBlog.SortAsc = false;
                rphpBlog.DataSource = brBlog.LoadDataSet(-1, -1, (short)1, 0, 10);
                rphpBlog.DataBind();
                brBlog.SortOrder = "CommentCount";
                brBlog.SortAsc = false;
                rphcBlog.DataSource = brBlog.LoadDataSet(-1, -1, (short)1, 0, 10);
                rphcBlog.DataBind();
            }
        }
    }
}
