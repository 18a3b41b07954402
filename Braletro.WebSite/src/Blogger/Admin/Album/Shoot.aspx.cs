/*
 * Lets a blogger pick or create an album and then shoot photos into it, switching on whether the
 * request carries a positive AlbumID. With one, Page_Load loads that album, hides the
 * album-selection panel and requires the upload directory to exist. Without one, it fills the
 * channel list, the view-status options and a repeater of the blog's albums, and hides the shoot
 * panel. rpAlbum_ItemCreated computes display values for each album row into protected fields.
 * btnAlbumCreate_Click adds an album and redirects here with the new AlbumID, so the reloaded page
 * takes the first branch.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using Braletro.Common.Web;
using Braletro.Album.Common.Dictionary;
using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Caltenix.Web;
using Caltenix.DataType;
using Caltenix.IO;
using Braletro.Public.Common;
using Braletro.Album.BusinessRules;
using Braletro.Album.Common;

namespace Braletro.WebSite.Blogger.Admin.Album
{
    /// <summary>
    /// 拍摄相片
    /// </summary>
    public class Shoot : BloggerAdmin
    {
        #region 属性

        /// <summary>
        /// PhotoNum, CoverPhoto, ViewStatusIcon, ChannelName and drAlbumData are overwritten for
        /// each album row in rpAlbum_ItemCreated, so at any moment they hold only the current row's
        /// values.
        /// </summary>
        protected int PhotoNum;
        protected string CoverPhoto;
        protected string ViewStatusIcon;
        protected string ChannelName;
        protected DataRow drAlbumData;
        private Braletro.Public.Entity.pbChannel ChannelData;
        protected Braletro.Album.Entity.Album AlbumData = null;
        /// <summary>
        /// Shared by Page_Load for the channel list and by rpAlbum_ItemCreated for each row's
        /// channel name.
        /// </summary>
        private Channel brChannel = new Channel();
        private Photo brPhoto = new Photo();

        #endregion 属性

        #region 控件

        protected Panel plAlbumSelect;
        protected Repeater rpAlbum;
        protected TextBox tbTitle;
        protected DropDownList ddlChannel;
        protected TextBox tbDescription;
        protected RadioButtonList rblViewStatus;
        protected TextBox tbPassword;
        protected Button btnAlbumCreate;
        protected Panel plShoot;
        protected Repeater rpShootFrame;

        #endregion 控件

        protected void Page_Load(object sender, EventArgs e)
        {
            //设置标题
            this.MyTitle = "拍摄相片";

            //权限检测
            if (!new MemberGroup().PowerCheck(base.Member.MemberGroupID, 26)[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(26));
                return;
            }

            // Bounds 1 to int.MaxValue with fallback 0; any result that is not positive takes the
            // album-selection branch below.
            int AlbumID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);

            if (AlbumID > 0)
            {
                AlbumData = new Braletro.Album.BusinessRules.Album().LoadData(AlbumID);

                // An ID that loads no album is sent back to the album management page instead of
                // showing an empty shoot panel.
                if (AlbumData == null)
                {
                    Handler.Error(MyTitle, CurrentUrl,
                    MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName,
                    new DataIsNull("相册"));
                    return;
                }

                //隐藏有关相册选择的控件
                this.plAlbumSelect.Visible = false;

                //临时存储目录检测
                string TempUploadPath = Braletro.Common.AppSetting.UploadPath;

                // The shoot panel stays usable only when the temporary upload directory exists;
                // otherwise the user is redirected with an error.
                if (!Caltenix.IO.Directory.Exists(TempUploadPath, true))
                {
                    Handler.Error(MyTitle, CurrentUrl,
                    MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName,
                    new Other("临时上传目录不存在,请与系统管理员联系解决!"));
                    return;
                }
            }
            else
            {
                //频道列表
                this.ddlChannel.DataSource = brChannel.LoadDataSet((short)1,
                    (short)(int)Bool.NotDefined, -1, -1);
                // Shows each channel's DisplayName and posts its ID.
                this.ddlChannel.DataTextField = "DisplayName";
                this.ddlChannel.DataValueField = "ID";
                this.ddlChannel.DataBind();

                //默认当前频道
                if (ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()) != null)
                {
                    ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()).Selected = true;
                }

                //浏览权限列表
                this.rblViewStatus.DataSource = AlbumViewStatus.Get();
                this.rblViewStatus.DataValueField = "Key";
                this.rblViewStatus.DataTextField = "Value";
                this.rblViewStatus.DataBind();

                //默认浏览权限
                if (rblViewStatus.Items.FindByValue(Braletro.Album.Common.Dictionary.AlbumViewStatus.DefaultValue.ToString()) != null)
                {
                    rblViewStatus.Items.FindByValue(Braletro.Album.Common.Dictionary.AlbumViewStatus.DefaultValue.ToString()).Selected = true;
                }

                //恩,挺笨的,凑合...
                for (int i = 0; i < rblViewStatus.Items.Count; i++)
                {
                    rblViewStatus.Items[i].Attributes.Add("onclick", "ShowViewStatus()");
                }

                Braletro.Album.BusinessRules.Album brAlbum = new Braletro.Album.BusinessRules.Album();
                this.rpAlbum.DataSource = brAlbum.LoadDataSet(MyBlogData.ID, -1, -1);
                this.rpAlbum.DataBind();

                // With no album chosen, only the selection and creation controls are shown.
                this.plShoot.Visible = false;
            }

            // Bound in both branches, after the if/else.
            this.rpShootFrame.DataSource = ShootFrame.Get();
            this.rpShootFrame.DataBind();
        }

        protected void rpAlbum_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null for header, footer and separator items and for items rebuilt from
            // view state on postback, so row values are computed only while binding.
            if (e.Item.DataItem != null)
            {
                drAlbumData = ((DataRowView)e.Item.DataItem).Row;

                ChannelData = brChannel.LoadData(Caltenix.DataType.Convert.ToInt32(drAlbumData["ChannelID"], 1, int.MaxValue, 0));
                // A channel that fails to load leaves ChannelName empty instead of throwing.
                ChannelName = ChannelData != null ? ChannelData.DisplayName : string.Empty;

                // A stored cover photo is resolved under the upload directory; an empty value
                // falls back to the default cover image.
                if (!string.IsNullOrEmpty(drAlbumData["CoverPhoto"].ToString()))
                {
                    CoverPhoto = AppSetting.UploadDirectory + "/" + drAlbumData["CoverPhoto"].ToString();
                }
                else
                {
                    CoverPhoto = AppUrl + "/Blogger/Admin/Album/Images/DefaultCoverPhoto.gif";
                }

                // A password takes precedence over ViewStatus: an album with a password and
                // ViewStatus "4" still shows the password icon.
                if (!string.IsNullOrEmpty(drAlbumData["Password"].ToString()))
                {
                    ViewStatusIcon = "<img alt=\"密码保护\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Password.gif\" />";
                }
                else
                {
                    switch (drAlbumData["ViewStatus"].ToString())
                    {
                        case "1":
                            ViewStatusIcon = "<img alt=\"公开\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Public.gif\" />";
                            break;

                        case "2":
                            ViewStatusIcon = "<img alt=\"会员可见\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Member.gif\" />";
                            break;

                        case "3":
                            ViewStatusIcon = "<img alt=\"好友可见\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Friend.gif\" />";
                            break;

                        case "4":
                            ViewStatusIcon = "<img alt=\"私人相册\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Private.gif\" />";
                            break;

                        // Any code other than 1 to 4, including an empty value, shows the public
                        // icon.
                        default:
                            ViewStatusIcon = "<img alt=\"公开\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Public.gif\" />";
                            break;
                    }
                }

                // The cast requires the ID column to hold a boxed int.
                PhotoNum = brPhoto.RecordCount((int)drAlbumData["ID"], base.MyBlogData.ID, (int)Braletro.Public.Common.Bool.NotDefined);
            }
        }

        protected void btnAlbumCreate_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Album.BusinessRules.Album brAlbum = new Braletro.Album.BusinessRules.Album();
                // Unlike the album ID, the lower bound here is 0, with fallback 0.
                int ChannelID = Caltenix.DataType.Convert.ToInt32(this.ddlChannel.SelectedValue, 0, int.MaxValue, 0);
                // The selected view status is bounded by the dictionary's MixValue and MaxValue,
                // and DefaultValue is used when it falls outside them.
                short vs = Caltenix.DataType.Convert.ToInt16(this.rblViewStatus.SelectedValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.MixValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.MaxValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.DefaultValue);

                // Add returns the new album's ID, which becomes the redirect target.
                int AlbumID = brAlbum.Add(MyBlogData.ID, ChannelID, this.tbTitle.Text, this.tbDescription.Text, string.Empty, this.tbPassword.Text, vs);

                Response.Clear();
                Response.Redirect(MyBloggerUrl + "/Admin/Album/Shoot.aspx?AlbumID=" + AlbumID.ToString());
            }
            catch (Exception ex)
            {
                // Errors send the user back to this same page.
                Handler.Error(MyTitle, CurrentUrl, CurrentUrl, ex);
            }
        }
    }
}
