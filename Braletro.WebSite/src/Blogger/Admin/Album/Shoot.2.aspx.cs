/*
 * Serves the album photo-shooting page in two modes, chosen by the AlbumID parameter. With a
 * positive ID it loads that album and shows the shoot panel. Otherwise it shows a form to pick one
 * of the blog's albums or to create a new one. Page_Load checks the member's permission and binds
 * every control. rpAlbum_ItemCreated computes display values for each album row into page fields.
 * btnAlbumCreate_Click adds an album and reloads the page with the new ID, which switches it to
 * the shooting mode.
 */
using System;

using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using System.Web.UI.WebControls;
using System.Data;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Album.Common.Dictionary;
using Braletro.Album.BusinessRules;

namespace Braletro.WebSite.Blogger.Admin.Album
{
    /// <summary>
    /// 拍摄相片
    /// </summary>
    public class Shoot : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        /// <summary>
        /// Album loaded from AlbumID; it stays null when the page runs in album-select mode.
        /// </summary>
        protected Braletro.Album.Entity.Album AlbumData;
        /// <summary>
        /// PhotoNum, CoverPhoto, ViewStatusIcon, ChannelName and drAlbumData are rewritten by
        /// rpAlbum_ItemCreated for each album row, so their values belong only to the row currently
        /// being created.
        /// </summary>
        protected int PhotoNum;
        protected string CoverPhoto;
        protected string ViewStatusIcon;
        protected string ChannelName;
        protected DataRow drAlbumData;
        /// <summary>
        /// Channel of the current album row, used only to derive ChannelName; null when that row's
        /// channel cannot be loaded.
        /// </summary>
        private Braletro.Public.Entity.pbChannel ChannelData;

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

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "拍摄相片";

            // Only the first flag of the returned array is checked; without it the request goes to
            // the error handler and nothing is bound.
            bool[] Power = new MemberGroup().PowerCheck(Member.MemberGroupID, (int)ModuleType.Album.Shoot);
            if (!Power[0]) { Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck((int)ModuleType.Album.Shoot)); return; }

            // Only a positive AlbumID selects the shooting mode; any other result leads to the
            // album select and create form.
            int AlbumID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);
            if (AlbumID > 0)
            {
                /**********************************************
                 * 读取
                **********************************************/
                Braletro.Album.BusinessRules.Album AlbumBR = new Braletro.Album.BusinessRules.Album();
                AlbumData = AlbumBR.LoadData(AlbumID);
                // An unknown album ID sends the user back to the album manager instead of showing
                // an empty shoot panel.
                if (AlbumData == null)
                {
                    Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, new DataIsNull("相册"));
                    return;
                }

                /**********************************************
                 * 显示
                **********************************************/
                // 隐藏相册选择
                plAlbumSelect.Visible = false;
                // 上传临时目录
                string UploadFilePath = AppSetting.UploadPath;
                // Uploading needs the temporary upload folder, so if it is missing the page stops
                // here, before the shoot frames are bound.
                if (!Caltenix.IO.Directory.Exists(UploadFilePath, true))
                {
                    Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, new Other("临时上传目录不存在,请与系统管理员联系解决!"));
                    return;
                }
            }
            else
            {
                /**********************************************
                 * 读取
                **********************************************/
                Braletro.Public.BusinessRules.Channel ChannelBR = new Braletro.Public.BusinessRules.Channel();

                /**********************************************
                 * 显示
                **********************************************/
                // 博客频道列表信息
                ddlChannel.DataSource = ChannelBR.LoadDataSet((short)pbChannel.ModuleType.Blog, (short)(-1), -1, -1);
                // Lists the Blog module's channels with DisplayName as text and ID as value, so
                // btnAlbumCreate_Click reads a channel ID from SelectedValue; the blog's own
                // channel is preselected when it appears in the list.
                ddlChannel.DataTextField = "DisplayName";
                ddlChannel.DataValueField = "ID";
                ddlChannel.DataBind();

                // 添加列表信息
                if (ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()) != null)
                {
                    // 选择上博客频道
                    ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()).Selected = true;
                }
                // 视图状态值
                rblViewStatus.DataSource = AlbumViewStatus.Get();
                // The dictionary's Key becomes the submitted value, which btnAlbumCreate_Click
                // parses as the new album's view status.
                rblViewStatus.DataValueField = "Key";
                rblViewStatus.DataTextField = "Value";
                rblViewStatus.DataBind();
                // 选择列表默认视图状态
                if (rblViewStatus.Items.FindByValue(((int)pbCategory.ViewStatus.MemberView).ToString()) != null)
                {
                    // Preselects member-only viewing; if no item has that value, the radio list
                    // starts with nothing selected.
                    rblViewStatus.Items.FindByValue(((int)pbCategory.ViewStatus.MemberView).ToString()).Selected = true;
                }

                for (int i = 0; i < rblViewStatus.Items.Count; i++)
                {
                    rblViewStatus.Items[i].Attributes.Add("onclick", "ShowViewStatus()");
                }
                /**********************************************
                 * 读取
                **********************************************/
                Braletro.Album.BusinessRules.Album AlbumBR = new Braletro.Album.BusinessRules.Album();
                // Lists the current blog's albums; each data row passes through
                // rpAlbum_ItemCreated before it is shown.
                rpAlbum.DataSource = AlbumBR.LoadDataSet(MyBlogData.ID, -1, -1);
                rpAlbum.DataBind();

                // 隐藏上传相片
                plShoot.Visible = false;
            }


            // The shoot frame list is bound in both modes, even after the album-select branch has
            // hidden plShoot.
            rpShootFrame.DataSource = Braletro.Album.Common.Dictionary.ShootFrame.Get();
            rpShootFrame.DataBind();
        }
        /// <summary>
        /// Runs for every repeater item, but DataItem is null for items not built from data
        /// (header, footer, or items rebuilt on postback), so only data rows compute values.
        /// </summary>
        protected void rpAlbum_ItemCreated(Object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drAlbumData = ((DataRowView)e.Item.DataItem).Row;

                // A missing channel gives an empty ChannelName rather than an error.
                ChannelData = brChannel.LoadData(Caltenix.DataType.Convert.ToInt32(drAlbumData["ChannelID"], 1, int.MaxValue, 0));
                ChannelName = ChannelData != null ? ChannelData.DisplayName : string.Empty;

                // A stored cover file name is resolved under the upload directory; an empty one
                // falls back to the default cover image.
                if (!string.IsNullOrEmpty(drAlbumData["CoverPhoto"].ToString()))
                {
                    CoverPhoto = AppSetting.UploadDirectory + "/" + drAlbumData["CoverPhoto"].ToString();
                }
                else
                {
                    CoverPhoto = AppUrl + "/Blogger/Admin/Album/Images/DefaultCoverPhoto.gif";
                }

                // A non-empty password takes precedence over ViewStatus, so a password-protected
                // album shows the password icon whatever its status.
                if (!string.IsNullOrEmpty(drAlbumData["Password"].ToString()))
                {
                    ViewStatusIcon = "<img alt=\"密码保护\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Password.gif\" />";
                }
                else
                {
                    // Status values 1 to 4 map to the public, member, friend and private icons;
                    // any other value, including an empty one, shows the public icon.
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
                        default:
                            ViewStatusIcon = "<img alt=\"公开\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Public.gif\" />";
                            break;
                    }
                }


                // 某相册相片数
                PhotoNum = brPhoto.RecordCount((int)drAlbumData["ID"], MyBlogData.ID, -1);
            }
        }
        protected void btnAlbumCreate_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Album.BusinessRules.Album AlbumBR = new Braletro.Album.BusinessRules.Album();
                int ChannelID = Caltenix.DataType.Convert.ToInt32(ddlChannel.SelectedValue, 0, int.MaxValue, 0);
                short ViewStatus = Caltenix.DataType.Convert.ToInt16(rblViewStatus.SelectedValue, (short)(pbCategory.ViewStatus.Public), (short)5, (short)(pbCategory.ViewStatus.MemberView));



                // Creates the album for the current blog, passing an empty string as the fifth
                // argument; the returned ID drives the redirect below.
                int AlbumID = AlbumBR.Add(MyBlogData.ID, ChannelID, tbTitle.Text, tbDescription.Text, string.Empty, tbPassword.Text, ViewStatus);

                /**********************************************
                * 跳转页面
                **********************************************/
                Response.Clear();
                // Reloading with the new AlbumID puts the page in shooting mode, which hides the
                // album form and shows the upload frames.
                Response.Redirect(MyBloggerUrl + "/Admin/Album/Shoot.aspx?AlbumID=" + AlbumID.ToString());
            }
            catch (System.Exception ex) { Handler.Error(MyTitle, CurrentUrl, CurrentUrl, ex); }
        }

        /// <summary>
        /// One instance of each business-rule object is shared by all repeater rows of the request
        /// instead of being created for each row.
        /// </summary>
        private Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();
        private Braletro.Public.BusinessRules.Channel brChannel = new Braletro.Public.BusinessRules.Channel();
    }
}
