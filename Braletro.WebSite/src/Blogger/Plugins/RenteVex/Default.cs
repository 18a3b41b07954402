/*
 * Link-directory page of a blog. On first load it lists the blog's link categories, builds a
 * heading naming the chosen category, and shows one page of links filtered by the CategoryID
 * request parameter. It then fills the sidebar from the blog's saved web-part layout. Everything
 * sits inside the IsPostBack check, so all of this happens only on the initial request.
 */
using System;
using System.Collections.Generic;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Plugins.RenteVex.BusinessRules;
using Braletro.Blog.Plugins.RenteVex.Entity;
using Braletro.Common;
using Braletro.Public.BusinessRules.WebPart;
using Braletro.Public.Common;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Blogger.Plugins.RenteVex
{
    public class Default : Braletro.Blog.Web.PageBase.Blogger
    {
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.Repeater rpLinkCategory;
        protected System.Web.UI.WebControls.Repeater rpLink;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected System.Web.UI.WebControls.PlaceHolder phSidebar;

        protected int CategoryID;
        protected string MyCategoryNameHtml;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The same CategoryID, including the fallback given as the last argument, drives
                // the heading lookup and both link queries.
                CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, -1);
                LinkCategory brLinkCategory = new LinkCategory();
                rpLinkCategory.DataSource = brLinkCategory.LoadDataSet(MyBlogData.ID);
                rpLinkCategory.DataBind();

                MyCategoryNameHtml = "链接分类导航 >> ";

                bgLinkCategory entLinkCategory = brLinkCategory.LoadData(CategoryID);
                // When no matching category is found, the heading shows the all-links label in
                // place of a name.
                if (entLinkCategory != null)
                {
                    MyCategoryNameHtml += entLinkCategory.Name;
                }
                else
                {
                    MyCategoryNameHtml += "所有链接";
                }

                Link brLink = new Link();

                Pager.RecordCount = brLink.RecordCount(MyBlogData.ID, CategoryID);
                int PageIndex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);
                if (PageIndex > 0 && PageIndex != Pager.CurrentPageIndex)
                {
                    Pager.CurrentPageIndex = PageIndex;
                }
                // Skip is (page − 1) × PageSize. For example, page 2 with a page size of 15 skips
                // 15 links and takes the next 15.
                rpLink.DataSource = brLink.LoadDataSet(MyBlogData.ID, CategoryID, (Pager.CurrentPageIndex - 1) *
                    Pager.PageSize, Pager.PageSize);
                rpLink.DataBind();

                LayoutLoad();
            }
        }


        protected void LayoutLoad()
        {
            Layout brLayout = new Layout();
            WebPart wp = new WebPart();
            // Layout rows are keyed by the blog's default-page name, and ID 0 supplies them when
            // the blog has none of its own.
            List<wpLayout> reLayout = brLayout.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blogger.Default");
            if (reLayout.Count < 1)
            {
                reLayout = brLayout.LoadDataList(0, "Braletro.WebSite.Blogger.Default");
            }
            foreach (wpLayout entLayout in reLayout)
            {
                // Only the sidebar place is rendered, into phSidebar; layout rows for any other
                // place are ignored.
                switch (entLayout.Place)
                {
                    case "sidebar":
                        wp.LoadPageLayout(this, phSidebar, entLayout.Layout);
                        break;
                    default:
                        break;
                }
            }

        }
    }
}
