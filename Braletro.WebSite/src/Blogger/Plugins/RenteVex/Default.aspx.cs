/*
 * Shows a blog's links by category with paging and builds the sidebar from the saved web-part
 * layout. On the first request Page_Load reads CategoryID, binds the category list, composes the
 * heading text, counts and pages that category's links, then calls LayoutLoad. LayoutLoad takes
 * the blog's own layout under the blogger home page key, or the global one under ID 0, and places
 * sidebar parts into phSidebar. All of this runs only when the request is not a postback, so
 * CategoryID and MyCategoryNameHtml keep their defaults on postbacks.
 */
#region 调用命名空间
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.Web;
using Caltenix.IO;
using Wuqi.Webdiyer;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Public.Web.ServerControl;
using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.BusinessRules.WebPart;
using Braletro.Public.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Plugins.RenteVex.BusinessRules;
using Braletro.Blog.Plugins.RenteVex.Entity;
#endregion

namespace Braletro.WebSite.Blogger.Plugins.RenteVex {
  public class Default : Braletro.Blog.Web.PageBase.Blogger {
    #region Variables
    protected HtmlForm MainForm;
    protected Repeater rpLinkCategory;
    protected Repeater rpLink;
    protected AspNetPager Pager;
    protected PlaceHolder phSidebar;
    protected int CategoryID;
    #region Html
    protected string MyCategoryNameHtml;
    #endregion
    #endregion
    #region Page_Load
    protected void Page_Load(object sender, EventArgs e) {
      if (!IsPostBack) {
        #region 数据读取
        #region 链接分类数据
        // A CategoryID that does not convert within 1 to int.MaxValue becomes -1, which is passed
        // unchanged to the link count and query.
        CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, -1);

        LinkCategory brLinkCategory = new LinkCategory();
        rpLinkCategory.DataSource = brLinkCategory.LoadDataSet(MyBlogData.ID);
        rpLinkCategory.DataBind();

        MyCategoryNameHtml = "链接分类导航 >> ";
        // When LoadData returns null the heading ends with the all-links text instead of a
        // category name.
        bgLinkCategory brLinkCategoryData = brLinkCategory.LoadData(CategoryID);
        if (brLinkCategoryData != null) {
          MyCategoryNameHtml += brLinkCategoryData.Name;
        } else {
          MyCategoryNameHtml += "所有链接";
        }
        #endregion
        #region 友情链接数据
        Link brLink = new Link();
        Pager.RecordCount = brLink.RecordCount(MyBlogData.ID, CategoryID);
        int pageindex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);
        if (pageindex > 0 && pageindex != Pager.CurrentPageIndex) {
          Pager.CurrentPageIndex = pageindex;
        }
        // Same offset arithmetic as the count uses: page 2 with PageSize 15 starts at row 15 and
        // takes 15.
        rpLink.DataSource = brLink.LoadDataSet(MyBlogData.ID, CategoryID, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
        rpLink.DataBind();
        #endregion
        #endregion

        #region 版面数据
        LayoutLoad();
        #endregion
      }
    }
    #endregion


    #region LayoutLoad
    protected void LayoutLoad() {
      // 版面布局
      Layout brLayout = new Layout();
      Braletro.Public.Common.WebPart cmWebPart = new Braletro.Public.Common.WebPart();

      // 分类
      List<wpLayout> wpLayoutList;
      wpLayoutList = brLayout.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blogger.Default");
      //若私有不存在，则读取全局
      if (wpLayoutList.Count < 1) {
        wpLayoutList = brLayout.LoadDataList(0, "Braletro.WebSite.Blogger.Default");
      }

      foreach (wpLayout MyData in wpLayoutList) {
        // Only the sidebar position is handled; layout rows for any other Place are skipped.
        switch (MyData.Place) {
          case "sidebar":
            cmWebPart.LoadPageLayout(this, phSidebar, MyData.Layout);
            break;
        }
      }
    }
    #endregion
  }
}
