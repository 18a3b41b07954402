/*
 * Loads every site-wide setting into the form's controls on the first request and writes them all
 * back in one call when Save is clicked. Page_Load first checks that the administrator's member
 * group holds the OtherManageSetting power. Then, only on the initial request, it copies each
 * Config entry into a text box or check box, or binds a drop-down and selects the stored value.
 * The drop-downs are filled from a dictionary, the member-group list, the skin list or the
 * link-category list. On the save postback the same controls are read back, numeric fields are
 * converted to short or int, and Main.UpdateSystemSetting receives them by position. The outcome
 * is shown through Handler.Succeed or Handler.Error.
 */
using System;
using System.Configuration;
using System.Web;
using System.Collections.Generic;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Braletro.Public.Web.PageBase;

using Braletro.Blog.Web.PageBase;
using Caltenix.Web;
using Caltenix.DataType;
using Convert = Caltenix.DataType.Convert;
using BlogBuss=Braletro.Blog.BusinessRules;

namespace Braletro.WebSite.Public.Admin
{
    public partial class Setting :PublicAdmin
    {
        #region HTML服务器标记
        /// <summary>
        /// Each control below carries one setting: Page_Load fills it from the Config entry of the
        /// matching name and btSave_Click reads it back, so adding a setting needs a control here,
        /// a load line and an argument in the UpdateSystemSetting call.
        /// </summary>
        protected TextBox tbSiteName;
        protected TextBox tbSiteUrl;
        protected TextBox tbSystemName;
        protected TextBox tbAdminMail;
        protected TextBox tbKeyword;
        protected TextBox tbCopyright;
        /// <summary>
        /// Its items carry the skin's SkinPath as value, so the DefaultSkin setting stores a path
        /// rather than a skin name.
        /// </summary>
        protected DropDownList ddlDefaultSkin;
        protected DropDownList ddlState;
        protected DropDownList ddlMenuLinkID;
        protected DropDownList ddlFriendLinkID;
        /// <summary>
        /// Bound from the same PasswordEncode dictionary as ddlMemberPasswordEncode, but saved to
        /// the separate PasswordEncode setting.
        /// </summary>
        protected DropDownList ddlPasswordEncode;
        protected DropDownList ddlMemberPasswordEncode;
        protected DropDownList ddlDefaultTagState;
        protected TextBox tbDefaultTagRating;
        protected TextBox tbOnlineTimeOut;
        protected TextBox tbViewCountTimeSpan;
        protected CheckBox cbxCheckCodeByMemberRegister;
        protected CheckBox cbxCheckCodeByMemberLogin;
        protected CheckBox cbxAllowMemberRegister;
        protected DropDownList ddlDefaultGroupID;
        protected TextBox tbSendmailAddress;
        protected CheckBox cbxSendmailBySmtp;
        protected TextBox tbSmtpServer;
        protected TextBox tbSmtpAccount;
        protected TextBox tbSmtpPassword;
        protected CheckBox cbxIsHideUrl;
        protected CheckBox cbxIsPreviewImage;
        protected TextBox tbPreviewImageWidth;
        protected TextBox tbPreviewImageHeight;
        protected DropDownList ddlPreviewImageType;
        protected DropDownList ddlWatermark;
        protected TextBox tbWatermarkText;
        protected TextBox tbWatermarkFontSize;
        protected TextBox tbWatermarkFontColor;
        protected DropDownList ddlWatermarkFontName;
        protected TextBox tbWatermarkImageUrl;
        protected TextBox tbWatermarkAlpha;
        protected CheckBox cbxWatermarkCleanBg;
        protected TextBox tbWatermarkWidth;
        protected TextBox tbWatermarkHeight;
        protected DropDownList ddlWatermarkPlace;
        protected DropDownList ddlGuestUserGroupID;
        protected TextBox tbGuestLoginName;
        protected TextBox tbGuestDisplayName;
        protected CheckBox cbxNewBlogger;
        protected CheckBox cbxDefaultAllowMyDomainName;
        protected TextBox tbBloggerDomainName;
        protected TextBox tbBloggerPath;
        protected CheckBox cbxPostCheck;
        protected CheckBox cbxSearchBody;
        protected CheckBox cbxGuestComment;
        protected TextBox tbMaxBadWord;
        protected TextBox tbPostTimeSpan;
        protected TextBox tbCommentTimeSpan;
        protected TextBox tbPostMaxWord;
        protected TextBox tbCommentMaxWord;
        protected CheckBox cbxCheckCodeByComment;
        protected TextBox tbBloggerPageSize;
        protected TextBox tbPostPageSize;
        protected CheckBox cbxCommentDesc;
        protected Button btSave;
        #endregion

        #region 变量定义
        /// <summary>
        /// Filled from Braletro.Common.Config.GetNotes when the page object is built, which happens
        /// on every request, before Page_Load runs.
        /// </summary>
        protected Dictionary<string, string> ConfigNotes = Braletro.Common.Config.GetNotes();
        #endregion

        #region 页面事件处理
        /// <summary>
        /// Runs on every request, including the save postback, so the permission check always comes
        /// before btSave_Click; the form is filled only on the first request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {  
            MyTitle = "系统设置";
            // Only element 0 of the PowerCheck result is read, matching the single power,
            // bit 61 (system settings), passed in the array.
            if(!new MemberGroup().PowerCheck(AdminMember.MemberGroupID,new int[] {61})[0])
            {
                // The missing power is wrapped in a PowerCheck and passed as the error;
                // RedirectUrl is given as the third argument, whereas the save error passes
                // CurrentUrl in both places.
                Handler.Error(MyTitle,CurrentUrl,RedirectUrl,
                    new PowerCheck(61));
            }
            // Filling only when IsPostBack is false matters: Page_Load runs before the Save click
            // handler, so refilling on postback would overwrite the administrator's edits with the
            // stored values before they are read. The list items added by hand below also depend
            // on view state to be present again on postback.
            if(!IsPostBack)
            {
                // Config yields each setting as text; text boxes take it as is, with no check or
                // formatting.
                tbSiteName.Text = Config["SiteName"];
                tbSiteUrl.Text = Config["SiteUrl"];
                // Key becomes the item value and Value the shown text, so the stored
                // MemberPasswordEncode is matched against the dictionary keys.
                ddlMemberPasswordEncode.DataSource = Braletro.Common.Dictionary.PasswordEncode.Get();
                ddlMemberPasswordEncode.DataTextField = "Value";
                ddlMemberPasswordEncode.DataValueField = "Key";
                ddlMemberPasswordEncode.DataBind();
                // Selection pattern used for every drop-down here: when the stored value exists
                // among the items, the item currently reported as selected is unselected before
                // the stored one is marked, because a DropDownList with two selected items throws
                // when it renders. When the value is missing or the list is empty the block is
                // skipped and the first item stays shown, which a later save then writes back in
                // place of the old value.
                if(ddlMemberPasswordEncode.Items.FindByValue(Config["MemberPasswordEncode"])!=null)
                {
                    ddlMemberPasswordEncode.SelectedItem.Selected = false;
                    ddlMemberPasswordEncode.Items.FindByValue(Config["MemberPasswordEncode"]).Selected = true;
                }
                tbCopyright.Text = Config["Copyright"];
                tbDefaultTagRating.Text = Config["DefaultTagRating"];
                ddlDefaultTagState.DataSource = Braletro.Public.Common.Dictionary.TagState.Get();
                ddlDefaultTagState.DataTextField = "Value";
                ddlDefaultTagState.DataValueField = "Key";
                ddlDefaultTagState.DataBind();
                if(ddlDefaultTagState.Items.FindByValue(Config["DefaultTagState"])!=null)
                {
                    ddlDefaultTagState.SelectedItem.Selected = false;
                    ddlDefaultTagState.Items.FindByValue(Config["DefaultTagState"]).Selected = true;
                }
                tbOnlineTimeOut.Text = Config["OnlineTimeOut"];
                tbViewCountTimeSpan.Text = Config["ViewCountTimeSpan"];
                // Boolean.Parse accepts only "true" or "false", in any case and with surrounding
                // white space; other stored text throws FormatException and a null throws
                // ArgumentNullException, and since Page_Load has no try block the page fails
                // rather than going through Handler.Error.
                cbxCheckCodeByMemberRegister.Checked = Boolean.Parse(Config["CheckCodeByMemberRegister"]);
                cbxCheckCodeByMemberLogin.Checked = Boolean.Parse(Config["CheckCodeByMemberLogin"]);
                cbxAllowMemberRegister.Checked = Boolean.Parse(Config["AllowMemberRegister"]);
                // Items show the group Name and carry its ID; the same list is loaded again by a
                // separate query for the guest group further down.
                ddlDefaultGroupID.DataSource = new MemberGroup().LoadDataSet((short)-1,-1,-1);
                ddlDefaultGroupID.DataTextField = "Name";
                ddlDefaultGroupID.DataValueField = "ID";
                ddlDefaultGroupID.DataBind();
                if(ddlDefaultGroupID.Items.FindByValue(Config["DefaultGroupID"])!=null)
                {
                    ddlDefaultGroupID.SelectedItem.Selected = false;
                    ddlDefaultGroupID.Items.FindByValue(Config["DefaultGroupID"]).Selected = true;
                }
                tbSendmailAddress.Text = Config["SendmailAddress"];
                cbxSendmailBySmtp.Checked = Boolean.Parse(Config["SendmailBySmtp"]);
                tbSmtpServer.Text = Config["SmtpServer"];
                tbSmtpAccount.Text = Config["SmtpAccount"];
                tbSmtpPassword.Text = Config["SmtpPassword"];
                cbxIsHideUrl.Checked = Boolean.Parse(Config["IsHideUrl"]);
                cbxIsPreviewImage.Checked = Boolean.Parse(Config["IsPreviewImage"]);
                tbPreviewImageWidth.Text = Config["PreviewImageWidth"];
                tbPreviewImageHeight.Text = Config["PreviewImageHeight"];


                
                // The two preview modes are fixed in code with values "1" and "2"; the stored
                // PreviewImageType must equal one of these strings exactly, so a value such as
                // "01" would not be matched.
                ddlPreviewImageType.Items.Add(new ListItem("按比例缩小","1"));
                ddlPreviewImageType.Items.Add(new ListItem("固定尺寸","2"));
                if(ddlPreviewImageType.Items.FindByValue(Config["PreviewImageType"])!=null)
                {
                    ddlPreviewImageType.SelectedItem.Selected = false;
                    ddlPreviewImageType.Items.FindByValue(Config["PreviewImageType"]).Selected = true;
                }


                // Watermark kinds use values "1" to "3"; the text settings and the image settings
                // below are both loaded whichever kind is stored.
                ddlWatermark.Items.Add(new ListItem("无水印","1"));
                ddlWatermark.Items.Add(new ListItem("文字水印","2"));
                ddlWatermark.Items.Add(new ListItem("图片水印","3"));
                if(ddlWatermark.Items.FindByValue(Config["Watermark"])!=null)
                {
                    ddlWatermark.SelectedItem.Selected = false;
                    ddlWatermark.Items.FindByValue(Config["Watermark"]).Selected = true;
                }

                tbWatermarkText.Text = Config["WatermarkText"];
                tbWatermarkFontSize.Text = Config["WatermarkFontSize"];
                tbWatermarkFontColor.Text = Config["WatermarkFontColor"];
                // No text or value field is named, so each item's text and value are the string
                // form of the corresponding font entry, and WatermarkFontName is matched against
                // that string.
                ddlWatermarkFontName.DataSource = Braletro.Common.Dictionary.Fonts.Get();
                ddlWatermarkFontName.DataBind();
                if(ddlWatermarkFontName.Items.FindByValue(Config["WatermarkFontName"])!=null)
                {
                    ddlWatermarkFontName.SelectedItem.Selected = false;
                    ddlWatermarkFontName.Items.FindByValue(Config["WatermarkFontName"]).Selected = true;
                }
                tbWatermarkImageUrl.Text = Config["WatermarkImageUrl"];
                tbWatermarkAlpha.Text = Config["WatermarkAlpha"];
                tbWatermarkWidth.Text = Config["WatermarkWidth"];
                tbWatermarkHeight.Text = Config["WatermarkHeight"];
                cbxWatermarkCleanBg.Checked = Boolean.Parse(Config["WatermarkCleanBg"]);


                // Five fixed positions with values "1" to "5", saved later as the short
                // theWatermarkPlace.
                ddlWatermarkPlace.Items.Add(new ListItem("左上","1"));
                ddlWatermarkPlace.Items.Add(new ListItem("左下","2"));
                ddlWatermarkPlace.Items.Add(new ListItem("右上","3"));
                ddlWatermarkPlace.Items.Add(new ListItem("右下","4"));
                ddlWatermarkPlace.Items.Add(new ListItem("居中","5"));
                if(ddlWatermarkPlace.Items.FindByValue(Config["WatermarkPlace"])!=null)
                {
                    ddlWatermarkPlace.SelectedItem.Selected = false;
                    ddlWatermarkPlace.Items.FindByValue(Config["WatermarkPlace"]).Selected = true;
                }
                // Same group list as ddlDefaultGroupID, queried again on a new MemberGroup
                // instance.
                ddlGuestUserGroupID.DataSource = new MemberGroup().LoadDataSet((short)-1,-1,-1);
                ddlGuestUserGroupID.DataTextField = "Name";
                ddlGuestUserGroupID.DataValueField = "ID";
                ddlGuestUserGroupID.DataBind();
                if(ddlGuestUserGroupID.Items.FindByValue(Config["GuestUserGroupID"])!=null)
                {
                    ddlGuestUserGroupID.SelectedItem.Selected = false;
                    ddlGuestUserGroupID.Items.FindByValue(Config["GuestUserGroupID"]).Selected = true;
                }


                tbGuestLoginName.Text = Config["GuestLoginName"];
                tbGuestDisplayName.Text = Config["GuestDisplayName"];
                tbSystemName.Text = Config["SystemName"];
                tbBloggerPath.Text = Config["BloggerPath"];
                ddlPasswordEncode.DataSource = Braletro.Common.Dictionary.PasswordEncode.Get();
                ddlPasswordEncode.DataTextField = "Value";
                ddlPasswordEncode.DataValueField = "Key";
                ddlPasswordEncode.DataBind();
                if(ddlPasswordEncode.Items.FindByValue(Config["PasswordEncode"])!=null)
                {
                    ddlPasswordEncode.SelectedItem.Selected = false;
                    ddlPasswordEncode.Items.FindByValue(Config["PasswordEncode"]).Selected = true;
                }
                tbAdminMail.Text = Config["AdminMail"];
                tbKeyword.Text = Config["Keyword"];



                // The SySkin flag is set to false on this instance before LodaDataSet is called;
                // the items show SkinName and carry SkinPath.
                BlogBuss.Skin theSkin = new BlogBuss.Skin();
                theSkin.SySkin = false;
                ddlDefaultSkin.DataSource = theSkin.LodaDataSet(-1,-1);
                ddlDefaultSkin.DataTextField = "SkinName";
                ddlDefaultSkin.DataValueField = "SkinPath";
                ddlDefaultSkin.DataBind();
                if(ddlDefaultSkin.Items.FindByValue(Config["DefaultSkin"])!=null)
                {
                    ddlDefaultSkin.SelectedItem.Selected = false;
                    ddlDefaultSkin.Items.FindByValue(Config["DefaultSkin"]).Selected = true;
                }


                // Site state options come from the blog dictionary; on save the value is converted
                // with a lower bound of 1, unlike most other fields.
                ddlState.DataSource = Braletro.Blog.Common.Dictionary.SystemState.Get();
                ddlState.DataTextField = "Value";
                ddlState.DataValueField = "Key";
                ddlState.DataBind();
                if(ddlState.Items.FindByValue(Config["State"])!=null)
                {
                    ddlState.SelectedItem.Selected = false;
                    ddlState.Items.FindByValue(Config["State"]).Selected = true;
                }
                cbxNewBlogger.Checked = Boolean.Parse(Config["NewBlogger"]);
                cbxPostCheck.Checked = Boolean.Parse(Config["PostCheck"]);
                cbxSearchBody.Checked = Boolean.Parse(Config["SearchBody"]);
                cbxGuestComment.Checked = Boolean.Parse(Config["GuestComment"]);
                tbMaxBadWord.Text = Config["MaxBadWord"];
                tbPostTimeSpan.Text = Config["PostTimeSpan"];
                tbCommentTimeSpan.Text = Config["CommentTimeSpan"];
                tbPostMaxWord.Text = Config["PostMaxWord"];
                tbCommentMaxWord.Text = Config["CommentMaxWord"];
                cbxCheckCodeByComment.Checked = Boolean.Parse(Config["CheckCodeByComment"]);
                tbBloggerPageSize.Text = Config["BloggerPageSize"];
                tbPostPageSize.Text = Config["PostPageSize"];
                cbxCommentDesc.Checked = Boolean.Parse(Config["CommentDesc"]);



                // Menu links and friend links choose from the same link categories, each bound
                // from its own LoadDataSet call; on save both IDs are converted as int with a
                // lower bound of 1.
                ddlMenuLinkID.DataSource = new LinkCategory().LoadDataSet();
                ddlMenuLinkID.DataTextField = "Name";
                ddlMenuLinkID.DataValueField = "ID";
                ddlMenuLinkID.DataBind();
                if(ddlMenuLinkID.Items.FindByValue(Config["MenuLinkID"])!=null)
                {
                    ddlMenuLinkID.SelectedItem.Selected = false;
                    ddlMenuLinkID.Items.FindByValue(Config["MenuLinkID"]).Selected = true;
                }


                ddlFriendLinkID.DataSource = new LinkCategory().LoadDataSet();
                ddlFriendLinkID.DataTextField = "Name";
                ddlFriendLinkID.DataValueField = "ID";
                ddlFriendLinkID.DataBind();
                if(ddlFriendLinkID.Items.FindByValue(Config["FriendLinkID"])!=null)
                {
                    ddlFriendLinkID.SelectedItem.Selected = false;
                    ddlFriendLinkID.Items.FindByValue(Config["FriendLinkID"]).Selected = true;
                }
                cbxDefaultAllowMyDomainName.Checked = Boolean.Parse(Config["DefaultAllowMyDomainName"]);
                tbBloggerDomainName.Text = Config["BloggerDomainName"];
            }
        }

        /// <summary>
        /// Reads every control, converts the numeric ones and hands all values to
        /// Main.UpdateSystemSetting in a single call, then shows a success page with two return
        /// links; any exception on the way goes to Handler.Error instead.
        /// </summary>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                string theSiteName = tbSiteName.Text;
                // Every numeric field goes through the aliased Caltenix Convert.ToInt16 with a
                // lower bound, Int16.MaxValue and -1; the lower bound is 1 for tag state and site
                // state and 0 elsewhere. The result is used as is, so whatever the call yields for
                // empty or non-numeric text is what gets stored, and values above 32767 do not fit
                // a short.
                short theDefaultTagState = Convert.ToInt16(ddlDefaultTagState.SelectedValue,1,Int16.MaxValue,-1);
                short theDefaultTagRating = Convert.ToInt16(tbDefaultTagRating.Text,0,Int16.MaxValue,-1);
                short theOnlineTimeOut = Convert.ToInt16(tbOnlineTimeOut.Text,0,Int16.MaxValue,-1);
                short theViewCountTimeSpan = Convert.ToInt16(tbViewCountTimeSpan.Text,0,Int16.MaxValue,-1);
                // Group IDs come from the selected item's value, which is the ID column bound in
                // Page_Load.
                short theDefaultGroupID = Convert.ToInt16(ddlDefaultGroupID.SelectedValue,0,Int16.MaxValue,-1);
                short thePreviewImageWidth = Convert.ToInt16(tbPreviewImageWidth.Text,0,Int16.MaxValue,-1);
                short thePreviewImageHeight = Convert.ToInt16(tbPreviewImageHeight.Text,0,Int16.MaxValue,-1);
                short thePreviewImageType = Convert.ToInt16(ddlPreviewImageType.SelectedValue,0,Int16.MaxValue,-1);
                short theWatermark = Convert.ToInt16(ddlWatermark.SelectedValue,0,Int16.MaxValue,-1);
                short theWatermarkFontSize = Convert.ToInt16(tbWatermarkFontSize.Text,0,Int16.MaxValue,-1);
                short theWatermarkAlpha = Convert.ToInt16(tbWatermarkAlpha.Text,0,Int16.MaxValue,-1);
                short theWatermarkWidth = Convert.ToInt16(tbWatermarkWidth.Text,0,Int16.MaxValue,-1);
                short theWatermarkHeight = Convert.ToInt16(tbWatermarkHeight.Text,0,Int16.MaxValue,-1);
                short theWatermarkPlace = Convert.ToInt16(ddlWatermarkPlace.SelectedValue,0,Int16.MaxValue,-1);
                short theGuestUserGroupID = Convert.ToInt16(ddlGuestUserGroupID.SelectedValue,0,Int16.MaxValue,-1);
                short theState = Convert.ToInt16(ddlState.SelectedValue,1,Int16.MaxValue,-1);
                short theMaxBadWord = Convert.ToInt16(tbMaxBadWord.Text,0,Int16.MaxValue,-1);
                short thePostTimeSpan = Convert.ToInt16(tbPostTimeSpan.Text,0,Int16.MaxValue,-1);
                short theCommentTimeSpan = Convert.ToInt16(tbCommentTimeSpan.Text,0,Int16.MaxValue,-1);
                short thePostMaxWord = Convert.ToInt16(tbPostMaxWord.Text,0,Int16.MaxValue,-1);
                short theCommentMaxWord = Convert.ToInt16(tbCommentMaxWord.Text,0,Int16.MaxValue,-1);
                short theBloggerPageSize = Convert.ToInt16(tbBloggerPageSize.Text,0,Int16.MaxValue,-1);
                short thePostPageSize = Convert.ToInt16(tbPostPageSize.Text,0,Int16.MaxValue,-1);
                // Link category IDs are converted to int, not short, with a lower bound of 1.
                int theMenuLinkID = Convert.ToInt32(ddlMenuLinkID.SelectedValue,1,Int32.MaxValue,-1);
                int theFriendLinkID = Convert.ToInt32(ddlFriendLinkID.SelectedValue,1,Int32.MaxValue,-1);
                bool theDefaultAllowMyDomainName = cbxDefaultAllowMyDomainName.Checked;
                string theBloggerDomainName = tbBloggerDomainName.Text;
                string theSiteUrl = tbSiteUrl.Text;



                // UpdateSystemSetting takes its arguments by position, and many neighbours are
                // shorts, bools or strings of the same type. Swapping two of them still compiles
                // and saves one setting under another's name, so the order here must follow the
                // method's parameter list.
                Main TheMain = new Main();
                TheMain.UpdateSystemSetting(theSiteName
                    ,theSiteUrl
                    ,ddlMemberPasswordEncode.SelectedValue
                    ,tbCopyright.Text
                    ,theDefaultTagState
                    ,theDefaultTagRating
                    ,theOnlineTimeOut
                    ,theViewCountTimeSpan
                    ,cbxCheckCodeByMemberRegister.Checked
                    ,cbxCheckCodeByMemberLogin.Checked
                    ,cbxAllowMemberRegister.Checked
                    ,theDefaultGroupID
                    ,tbSendmailAddress.Text
                    ,cbxSendmailBySmtp.Checked
                    ,tbSmtpServer.Text
                    ,tbSmtpAccount.Text
                    ,tbSmtpPassword.Text
                    ,cbxIsHideUrl.Checked
                    ,cbxIsPreviewImage.Checked
                    ,thePreviewImageWidth
                    ,thePreviewImageHeight
                    ,thePreviewImageType
                    ,theWatermark
                    ,tbWatermarkText.Text
                    ,theWatermarkFontSize
                    ,tbWatermarkFontColor.Text
                    ,ddlWatermarkFontName.SelectedValue
                    ,tbWatermarkImageUrl.Text
                    ,theWatermarkAlpha
                    ,cbxWatermarkCleanBg.Checked
                    ,theWatermarkWidth
                    ,theWatermarkHeight
                    ,theWatermarkPlace
                    ,theGuestUserGroupID
                    ,tbGuestLoginName.Text
                    ,tbGuestDisplayName.Text
                    ,tbSystemName.Text
                    ,theDefaultAllowMyDomainName
                    ,theBloggerDomainName
                    ,tbBloggerPath.Text
                    ,ddlPasswordEncode.SelectedValue
                    ,tbAdminMail.Text
                    ,tbKeyword.Text
                    ,ddlDefaultSkin.SelectedValue
                    ,theState
                    ,cbxNewBlogger.Checked
                    ,cbxPostCheck.Checked
                    ,cbxSearchBody.Checked
                    ,cbxGuestComment.Checked
                    ,theMaxBadWord
                    ,thePostTimeSpan
                    ,theCommentTimeSpan
                    ,thePostMaxWord
                    ,theCommentMaxWord
                    ,cbxCheckCodeByComment.Checked
                    ,theBloggerPageSize
                    ,thePostPageSize
                    ,cbxCommentDesc.Checked
                    ,theMenuLinkID
                    ,theFriendLinkID);
                // txt and link are parallel arrays: entry i of txt is the label for the address in
                // entry i of link, here the settings page and the admin home page.
                string[] txt = new string[2];
                string[] link = new string[2];
                txt[0] = "返回系统设置";    link[0] = AppUrl + "/Admin/Setting" + ExtensionName;
                txt[1] = "返回公共框架管理首页";    link[1] = AppUrl + "/Admin/Default" + ExtensionName;
                // Reached only when UpdateSystemSetting returned without throwing.
                Handler.Succeed("修改系统设置成功！",txt,link);
            }
            catch(System.Exception theException)
            {
                // Catches failures from any conversion or from UpdateSystemSetting; both address
                // arguments are CurrentUrl.
                Handler.Error("修改系统设置",CurrentUrl,CurrentUrl,theException);
            }
        }
        #endregion
    }
}
