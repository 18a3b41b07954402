/*
 * Loads the site-wide settings from Config into a form of text boxes, check boxes and drop-down
 * lists, and saves the edited form in one call to Main.UpdateSystemSetting. Page_Load checks the
 * admin's group against power code 61 on every request. It fills the controls only on the first,
 * non-postback load, so at save time they hold the admin's edits rather than the stored values.
 * The drop-down lists are bound to dictionaries, member groups, skins or link categories, or
 * filled with fixed numbered items, and the stored value is preselected when it is among the
 * items. The save handler converts the numeric fields to short or int and passes every setting by
 * position.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

using Braletro.Public.Web.PageBase;
using Caltenix.Web;
using Caltenix.DataType;

using Braletro.Common;
using Braletro.Public.BusinessRules;
using Braletro.Blog.BusinessRules;

using Convert = Caltenix.DataType.Convert;
using Exception = System.Exception;

namespace Braletro.WebSite.Public.Admin
{
    /// <summary>
    /// ASP.NET assigns each protected control field from the control with the same ID. Each control
    /// edits one setting, whose key is read in Page_Load and whose value is passed in btSave_Click.
    /// </summary>
    public class Setting : PublicAdmin
    {
        protected TextBox tbSiteName;
        protected TextBox tbSiteUrl;
        protected TextBox tbSystemName;
        protected TextBox tbAdminMail;
        protected TextBox tbKeyword;
        protected TextBox tbCopyright;
        protected DropDownList ddlDefaultSkin;
        protected DropDownList ddlState;
        protected DropDownList ddlMenuLinkID;
        protected DropDownList ddlFriendLinkID;
        /// <summary>
        /// ddlPasswordEncode and ddlMemberPasswordEncode are bound to the same PasswordEncode list
        /// but store two separate settings, PasswordEncode and MemberPasswordEncode.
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
        protected CheckBox cbxAllowUTFName;
        protected Button btSave;

        /// <summary>
        /// The field initializer runs when the control instance is created, which happens on every
        /// request and before Page_Load.
        /// </summary>
        protected Dictionary<string, string> ConfigNotes = Config.GetNotes();

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "系统设置";

            // This check also runs on postbacks, and in the page lifecycle Load comes before the
            // btSave click event, so it runs before every save.
            bool[] check = new MemberGroup().PowerCheck(AdminMember.MemberGroupID, 61);
            if (!check[0])
            {
                Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(61));
                return;
            }

            // Controls are filled only on the first request. On a postback ASP.NET restores their
            // posted values and list items, and refilling them here would overwrite the admin's
            // edits before btSave_Click reads them.
            if (!IsPostBack)
            {
                // Plain text settings are copied exactly as stored, and btSave_Click passes the
                // same text back without conversion.
                tbSiteName.Text = Config["SiteName"];
                tbSiteUrl.Text = Config["SiteUrl"];

                // With Value as the text field and Key as the value field, each entry shows its
                // Value as the label and posts its Key, so the setting stores the key.
                ddlMemberPasswordEncode.DataSource = Dictionary.PasswordEncode.Get();
                ddlMemberPasswordEncode.DataTextField = "Value";
                ddlMemberPasswordEncode.DataValueField = "Key";
                ddlMemberPasswordEncode.DataBind();
                // FindByValue returns null when the stored value matches no item. In that case the
                // list keeps its default first item, and that item is what gets saved unless the
                // admin picks another.
                if (ddlMemberPasswordEncode.Items.FindByValue(Config["MemberPasswordEncode"]) != null)
                {
                    // A DropDownList may have only one selected item, and after binding the first
                    // item counts as selected. Clearing it before selecting the match avoids two
                    // selected items, which would make the control throw when it renders.
                    ddlMemberPasswordEncode.SelectedItem.Selected = false;
                    ddlMemberPasswordEncode.Items.FindByValue(Config["MemberPasswordEncode"]).Selected = true;
                }

                tbCopyright.Text = Config["Copyright"];
                // DefaultTagRating is shown as raw text here and is converted to short only on
                // save.
                tbDefaultTagRating.Text = Config["DefaultTagRating"];

                // Tag-state keys are stored. On save the selected key is converted with 1 as the
                // second argument, where most other numeric fields pass 0.
                ddlDefaultTagState.DataSource = Braletro.Public.Common.Dictionary.TagState.Get();
                ddlDefaultTagState.DataTextField = "Value";
                ddlDefaultTagState.DataValueField = "Key";
                ddlDefaultTagState.DataBind();
                if (ddlDefaultTagState.Items.FindByValue(Config["DefaultTagState"]) != null)
                {
                    ddlDefaultTagState.SelectedItem.Selected = false;
                    ddlDefaultTagState.Items.FindByValue(Config["DefaultTagState"]).Selected = true;
                }

                tbOnlineTimeOut.Text = Config["OnlineTimeOut"];
                tbViewCountTimeSpan.Text = Config["ViewCountTimeSpan"];

                // Boolean.Parse accepts only "True" or "False", ignoring case and surrounding
                // white space. A missing or differently written stored value throws here, and
                // Page_Load has no catch around these calls.
                cbxCheckCodeByMemberRegister.Checked = Boolean.Parse(Config["CheckCodeByMemberRegister"]);
                cbxCheckCodeByMemberLogin.Checked = Boolean.Parse(Config["CheckCodeByMemberLogin"]);
                cbxAllowMemberRegister.Checked = Boolean.Parse(Config["AllowMemberRegister"]);

                // The LoadDataSet(-1, -1, -1) result is bound through its Name and ID columns, so
                // DefaultGroupID stores a group ID. The same query runs again for
                // ddlGuestUserGroupID.
                ddlDefaultGroupID.DataSource = new MemberGroup().LoadDataSet(-1, -1, -1);
                ddlDefaultGroupID.DataTextField = "Name";
                ddlDefaultGroupID.DataValueField = "ID";
                ddlDefaultGroupID.DataBind();
                if (ddlDefaultGroupID.Items.FindByValue(Config["DefaultGroupID"]) != null)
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

                // Fixed items: value 1 scales the image proportionally and value 2 uses a fixed
                // size. They are added only on the first load and kept on postbacks, so they are
                // not duplicated.
                ddlPreviewImageType.Items.Add(new ListItem("按比例缩小", "1"));
                ddlPreviewImageType.Items.Add(new ListItem("固定尺寸", "2"));
                if (ddlPreviewImageType.Items.FindByValue(Config["PreviewImageType"]) != null)
                {
                    ddlPreviewImageType.SelectedItem.Selected = false;
                    ddlPreviewImageType.Items.FindByValue(Config["PreviewImageType"]).Selected = true;
                }

                // Watermark modes are 1 for none, 2 for text and 3 for image. The text, font,
                // image URL and size settings are loaded and saved whichever mode is stored.
                ddlWatermark.Items.Add(new ListItem("无水印", "1"));
                ddlWatermark.Items.Add(new ListItem("文字水印", "2"));
                ddlWatermark.Items.Add(new ListItem("图片水印", "3"));
                if (ddlWatermark.Items.FindByValue(Config["Watermark"]) != null)
                {
                    ddlWatermark.SelectedItem.Selected = false;
                    ddlWatermark.Items.FindByValue(Config["Watermark"]).Selected = true;
                }

                // The font size and colour are read as text here. On save only the size is
                // converted to short, while the colour is passed as entered.
                tbWatermarkText.Text = Config["WatermarkText"];
                tbWatermarkFontSize.Text = Config["WatermarkFontSize"];
                tbWatermarkFontColor.Text = Config["WatermarkFontColor"];

                // No DataTextField or DataValueField is set, so each font entry's ToString()
                // becomes both its label and its value, and WatermarkFontName stores that text.
                ddlWatermarkFontName.DataSource = Dictionary.Fonts.Get();
                ddlWatermarkFontName.DataBind();
                if (ddlWatermarkFontName.Items.FindByValue(Config["WatermarkFontName"]) != null)
                {
                    ddlWatermarkFontName.SelectedItem.Selected = false;
                    ddlWatermarkFontName.Items.FindByValue(Config["WatermarkFontName"]).Selected = true;
                }

                tbWatermarkImageUrl.Text = Config["WatermarkImageUrl"];
                tbWatermarkAlpha.Text = Config["WatermarkAlpha"];
                tbWatermarkWidth.Text = Config["WatermarkWidth"];
                tbWatermarkHeight.Text = Config["WatermarkHeight"];
                cbxWatermarkCleanBg.Checked = Boolean.Parse(Config["WatermarkCleanBg"]);

                // Positions 1 to 5 are top left, bottom left, top right, bottom right and centre.
                // For example, choosing 右下 posts "4", which btSave_Click converts to the short 4.
                ddlWatermarkPlace.Items.Add(new ListItem("左上", "1"));
                ddlWatermarkPlace.Items.Add(new ListItem("左下", "2"));
                ddlWatermarkPlace.Items.Add(new ListItem("右上", "3"));
                ddlWatermarkPlace.Items.Add(new ListItem("右下", "4"));
                ddlWatermarkPlace.Items.Add(new ListItem("居中", "5"));
                if (ddlWatermarkPlace.Items.FindByValue(Config["WatermarkPlace"]) != null)
                {
                    ddlWatermarkPlace.SelectedItem.Selected = false;
                    ddlWatermarkPlace.Items.FindByValue(Config["WatermarkPlace"]).Selected = true;
                }

                // A second, separate load of the same member-group list, used for the guest
                // account's group.
                ddlGuestUserGroupID.DataSource = new MemberGroup().LoadDataSet(-1, -1, -1);
                ddlGuestUserGroupID.DataTextField = "Name";
                ddlGuestUserGroupID.DataValueField = "ID";
                ddlGuestUserGroupID.DataBind();
                if (ddlGuestUserGroupID.Items.FindByValue(Config["GuestUserGroupID"]) != null)
                {
                    ddlGuestUserGroupID.SelectedItem.Selected = false;
                    ddlGuestUserGroupID.Items.FindByValue(Config["GuestUserGroupID"]).Selected = true;
                }

                tbGuestLoginName.Text = Config["GuestLoginName"];
                tbGuestDisplayName.Text = Config["GuestDisplayName"];

                tbSystemName.Text = Config["SystemName"];
                tbBloggerPath.Text = Config["BloggerPath"];

                // This list is bound the same way as ddlMemberPasswordEncode but is preselected
                // from the PasswordEncode key.
                ddlPasswordEncode.DataSource = Dictionary.PasswordEncode.Get();
                ddlPasswordEncode.DataTextField = "Value";
                ddlPasswordEncode.DataValueField = "Key";
                ddlPasswordEncode.DataBind();
                if (ddlPasswordEncode.Items.FindByValue(Config["PasswordEncode"]) != null)
                {
                    ddlPasswordEncode.SelectedItem.Selected = false;
                    ddlPasswordEncode.Items.FindByValue(Config["PasswordEncode"]).Selected = true;
                }

                tbAdminMail.Text = Config["AdminMail"];
                tbKeyword.Text = Config["Keyword"];

                // SySkin is set to false before LodaDataSet(-1, -1) runs. The list uses SkinPath
                // as its value, so DefaultSkin stores a skin path rather than a numeric ID.
                Skin skin = new Skin();
                skin.SySkin = false;
                ddlDefaultSkin.DataSource = skin.LodaDataSet(-1, -1);
                ddlDefaultSkin.DataTextField = "SkinName";
                ddlDefaultSkin.DataValueField = "SkinPath";
                ddlDefaultSkin.DataBind();
                if (ddlDefaultSkin.Items.FindByValue(Config["DefaultSkin"]) != null)
                {
                    ddlDefaultSkin.SelectedItem.Selected = false;
                    ddlDefaultSkin.Items.FindByValue(Config["DefaultSkin"]).Selected = true;
                }

                // System-state keys are stored. Like DefaultTagState, the selection is converted
                // on save with 1 as the second argument.
                ddlState.DataSource = Braletro.Blog.Common.Dictionary.SystemState.Get();
                ddlState.DataTextField = "Value";
                ddlState.DataValueField = "Key";
                ddlState.DataBind();
                if (ddlState.Items.FindByValue(Config["State"]) != null)
                {
                    ddlState.SelectedItem.Selected = false;
                    ddlState.Items.FindByValue(Config["State"]).Selected = true;
                }

                // Blog-related switches: each stored value must parse as a Boolean, as described
                // above.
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

                // Menu links and friend links choose from the same link-category list, loaded
                // twice, and their selected IDs are saved as int rather than short.
                ddlMenuLinkID.DataSource = new LinkCategory().LoadDataSet();
                ddlMenuLinkID.DataTextField = "Name";
                ddlMenuLinkID.DataValueField = "ID";
                ddlMenuLinkID.DataBind();
                if (ddlMenuLinkID.Items.FindByValue(Config["MenuLinkID"]) != null)
                {
                    ddlMenuLinkID.SelectedItem.Selected = false;
                    ddlMenuLinkID.Items.FindByValue(Config["MenuLinkID"]).Selected = true;
                }

                ddlFriendLinkID.DataSource = new LinkCategory().LoadDataSet();
                ddlFriendLinkID.DataTextField = "Name";
                ddlFriendLinkID.DataValueField = "ID";
                ddlFriendLinkID.DataBind();
                if (ddlFriendLinkID.Items.FindByValue(Config["FriendLinkID"]) != null)
                {
                    ddlFriendLinkID.SelectedItem.Selected = false;
                    ddlFriendLinkID.Items.FindByValue(Config["FriendLinkID"]).Selected = true;
                }

                // The domain-name options close the form; the domain text itself is stored without
                // conversion.
                cbxDefaultAllowMyDomainName.Checked = Boolean.Parse(Config["DefaultAllowMyDomainName"]);
                tbBloggerDomainName.Text = Config["BloggerDomainName"];
                cbxAllowUTFName.Checked = Boolean.Parse(Config["AllowUTFName"]);
            }
        }

        /// <summary>
        /// Reads every control into the positional arguments of Main.UpdateSystemSetting. Any
        /// exception from a conversion or from the update is caught and reported through
        /// Web.Handler.Error with CurrentUrl as both URLs.
        /// </summary>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                string siteName = tbSiteName.Text;
                // Each numeric field goes through Caltenix Convert with three extra arguments.
                // Here the second argument is 1, as it is for state. The other short conversions
                // pass 0, and all of them pass Int16.MaxValue and -1 as the last two.
                short defaultTagState = Convert.ToInt16(ddlDefaultTagState.SelectedValue, 1, Int16.MaxValue, -1);
                short defaultTagRating = Convert.ToInt16(tbDefaultTagRating.Text, 0, Int16.MaxValue, -1);
                short onlineTimeOut = Convert.ToInt16(tbOnlineTimeOut.Text, 0, Int16.MaxValue, -1);
                short viewCountTimeSpan = Convert.ToInt16(tbViewCountTimeSpan.Text, 0, Int16.MaxValue, -1);
                // Group IDs are converted to short, so they must fit the Int16 range to be passed
                // as selected.
                short defaultGroupID = Convert.ToInt16(ddlDefaultGroupID.SelectedValue, 0, Int16.MaxValue, -1);
                short previewImageWidth = Convert.ToInt16(tbPreviewImageWidth.Text, 0, Int16.MaxValue, -1);
                short previewImageHeight = Convert.ToInt16(tbPreviewImageHeight.Text, 0, Int16.MaxValue, -1);
                short previewImageType = Convert.ToInt16(ddlPreviewImageType.SelectedValue, 0, Int16.MaxValue, -1);
                short watermark = Convert.ToInt16(ddlWatermark.SelectedValue, 0, Int16.MaxValue, -1);
                short watermarkFontSize = Convert.ToInt16(tbWatermarkFontSize.Text, 0, Int16.MaxValue, -1);
                short watermarkAlpha = Convert.ToInt16(tbWatermarkAlpha.Text, 0, Int16.MaxValue, -1);
                short watermarkWidth = Convert.ToInt16(tbWatermarkWidth.Text, 0, Int16.MaxValue, -1);
                short watermarkHeight = Convert.ToInt16(tbWatermarkHeight.Text, 0, Int16.MaxValue, -1);
                short watermarkPlace = Convert.ToInt16(ddlWatermarkPlace.SelectedValue, 0, Int16.MaxValue, -1);
                short guestUserGroupID = Convert.ToInt16(ddlGuestUserGroupID.SelectedValue, 0, Int16.MaxValue, -1);
                short state = Convert.ToInt16(ddlState.SelectedValue, 1, Int16.MaxValue, -1);
                short maxBadWord = Convert.ToInt16(tbMaxBadWord.Text, 0, Int16.MaxValue, -1);
                short postTimeSpan = Convert.ToInt16(tbPostTimeSpan.Text, 0, Int16.MaxValue, -1);
                short commentTimeSpan = Convert.ToInt16(tbCommentTimeSpan.Text, 0, Int16.MaxValue, -1);
                short postMaxWord = Convert.ToInt16(tbPostMaxWord.Text, 0, Int16.MaxValue, -1);
                short commentMaxWord = Convert.ToInt16(tbCommentMaxWord.Text, 0, Int16.MaxValue, -1);
                short bloggerPageSize = Convert.ToInt16(tbBloggerPageSize.Text, 0, Int16.MaxValue, -1);
                short postPageSize = Convert.ToInt16(tbPostPageSize.Text, 0, Int16.MaxValue, -1);
                // The link-category IDs use ToInt32 with Int32.MaxValue, so they are not limited
                // to the short range used for the other numbers.
                int menuLinkID = Convert.ToInt32(ddlMenuLinkID.SelectedValue, 1, Int32.MaxValue, -1);
                int friendLinkID = Convert.ToInt32(ddlFriendLinkID.SelectedValue, 1, Int32.MaxValue, -1);
                bool defaultAllowMyDomainName = cbxDefaultAllowMyDomainName.Checked;
                string bloggerDomainName = tbBloggerDomainName.Text;
                string siteUrl = tbSiteUrl.Text;
                bool allowUTFName = cbxAllowUTFName.Checked;

                // The arguments are positional, and many neighbouring ones share a type (string or
                // bool). Reordering them still compiles but writes values into the wrong settings,
                // so this list must follow UpdateSystemSetting's parameter order. Some values are
                // the converted locals above, and the rest are read from the controls inline.
                new Main().UpdateSystemSetting(
                    siteName, siteUrl, ddlMemberPasswordEncode.SelectedValue, tbCopyright.Text, defaultTagState, defaultTagRating, onlineTimeOut, viewCountTimeSpan,
                    cbxCheckCodeByMemberRegister.Checked, cbxCheckCodeByMemberLogin.Checked, cbxAllowMemberRegister.Checked, defaultGroupID, tbSendmailAddress.Text,
                    cbxSendmailBySmtp.Checked, tbSmtpServer.Text, tbSmtpAccount.Text, tbSmtpPassword.Text, cbxIsHideUrl.Checked, cbxIsPreviewImage.Checked, previewImageWidth,
                    previewImageHeight, previewImageType, watermark, tbWatermarkText.Text, watermarkFontSize, tbWatermarkFontColor.Text,
                    ddlWatermarkFontName.SelectedValue, tbWatermarkImageUrl.Text, watermarkAlpha, cbxWatermarkCleanBg.Checked,
                    watermarkWidth, watermarkHeight, watermarkPlace, guestUserGroupID, tbGuestLoginName.Text, tbGuestDisplayName.Text, tbSystemName.Text, defaultAllowMyDomainName,
                    bloggerDomainName, tbBloggerPath.Text, ddlPasswordEncode.SelectedValue, tbAdminMail.Text, tbKeyword.Text, ddlDefaultSkin.SelectedValue, state,
                    cbxNewBlogger.Checked, cbxPostCheck.Checked, cbxSearchBody.Checked, cbxGuestComment.Checked, maxBadWord, postTimeSpan, commentTimeSpan, postMaxWord, commentMaxWord,
                    cbxCheckCodeByComment.Checked, bloggerPageSize, postPageSize, cbxCommentDesc.Checked, menuLinkID, friendLinkID, allowUTFName);

                // Succeed is reached only if UpdateSystemSetting returns without throwing. Its two
                // labels pair by index with the two URLs, which lead back to this settings page
                // and to the admin home.
                Web.Handler.Succeed("修改系统设置成功！", new string[] { "返回系统设置", "返回公共框架管理首页" }, new string[] { AppUrl + "/Admin/Setting" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName });
            }
            catch (Exception er) { Web.Handler.Error("修改系统设置", CurrentUrl, CurrentUrl, er); }
        }
    }
}
