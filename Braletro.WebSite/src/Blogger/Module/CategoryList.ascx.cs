/*
 * Sidebar module that lists the blog's article categories in a Repeater. For each data-bound item
 * it builds an icon image tag in IconHtml and keeps the row in MyCategoryData, so the item
 * template can read them.
 */
#region 调用命名空间
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.IO;
using Wuqi.Webdiyer;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Public.Web.ControlBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.ControlBase;
#endregion

namespace Braletro.WebSite.Blogger.Module {
  public class CategoryList : BloggerModule {
    #region Variables
    protected Repeater rpCategory;
    protected string IconHtml;
    protected DataRow MyCategoryData;
    #endregion

    #region Properties
    /// <summary>
    /// Defaults to a line break between entries when no value is set on the control.
    /// </summary>
    private string _SeparatorTemplate = "<br />";
    public string SeparatorTemplate {
      get {
        return _SeparatorTemplate;
      }
      set {
        _SeparatorTemplate = value;
      }
    }
    #endregion

    #region Page_Load
    protected void Page_Load(object sender, EventArgs e) {
      // A title set on the control is kept; only an empty one gets the default.
      if (string.IsNullOrEmpty(Title)) {
        Title = "日志分类";
      }

      Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();
      // Categories are loaded for the "Braletro.Article" module of the current blog.
      rpCategory.DataSource = brCategory.LoadDataSet("Braletro.Article", MyPage.MyBlogData.ID, -1, 0, -1);
      rpCategory.DataBind();

    }
    #endregion

    #region rpCategory_ItemCreated
    /// <summary>
    /// DataItem is null for header, footer and separator items, and for items rebuilt from view
    /// state, so the shared fields change only for bound data rows. They hold the latest item's
    /// values and are overwritten for each row.
    /// </summary>
    protected void rpCategory_ItemCreated(Object sender, RepeaterItemEventArgs e) {
      if (e.Item.DataItem != null) {
        MyCategoryData = ((DataRowView)(e.Item.DataItem)).Row;
        IconHtml = MyCategoryData["Icon"].ToString();
        if (!string.IsNullOrEmpty(IconHtml)) {
          // A non-empty Icon value is a file name under /Common/Images/Icon/. An empty value gives
          // no markup at all.
          IconHtml = "<img src=\"" + MyPage.AppUrl + "/Common/Images/Icon/" + IconHtml + "\" alt=\"\" class=\"Sidebar_Icon\" />";
        } else {
          IconHtml = string.Empty;
        }
      }
    }
    #endregion
  }
}
