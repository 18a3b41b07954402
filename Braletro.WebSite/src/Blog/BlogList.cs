/*
 * Lists published blog posts one page at a time, optionally filtered by a Keyword request
 * parameter. Page_Load reads the keyword and builds a note for the heading. MyDataBind then counts
 * the matching posts for the pager and binds only the current page's rows to the repeater.
 */
using System;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blog
{
    public class BlogList : Braletro.Blog.Web.PageBase.Blog
    {
        protected System.Web.UI.HtmlControls.HtmlForm BlogList_MainForm;
        protected System.Web.UI.WebControls.Repeater rpBlogList;
        protected Wuqi.Webdiyer.AspNetPager Pager;

        protected string Keyword = string.Empty;
        protected string KeywordNote = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "博客列表";
            Keyword = Caltenix.Web.Request.ReadParamsString("Keyword", string.Empty);
            if (!string.IsNullOrEmpty(Keyword))
            {
                KeywordNote = "，标题中包含关键字：" + Keyword;
            }

            MyDataBind();
        }

        protected void MyDataBind()
        {
            Braletro.Blog.BusinessRules.Blog brArticle = new Braletro.Blog.BusinessRules.Blog();

            Pager.RecordCount = brArticle.RecordCount(-1, -1, (short)enumPostStatus.Normal, Keyword, false);
            int PageIndex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);
            // A requested index of 0 or below is ignored, so the pager keeps its own current
            // index.
            if (PageIndex > 0 && PageIndex != Pager.CurrentPageIndex)
            {
                Pager.CurrentPageIndex = PageIndex;
            }
            // Rows skipped are (page − 1) × PageSize. For example, page 3 with PageSize 10 skips
            // 20 rows and takes 10.
            rpBlogList.DataSource = brArticle.LoadDataSet(-1, -1, (short)enumPostStatus.Normal, Keyword, false, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpBlogList.DataBind();
        }
    }
}
