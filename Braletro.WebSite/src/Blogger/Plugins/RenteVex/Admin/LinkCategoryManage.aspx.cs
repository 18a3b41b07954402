/*
 * Admin page for a blog's link categories: a paged list, a form that adds a category, and a delete
 * action triggered by a query string. Page_Load runs the delete first when requested, fills the
 * icon and sort-order lists on first load, then rebinds the paged list on every request. Both
 * Delete and btSave_Click end in Handler.Succeed or Handler.Error with the same three return
 * links.
 */
#region 调用命名空间
using System;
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
using Braletro.Blog.Plugins.RenteVex.Common;
#endregion

namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Admin {
  public class LinkCategoryManage : BloggerAdmin {
    #region Variables
    protected HtmlForm MainForm;
    protected Repeater rpLinkCategory;
    protected AspNetPager Pager;
    protected DropDownList ddlIcon;
    protected TextBox tbName;
    protected CheckBox cbxShowImages;
    protected CheckBox cbxShowDescription;
    protected CheckBox cbxShowRating;
    protected CheckBox cbxShowUpdated;
    protected DropDownList ddlSortOrder;
    protected CheckBox cbxSortAsc;
    protected TextBox tbListLimit;
    protected Button btSave;
    protected string SortOrderText;
    #endregion

    #region Page_Load
    protected void Page_Load(object sender, EventArgs e) {
      MyTitle = "链接分类管理";

      string Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();
      // Delete runs before any binding and on every request that carries Action=delete, including
      // postbacks.
      if (Action == "delete") {
        Delete();
      }

      // The client script shows a preview of the chosen icon and hides it when the empty "no icon"
      // entry is picked.
      ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
      if (!IsPostBack) {
      ddlIcon.DataSource = Braletro.Common.Dictionary.Icon.Get();
      ddlIcon.DataTextField = "Key";
      ddlIcon.DataValueField = "Value";
      ddlIcon.DataBind();
      // Inserted after DataBind so it stays first, with an empty value meaning no icon.
      ddlIcon.Items.Insert(0, new ListItem("无图标", ""));
      ddlSortOrder.DataSource = Braletro.Blog.Plugins.RenteVex.Common.Dictionary.SortOrder.Get();
      // This list is bound the other way round from the icon list: the dictionary Value is shown
      // and its Key is stored.
      ddlSortOrder.DataTextField = "Value";
      ddlSortOrder.DataValueField = "Key";
      ddlSortOrder.DataBind();
      }

      MyDataBind(true);
    }
    #endregion

    #region MyDataBind
    /// <summary>
    /// Pass true to recount the records for the pager. Page changes pass false to reuse the stored
    /// count.
    /// </summary>
    protected void MyDataBind(bool ReloadRecordCount) {
      LinkCategory brLinkCategory = new LinkCategory();

      if (ReloadRecordCount) {
        Pager.RecordCount = brLinkCategory.RecordCount(MyBlogData.ID);
      }

      // The offset is counted from the 1-based page index. For example, page 3 with PageSize 10
      // skips 20 rows and reads up to 10.
      rpLinkCategory.DataSource = brLinkCategory.LoadDataSet(MyBlogData.ID, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
      rpLinkCategory.DataBind();
    }

    protected void Pager_PageChanged(Object src, EventArgs e) {
      MyDataBind(false);
    }
    #endregion

    #region btSave_Click
    protected void btSave_Click(object sender, EventArgs e) {
      try {
        LinkCategory brLinkCategory = new LinkCategory();
        // The list limit is converted within 0..32767 with fallback 0, which keeps it inside the
        // Int16 range.
        Int16 ListLimit = Caltenix.DataType.Convert.ToInt16(tbListLimit.Text, 0, 32767, 0);

        brLinkCategory.Add(MyBlogData.ID, tbName.Text, cbxShowImages.Checked, cbxShowDescription.Checked, cbxShowRating.Checked, cbxShowUpdated.Checked, cbxSortAsc.Checked, ddlSortOrder.SelectedValue, ddlIcon.SelectedValue, ListLimit);

        string[] ReturnText = new string[3];
        string[] ReturnUrl = new string[3];
        ReturnText[0] = "返回链接分类管理";
        ReturnUrl[0] = MyBloggerUrl + "/Plugins/RenteVex/Admin/LinkCategoryManage" + ExtensionName;
        ReturnText[1] = "返回控制面板";
        ReturnUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
        ReturnText[2] = "返回博客首页";
        ReturnUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
        Common.Web.Handler.Succeed("添加链接分类成功！", ReturnText, ReturnUrl);
      } catch (Exception ex) {
        Common.Web.Handler.Error("添加链接分类", CurrentUrl, CurrentUrl, ex);
      }
    }
    #endregion

    /// <summary>
    /// Rejects the request before deleting unless Token matches DeleteToken and the category exists
    /// and belongs to the current blog. Every failure is reported through the catch block.
    /// </summary>
    protected void Delete() {
      try {
        // A missing or invalid CategoryID becomes 0, which is below the lower bound of 1.
        Int32 CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);

        LinkCategory brLinkCategory = new LinkCategory();
        if (Caltenix.Web.Request.ReadParamsString("Token", string.Empty) != DeleteToken) {
          throw new Exception("删除链接分类的请求无效");
        }
        Braletro.Blog.Plugins.RenteVex.Entity.bgLinkCategory LinkCategoryData = brLinkCategory.LoadData(CategoryID);
        // The BlogID check stops one blog from deleting another blog's category by changing the ID
        // in the query string.
        if (LinkCategoryData == null || LinkCategoryData.BlogID != MyBlogData.ID) {
          throw new Exception("删除的链接分类不存在");
        }

        brLinkCategory.Delete(CategoryID);

        string[] ReturnText = new string[3];
        string[] ReturnUrl = new string[3];
        ReturnText[0] = "返回链接分类管理";
        ReturnUrl[0] = MyBloggerUrl + "/Plugins/RenteVex/Admin/LinkCategoryManage" + ExtensionName;
        ReturnText[1] = "返回控制面板";
        ReturnUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
        ReturnText[2] = "返回博客首页";
        ReturnUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
        Common.Web.Handler.Succeed("删除链接分类成功！", ReturnText, ReturnUrl);
      } catch (Exception ex) {
        Common.Web.Handler.Error("删除链接分类", CurrentUrl, CurrentUrl, ex);
      }
    }
  }
}
