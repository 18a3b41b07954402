/*
 * Shows one page of blog-star entries in a repeater, with paging from an AspNetPager. On each
 * load, MyDataBind sets the pager's total from the business layer, reads the page number from the
 * URL and fetches only that page's rows. As the repeater builds each item, rpBlogStar_ItemCreated
 * loads the full blog record for that row into shared page fields.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Caltenix.DataType;

using Braletro.Blog.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Web;

namespace Braletro.WebSite.Blog
{
    public class BlogStar : Braletro.Blog.Web.PageBase.Blog
    {
        Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
        protected System.Data.DataRow drBlogStarData;
        protected bgBlog BlogStar_Data;

        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.Repeater rpBlogStar;
        protected Wuqi.Webdiyer.AspNetPager Pager;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            MyTitle = "浏览博客之星";
            MyDataBind();
        }

        protected void MyDataBind()
        {
            Braletro.Blog.BusinessRules.BlogStar myBlogStarPri = new Braletro.Blog.BusinessRules.BlogStar();
            Pager.RecordCount = myBlogStarPri.RecordCount(1);

            // A page number missing from the URL or outside 1..Int32.MaxValue gives 0, which
            // leaves the pager's current index as it is.
            int CurPageIndex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty), 1, Int32.MaxValue, 0);
            if (CurPageIndex > 0 && CurPageIndex != Pager.CurrentPageIndex)
            {
                Pager.CurrentPageIndex = CurPageIndex;
            }

            // Converts the 1-based page into a row offset: with page 3 and PageSize 20, it skips
            // 40 rows and takes 20.
            rpBlogStar.DataSource = myBlogStarPri.LoadDataSet(1, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpBlogStar.DataBind();
        }

        protected void rpBlogStar_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null for header, footer and separator items, and for items rebuilt from
            // view state, so only items bound to data here load a blog.
            if (e.Item.DataItem != null)
            {
                drBlogStarData = ((DataRowView)e.Item.DataItem).Row;
                // The fields are overwritten for every item and make one LoadData call per row, so
                // they hold only the row currently being built.
                BlogStar_Data = brBlog.LoadData((int)drBlogStarData["BlogID"]);
            }
        }
    }
}
