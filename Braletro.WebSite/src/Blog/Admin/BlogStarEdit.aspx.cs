/*
 * Lets an administrator edit one blog star record's image, notes and valid flag. Page_Load runs on
 * every request, postbacks included, and checks that the admin's member group holds power 89
 * before doing anything else. On the first request it reads BlogStarID from the request, loads
 * that record and copies its fields into the controls. btSave_Click reads the same ID again,
 * writes the control values back through BlogStar.Update, and shows links back to the blog star
 * manage page and the admin home. Any exception during the save goes to Handler.Error.
 */
#region 引用命名
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common.Web;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
#endregion

namespace Braletro.WebSite.Blog.Admin
{
 public class BlogStarEdit : BlogAdmin
 {
  #region 控件变量
  protected TextBox tbImage;
  protected TextBox tbNotes;
  protected CheckBox cbxIsValid;
  protected Button btSave;
  /// <summary>
  /// Assigned only on the first request, so it is null during postbacks such as the save click.
  /// </summary>
  protected bgBlog MyBlogEntity;
  #endregion

  #region Page_Load
  protected void Page_Load(object sender, EventArgs e)
  {
   MyTitle = "修改博客之星的申请资料";
   // 过程变量
   Braletro.Public.BusinessRules.MemberGroup bcMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
   // Only power 89 is requested, so the first flag is the one checked.
   Boolean[] boolArrPowerCheck = bcMemberGroup.PowerCheck(AdminMember.MemberGroupID, new Int32[] { 89 });
   if (!boolArrPowerCheck[0])
   {
    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(89));
    return;
   }
   // Fields are filled only on the first request, so the edits posted back are not overwritten
   // before btSave_Click reads them.
   if (!IsPostBack)
   {
    Int32 n = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BlogStarID", String.Empty), 1, Int32.MaxValue, 0);
    Braletro.Blog.BusinessRules.BlogStar BrBlogStar = new Braletro.Blog.BusinessRules.BlogStar();
    bgBlogStar BlogStarEntity = BrBlogStar.LoadData(n);
    if (BlogStarEntity == null)
    {
     Handler.Error("编辑博客之星", CurrentUrl, CurrentUrl, new Exception("数据不存在"));
     return;
    }
    MyBlogEntity = new Braletro.Blog.BusinessRules.Blog().LoadData(BlogStarEntity.BlogID);
    tbImage.Text = BlogStarEntity.Image;
    tbNotes.Text = BlogStarEntity.Notes;
    cbxIsValid.Checked = BlogStarEntity.IsValid;
   }
  }
  #endregion

  #region btSave_Click
  protected void btSave_Click(object sender, EventArgs e)
  {
   try
   {
    // The ID is read from the request again because nothing kept it from the first load.
    Int32 n = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BlogStarID", String.Empty), 1, Int32.MaxValue, 0);
    Braletro.Blog.BusinessRules.BlogStar BrBlogStar = new Braletro.Blog.BusinessRules.BlogStar();
    BrBlogStar.Update(n, tbImage.Text, tbNotes.Text, cbxIsValid.Checked);
    #region 返回信息
    String[] strArrHandlerText = new String[2];
    String[] strArrHandlerUrl = new String[2];
    strArrHandlerText[0] = "返回博客之星管理";
    strArrHandlerUrl[0] = AppUrl + "/Admin/Blogger/BlogStarManage" + ExtensionName;
    strArrHandlerText[1] = "返回博客管理首页";
    strArrHandlerUrl[1] = AppUrl + "/Admin/Default" + ExtensionName;
    #endregion
    Handler.Succeed("修改博客之星设置成功！", strArrHandlerText, strArrHandlerUrl);
   }
   catch (Exception ex)
   {
    Handler.Error("修改博客之星设置", CurrentUrl, RedirectUrl, ex);
    return;
   }
  }
  #endregion
 }
}
