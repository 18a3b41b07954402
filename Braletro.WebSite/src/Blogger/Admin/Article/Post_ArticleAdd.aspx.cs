/*
 * Lets a blogger write a new article post and either publish it or keep it as a draft. Page_Load
 * first checks the member group for power code 17 and stops with an error page when it is not
 * granted. On the first request it fills the state, channel, category and post-time lists with the
 * blog's defaults and the current time. Both buttons call PostAdd, which reads those controls
 * back, builds the post time, state and flags, and passes everything to the article rules' Add
 * method. It then shows a success page with three return links, or an error page if any step
 * throws.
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
using Braletro.Article.BusinessRules;
using Braletro.Article.Common;
using Braletro.Article.Common.Dictionary;
using Braletro.Blog.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Public.Common;
using Braletro.Blog.Web.PageBase;
using Braletro.WebSite.Blogger.Admin.UserControl;
#endregion

namespace Braletro.WebSite.Blogger.Admin.Article
{
 public class Post_ArticleAdd : BloggerAdmin
 {
  #region 控件变量
  protected HtmlForm MainForm;
  protected TextBox tbTitle;
  protected CheckBox cbxIsOriginal;
  protected CheckBox cbxLockTop;
  protected DropDownList ddlCategory;
  protected DropDownList ddlChannel;
  protected Braletro.WebSite.UserControl.HtmlEditor MyEditor;
  protected Button btAdd;
  protected Braletro.WebSite.Blogger.Admin.UserControl.Upload Upload1;
  protected TextBox tbExcerpt;
  protected Button btSave;
  protected TextBox tbTag;
  protected TextBox tbSourceName;
  protected TextBox tbSourceUrl;
  protected TextBox tbPingTarget;
  protected CheckBox cbxAutoPing;
  protected CheckBox cbxCommentStatus;
  protected CheckBox cbxPingStatus;
  protected TextBox tbPassword;
  protected TextBox tbName;
  protected RadioButtonList rblPostState;

  protected DropDownList ddlPostYear;
  protected DropDownList ddlPostMonth;
  protected DropDownList ddlPostDay;
  protected DropDownList ddlPostHours;
  protected DropDownList ddlPostMinutes;
  protected DropDownList ddlPostSeconds;
  #endregion  

  #region WebForm页面载入
  protected void Page_Load(object sender, EventArgs e)
  {
   MyTitle = "发表文章日志";
   // 权限验证
   Braletro.Public.BusinessRules.MemberGroup bcMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
   Boolean[] boolArrTempPowerValue = bcMemberGroup.PowerCheck(Member.MemberGroupID, new Int32[] { 17 });
   // PowerCheck returns one flag per requested code, so index 0 is the result for 17.
   if (!boolArrTempPowerValue[0])
   {
    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(17));
    return;
   }
   // The lists are filled only on the first request; on postback they keep the user's choices
   // through view state, and PostAdd reads those choices.
   if (!IsPostBack)
   {
    // 状态
    rblPostState.DataSource = Braletro.Article.Common.Dictionary.PostState.Get();
    rblPostState.DataValueField = "Key";
    rblPostState.DataTextField = "Value";
    rblPostState.DataBind();
    // Preselects state value 1 only if the dictionary contains it; otherwise no state starts
    // selected.
    if (rblPostState.Items.FindByValue("1") != null)
    {
     rblPostState.Items.FindByValue("1").Selected = true;
    }
    // 评论状态
    if (MyBlogData.CommentState == (short)CommentStates.NeedCheckLogin)
    {
     // The comment box starts checked only when the blog's CommentState is NeedCheckLogin; PostAdd
     // turns an unchecked box into comment flag 2.
     cbxCommentStatus.Checked = true;
    }
    else
    {
     cbxCommentStatus.Checked = false;
    }
    //
    Braletro.Public.BusinessRules.Channel bc_Channel = new Braletro.Public.BusinessRules.Channel();
    ddlChannel.DataSource = bc_Channel.LoadDataSet((Int16)1, (Int16)(-1), -1, -1);
    ddlChannel.DataTextField = "DisplayName";
    ddlChannel.DataValueField = "ID";
    ddlChannel.DataBind();
    // Selects the blog's own channel when it is in the list; otherwise the first channel stays
    // selected.
    if (ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()) != null)
    {
     ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()).Selected = true;
    }
    //
    Braletro.Public.BusinessRules.Category bc_Category = new Braletro.Public.BusinessRules.Category();
    ddlCategory.DataSource = bc_Category.LoadDataSet("Braletro.Article", MyBlogData.ID, -1, -1, -1);
    ddlCategory.DataTextField = "DisplayName";
    ddlCategory.DataValueField = "ID";
    ddlCategory.DataBind();
    // Value 0 stands for no category; it is inserted after DataBind, which replaces the items, and
    // it becomes the default selection.
    ddlCategory.Items.Insert(0, new ListItem("未分类", "0"));
    if (ddlCategory.Items.FindByValue(MyBlogData.DefaultCategory.ToString()) != null)
    {
     // The current selection is cleared first because a DropDownList throws when more than one
     // item is selected.
     ddlCategory.SelectedItem.Selected = false;
     ddlCategory.Items.FindByValue(MyBlogData.DefaultCategory.ToString()).Selected = true;
    }
    //
    DateTime now = DateTime.Now;
    // Adds 31 years, from the current year back to 30 years earlier; the first item, the current
    // year, is selected by default.
    for (Int32 i = 0; i <= 30; i++)
    {
     ddlPostYear.Items.Add(now.Year.ToString());
     now = now.AddYears(-1);
    }
     now= DateTime.Now;
     for (Int32 i = 1; i <= 12; i++)
     {
      ddlPostMonth.Items.Add(i.ToString());
     }
     // Items use unpadded numbers such as "5", matching int.ToString, so FindByValue finds today's
     // month, day, hour, minute and second.
     ddlPostMonth.Items.FindByValue(now.Month.ToString()).Selected = true;
     for (Int32 i = 1; i <= 31; i++)
     {
      ddlPostDay.Items.Add(i.ToString());
     }
     ddlPostDay.Items.FindByValue(now.Day.ToString()).Selected = true;
     for (Int32 i = 0; i <= 23; i++)
     {
      ddlPostHours.Items.Add(i.ToString());
     }
     ddlPostHours.Items.FindByValue(now.TimeOfDay.Hours.ToString()).Selected = true;
     for (Int32 i = 0; i <= 59; i++)
     {
      ddlPostMinutes.Items.Add(i.ToString());
     }
     ddlPostMinutes.Items.FindByValue(now.TimeOfDay.Minutes.ToString()).Selected = true;
     for (Int32 i = 0; i <= 59; i++)
     {
      ddlPostSeconds.Items.Add(i.ToString());
     }
     ddlPostSeconds.Items.FindByValue(now.TimeOfDay.Seconds.ToString()).Selected = true;
   }
  }
  #endregion
 
  #region btAdd_Click
  protected void btAdd_Click(object sender, EventArgs e)
  {
   // Publishes the post; its state comes from rblPostState.
   PostAdd(false);
  }
  #endregion

  #region btSave_Click
  protected void btSave_Click(object sender, EventArgs e)
  {
   // Saves the post as a draft; PostAdd forces state 5.
   PostAdd(true);
  }
  #endregion

  #region PostAdd 发布文章日志
  protected void PostAdd(Boolean SaveDraft)
  {
   try
   {
    Braletro.Article.BusinessRules.Article ArticleBLL = new Braletro.Article.BusinessRules.Article();
    // 过程变量
    Int32 int_CategoryID = Caltenix.DataType.Convert.ToInt32(ddlCategory.SelectedValue, 0, Int32.MaxValue, 0);
    // The no-category item yields category ID 0.
    Int32 int_ChannelID = Caltenix.DataType.Convert.ToInt32(ddlChannel.SelectedValue, 0, Int32.MaxValue, 0);
    Int16 int_PostTop = 0;
    Int16 int_PostState;
    Int16 int_PostCommentEnabled;
    Int16 int_PostPingEnabled;
    if (cbxLockTop.Checked)
    {
     int_PostTop = 1;
    }
    // Comment and ping flags are 1 when their box is checked and 2 when it is not.
    int_PostCommentEnabled = 1;
    int_PostPingEnabled = 1;
    if (!cbxCommentStatus.Checked)
    {
     int_PostCommentEnabled = 2;
    }
    if (!cbxPingStatus.Checked)
    {
     int_PostPingEnabled = 2;
    }
    Int32 PostYear = Int32.Parse(ddlPostYear.SelectedValue);
    Int32 PostMonth = Int32.Parse(ddlPostMonth.SelectedValue);
    // Clamps the day to the month's length, e.g. day 31 with February 2023 becomes 28, so the
    // string parsed below names a real date.
    Int32 PostDay = Math.Min(Int32.Parse(ddlPostDay.SelectedValue), DateTime.DaysInMonth(PostYear, PostMonth));
    // Builds text such as "2023-2-28 14:5:9" from the selected values and parses it.
    DateTime PostTime = DateTime.Parse(
     ddlPostYear.SelectedValue + "-" + ddlPostMonth.SelectedValue + "-" + PostDay.ToString()
     + " " + ddlPostHours.SelectedValue + ":" + ddlPostMinutes.SelectedValue + ":" + ddlPostSeconds.SelectedValue
     );
    string strPostType = "Article";
    // Drafts always get state 5; published posts take the selected state, converted with
    // PostState's MixValue, MaxValue and DefaultValue passed as the bounds and fallback.
    if (SaveDraft)
    {
     int_PostState = 5;
    }
    else
    {
     int_PostState = Caltenix.DataType.Convert.ToInt16(rblPostState.SelectedValue, Braletro.Article.Common.Dictionary.PostState.MixValue, Braletro.Article.Common.Dictionary.PostState.MaxValue, Braletro.Article.Common.Dictionary.PostState.DefaultValue);
    }
    String PostBody = GetBody();
    Boolean PostHasExcerpt = false;
    // The post is flagged as having an excerpt when one was typed, when the body exceeds 1000
    // characters, or when a password is set; e.g. a 1500-character body with no excerpt is
    // flagged.
    if (tbExcerpt.Text != String.Empty || PostBody.Length > 1000 || !String.IsNullOrEmpty(tbPassword.Text))
    {
     PostHasExcerpt = true;
    }
    // The argument order must follow Add's parameter list; the blog's title and MyBloggerUrl are
    // passed along with the post data.
    Int32 PostID = ArticleBLL.Add(int_ChannelID,
     MyBlogData.ID,
     int_CategoryID,
     Member,
     int_PostTop,
     int_PostState,
     int_PostCommentEnabled,
     int_PostPingEnabled,
     cbxAutoPing.Checked,
     tbName.Text,
     tbTitle.Text,
     tbTag.Text,
     strPostType,
     tbPassword.Text,
     tbPingTarget.Text,
     tbSourceName.Text,
     tbSourceUrl.Text,
     PostBody,
     tbExcerpt.Text,
     PostHasExcerpt,
     cbxIsOriginal.Checked,
     PostTime,
     MyBlogData.Title,
     MyBloggerUrl
     );
    #region 跳转链接
    // The three texts and URLs are paired by index and built from MyBloggerUrl and ExtensionName.
    String[] strArrHandlerText = new String[3];
    String[] strArrHandlerUrl = new String[3];
    strArrHandlerText[0] = "返回日志管理";
    strArrHandlerUrl[0] = MyBloggerUrl + "/Admin/Article/PostManage" + ExtensionName;
    strArrHandlerText[1] = "返回控制面板";
    strArrHandlerUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
    strArrHandlerText[2] = "返回博客首页";
    strArrHandlerUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
    #endregion
    Handler.Succeed("添加文章成功！", strArrHandlerText, strArrHandlerUrl);
   }
   catch (Exception ex)
   {
    // Any exception from parsing, conversion or Add ends here; the error page gets this page's URL
    // for both of its URLs.
    Handler.Error("添加文章", CurrentUrl, CurrentUrl, ex);
    return;
   }
  }
  #endregion

  #region GetBody 获取日志内容
  protected String GetBody()
  {
   // The post body is the editor's text; PostAdd reads it through this method.
   return MyEditor.Text;
  }
  #endregion
 }
}
