/*
 * Fills four sidebar repeaters with blog lists on the first request: the newest blogs, then the
 * most viewed, most posted-to and most commented. All four lists come from one shared
 * business-rules object, and its sort settings are changed between the calls. The hosting page
 * must derive from the blog page base. Any other page is reported to the shared error handler, and
 * nothing is bound.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Blog.Web.PageBase;
using Braletro.Common.Web;

using Caltenix.DataType;
using Braletro.Blog.Entity;
using Caltenix;

using Braletro.Blog.BusinessRules;
using Braletro.Article.BusinessRules;
using Braletro.Common;
using Braletro.Common.Exception;

using Caltenix.Web;
using Caltenix.Url;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Data;

namespace Braletro.WebSite.Blog.UserControl
{
    public partial class SideBar : System.Web.UI.UserControl
    {
        /// <summary>
        /// The hosting page cast to the blog page base, set in Page_Load; it stays null when the
        /// host is of another type.
        /// </summary>
        protected Braletro.Blog.Web.PageBase.Blog MyPage;

        /// <summary>
        /// One instance serves all four queries, so SortOrder and SortAsc set for one query carry
        /// over to the next call.
        /// </summary>
        private Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
        private Braletro.Article.BusinessRules.Article brPost = new Braletro.Article.BusinessRules.Article();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page is Braletro.Blog.Web.PageBase.Blog)
            {
                MyPage = (Braletro.Blog.Web.PageBase.Blog)Page;                
            }
            else
            {
                // The return right after reporting keeps the binding below from running on a page
                // of the wrong type.
                Braletro.Common.Web.Handler.Error("页面访问", Request.Url.ToString(), string.Empty, new Other("页面必须继承至Ruiao.Blog.Web.PageBase.Blog才允许使用该控件(SideBar.ascx)!"));
                return;
            }

            // The lists are queried and bound only on the first request, not on postbacks.
            if (!IsPostBack)
            {
                //最新博客
                rpNewBlog.DataSource = brBlog.LoadDataSet(-1, -1, 1, 0, 10);
                // This first query runs before any sort field is set, so it uses whatever order
                // the object starts with.
                rpNewBlog.DataBind();

                //访问最多的博客
                brBlog.SortOrder = "ViewCount";
                brBlog.SortAsc = false;
                // The arguments are the same five as in the first query; only the sort fields
                // differ between the four calls.
                rphvBlog.DataSource = brBlog.LoadDataSet(-1, -1, 1, 0, 10);
                rphvBlog.DataBind();

                //文章最多的博客
                brBlog.SortOrder = "PostCount";
                brBlog.SortAsc = false;
                rphpBlog.DataSource = brBlog.LoadDataSet(-1, -1, 1, 0, 10);
                rphpBlog.DataBind();

                //评论最多的博客
                brBlog.SortOrder = "CommentCount";
                brBlog.SortAsc = false;
                rphcBlog.DataSource = brBlog.LoadDataSet(-1, -1, 1, 0, 10);
                rphcBlog.DataBind();
            }
        }
    }
}
