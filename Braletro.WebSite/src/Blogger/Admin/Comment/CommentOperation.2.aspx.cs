/*
 * Runs a delete or approve action on one or more comments chosen by comma-separated IDs in the
 * request. Page_Load reads the module type, the action and the caller's permission. On first load
 * it also shows the selected comments for confirmation. btEnter_Click re-reads the IDs and action
 * from the request, performs the operation and shows a success page with three return links. Both
 * methods first pass the IDs to IsMyBlogComments.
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
using Braletro.Public.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.BusinessRules;
#endregion

namespace Braletro.WebSite.Blogger.Admin.Comment {
  public class CommentOperation : BloggerAdmin {
    #region Variables

    protected HtmlForm MainForm;
    protected Repeater rpComment;
    protected Button btEnter;

    //模块类
    protected ModuleType MyModuleType;

    //操作文本
    public string ActionText;

    #endregion

    /// <summary>
    /// Each check stops with Handler.Error and a return, so later steps never run on a bad request.
    /// ActionText and MyModuleType are set here, and btEnter_Click reads both on postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
      MyModuleType = ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
      if (MyModuleType == null) {
        Braletro.Common.Web.Handler.Error("系统错误", CurrentUrl, RedirectUrl, new Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
        return;
      }

      // Lower-casing makes the match case-insensitive, so "Delete" and "CHECKUP" are accepted; any
      // other value, including an absent one, is rejected.
      string Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();

      if (Action == "delete") {
        ActionText = "删除";
      } else if (Action == "checkup") {
        ActionText = "审核";
      } else {
        Braletro.Common.Web.Handler.Error("评论处理", CurrentUrl, RedirectUrl, new Exception("未知的操作请求！"));
        return;
      }
      MyTitle = ActionText + "评论";

      //权限检查
      bool[] isPower = new MemberGroup().PowerCheck(Member.MemberGroupID, MyModuleType.Comment_PowerBit);
      // Only the first element of the PowerCheck result decides access to this page.
      if (!isPower[0]) {
        Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Common.Exception.PowerCheck(MyModuleType.Comment_PowerBit));
        return;
      }

      if (!IsPostBack) {
        // The CommentID parameter is split on commas and passed to the converter with bounds
        // 1..int.MaxValue and fallback 0; for example "3,7" gives two IDs.
        int[] ID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CommentID", string.Empty).Split(new Char[] { ',' }), 1, int.MaxValue, 0);

        // An empty ID array is rejected before any data is read.
        if (ID.Length < 1) {
          Braletro.Common.Web.Handler.Error("评论" + ActionText, CurrentUrl, RedirectUrl, new Exception("评论ID错误！"));
          return;
        }

        //读取数据
        Braletro.Public.BusinessRules.Comment brComment = new Braletro.Public.BusinessRules.Comment();
        if (!IsMyBlogComments(ID)) {
          Braletro.Common.Web.Handler.Error("评论" + ActionText, CurrentUrl, RedirectUrl, new Exception("评论ID错误！"));
          return;
        }
        // The comment list is bound only on the first request; after a postback the Repeater keeps
        // its rows from view state.
        rpComment.DataSource = brComment.LoadDataSet(ID);
        rpComment.DataBind();
      }
    }

    protected void btEnter_Click(object sender, EventArgs e) {
      try {
        // The IDs and action come from the request again rather than from page state.
        int[] ID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CommentID", string.Empty).Split(new Char[] { ',' }), 1, int.MaxValue, 0);
        string Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();

        Braletro.Public.BusinessRules.Comment brComment = new Braletro.Public.BusinessRules.Comment();
        if (!IsMyBlogComments(ID)) {
          throw new Exception("评论ID错误！");
        }

        if (Action == "delete") {
          brComment.Delete(ID);
        } else if (Action == "checkup") {
          brComment.Checkup(ID);
        } else {
          // Return goes to the referring page when there is one, otherwise to RedirectUrl.
          Braletro.Common.Web.Handler.Error("评论" + ActionText, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("未知的操作请求！"));
          return;
        }

        string[] ReturnText = new string[3];
        string[] ReturnUrl = new string[3];
        ReturnText[0] = "返回评论管理";
        ReturnUrl[0] = MyBloggerUrl + "/Admin/Comment/CommentManage" + ExtensionName + "?ModuleTypeName=" + MyModuleType.TypeName;
        ReturnText[1] = "返回控制面板";
        ReturnUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
        ReturnText[2] = "返回博客首页";
        ReturnUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
        Braletro.Common.Web.Handler.Succeed("评论" + ActionText + "成功！", ReturnText, ReturnUrl);

      } catch (Exception ex) {
        // Any exception from the check or the data calls, including the thrown ID error, ends here
        // and returns the user to this page.
        Braletro.Common.Web.Handler.Error("评论" + ActionText, CurrentUrl, CurrentUrl, ex);
      }
    }
  }
}
