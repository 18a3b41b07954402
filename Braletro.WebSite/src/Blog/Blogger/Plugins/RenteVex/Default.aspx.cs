/*
 * Shows a blog's links, optionally filtered by a link category taken from the request, one pager
 * page at a time inside the blogger master page with the blog's sidebar. Page_Load binds the
 * category list, builds a heading from the chosen category, sizes the pager from the record count
 * and binds the current page's links, then LayoutLoad fills the sidebar. All of this happens only
 * on the first request; postbacks rely on the state the controls kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Braletro.Common;
using Braletro.Public.BusinessRules.WebPart;
using Braletro.Public.Entity;
using Braletro.Public.Common;
using Caltenix.Web;
using Caltenix.DataType;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blog.Blogger.Plugins.RenteVex
{
    public class Default : Braletro.Blog.Web.PageBase.Blogger
    {
        protected HtmlForm MainForm;
        protected Repeater rpLinkCategory;
        protected Repeater rpLink;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected PlaceHolder phSidebar;

        /// <summary>
        /// The master page must be assigned in PreInit; ASP.NET rejects changing it later in the
        /// page life cycle.
        /// </summary>
        protected void Page_PreInit(object sender, EventArgs e)
        {
            this.MasterPageFile = "~/" + SysType.GetPath("Blog") + "/Blogger/Blogger.master";
        }

        protected int CategoryID = 0;
        protected string MyCategoryNameHtml;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                CategoryID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, Int32.MaxValue, -1);

                Braletro.Blog.Plugins.RenteVex.BusinessRules.LinkCategory MyLinkCategory = new Braletro.Blog.Plugins.RenteVex.BusinessRules.LinkCategory();
                rpLinkCategory.DataSource = MyLinkCategory.LoadDataSet(MyBlogData.ID);
                rpLinkCategory.DataBind();

                MyCategoryNameHtml = "链接分类导航 >> ";
                // If LoadData returns null for this CategoryID, the heading ends with the fixed
                // text in the else branch instead of a category name.
                Braletro.Blog.Plugins.RenteVex.Entity.bgLinkCategory MyData = MyLinkCategory.LoadData(CategoryID);
                if (MyData != null)
                {
                    MyCategoryNameHtml += MyData.Name;
                }
                else
                {
                    MyCategoryNameHtml += "所有链接";
                }

                Braletro.Blog.Plugins.RenteVex.BusinessRules.Link MyLink = new Braletro.Blog.Plugins.RenteVex.BusinessRules.Link();
                Pager.RecordCount = MyLink.RecordCount(MyBlogData.ID, CategoryID);
                int PageIndex = Convert.ToInt32(
                                    Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty),
                                    1, Int32.MaxValue, 0
                                );
                // Only a value above 0 replaces the pager's current index; anything else keeps the
                // index the pager already has.
                if (PageIndex > 0 && PageIndex != Pager.CurrentPageIndex)
                {
                    Pager.CurrentPageIndex = PageIndex;
                }

                // The offset is (page − 1) × size: page 3 with a PageSize of 10 skips 30 records
                // and loads the next 10.
                rpLink.DataSource = MyLink.LoadDataSet(MyBlogData.ID, CategoryID
                    , (Pager.CurrentPageIndex - 1) * Pager.PageSize
                    , Pager.PageSize
                    );
                rpLink.DataBind();

                LayoutLoad();
            }
        }

        protected void LayoutLoad()
        {
            Layout MyLayout = new Layout();
            Braletro.Public.Common.WebPart MyWebPart = new Braletro.Public.Common.WebPart();

            // Layouts are looked up under the blog home page's key, not one for this page, and
            // when the blog has none the rows stored for ID 0 are used instead.
            List<wpLayout> WebPartList = MyLayout.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blog.Blogger.Default");
            if (WebPartList.Count < 1)
            {
                WebPartList = MyLayout.LoadDataList(0, "Braletro.WebSite.Blog.Blogger.Default");
            }
            foreach (wpLayout item in WebPartList)
            {
                string DescHtml = item.Layout;

                // Only the "sidebar" place is rendered; layouts for any other place are skipped
                // because this page has no container for them.
                switch (item.Place)
                {
                    case "sidebar":
                        MyWebPart.LoadPageLayout(this, phSidebar, DescHtml);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
