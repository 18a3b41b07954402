/*
 * Uploads photos into one of the current blog's albums, or first lets the blogger pick or create
 * an album. With a positive AlbumID naming an album of this blog, Page_Load hides the album picker
 * and registers a progress bar on the upload button. Otherwise it binds the channel list,
 * view-status choices and album repeater, and hides the upload panel. btnAlbumCreate_Click adds an
 * album and redirects back with its new ID, which switches the page to upload mode. btUpload_Click
 * walks the numbered upload fields and checks each file's size, quota, daily count and extension.
 * Each accepted file is saved with a thumbnail and a database record, and the handler reports
 * which fields succeeded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Bestcomy.Web.Controls.Upload;
using Caltenix.DataType;
using Caltenix.Drawing;
using Caltenix.Web;
using Braletro.Album.BusinessRules;
using Braletro.Album.Common.Dictionary;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web;
using Convert = Caltenix.DataType.Convert;

namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
    public class PhotoAdd : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected Braletro.Album.Entity.Album AlbumData;
        /// <summary>
        /// rpAlbum_ItemCreated overwrites these per-album display values for each repeater item, so
        /// after binding they hold the last album's values.
        /// </summary>
        protected int PhotoNum;
        protected string CoverPhoto;
        protected string ViewStatusIcon;
        protected string ChannelName;
        protected DataRow drAlbumData;

        private pbChannel ChannelData;
        /// <summary>
        /// This instance is shared by every ItemCreated call, so one instance serves all repeater
        /// rows.
        /// </summary>
        private Photo brPhoto = new Photo();
        private Channel brChannel = new Channel();

        protected HtmlForm MainForm;
        protected Panel plAlbumSelect;
        protected Repeater rpAlbum;
        protected TextBox tbTitle;
        protected DropDownList ddlChannel;
        protected TextBox tbDescription;
        protected RadioButtonList rblViewStatus;
        protected TextBox tbPassword;
        protected Button btnAlbumCreate;
        protected Panel plUploadPhoto;
        protected TextBox tbTags;
        protected Button btUpload;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "上传相片";

            MemberGroup brMemberGroup = new MemberGroup();
            // The upload permission is checked on every request, postbacks included, before either
            // mode is chosen.
            if (!brMemberGroup.PowerCheck(Member.MemberGroupID, new int[] { (int)PowerList.Album.PhotoManage.Upload })[0])
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(PowerList.Album.PhotoManage.Upload));
                return;
            }

            int AlbumID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);
            // This branch is not limited to the first load, so the progress bar is registered
            // again on each postback.
            if (AlbumID > 0)
            {
                Braletro.Album.BusinessRules.Album brAlbum = new Braletro.Album.BusinessRules.Album();
                AlbumData = brAlbum.LoadData(AlbumID);
                // An album belonging to another blog is rejected the same way as a missing one.
                if (AlbumData == null || AlbumData.BlogID != MyBlogData.ID)
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, new DataIsNull("相册"));
                    return;
                }

                plAlbumSelect.Visible = false;
                string uploadPath = AppSetting.UploadPath;
                if (!Caltenix.IO.Directory.Exists(uploadPath, true))
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, new Braletro.Common.Exception.Other("临时上传目录不存在,请与系统管理员联系解决!"));
                    return;
                }
                // The component is pointed at the upload root. btUpload_Click later reads files
                // through AspnetUpload.GetUploadFile and saves them under a per-member folder.
                AspnetUpload auUpload = new AspnetUpload();
                auUpload.UploadFolder = uploadPath;
                auUpload.RegisterModelessProgressBar(btUpload);
            }
            else
            {
                Channel brChannel = new Channel();
                if (!IsPostBack)
                {
                    ddlChannel.DataSource = brChannel.LoadDataSet((short)ChannelLevel.One, (short)ChannelStatus.正常, -1, -1);
                    ddlChannel.DataTextField = "DisplayName";
                    ddlChannel.DataValueField = "ID";
                    ddlChannel.DataBind();
                    if (ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()) != null)
                    {
                        ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()).Selected = true;
                    }

                    rblViewStatus.DataSource = AlbumViewStatus.Get();
                    rblViewStatus.DataValueField = "Key";
                    rblViewStatus.DataTextField = "Value";
                    rblViewStatus.DataBind();
                    if (rblViewStatus.Items.FindByValue(((int)ViewStatus.会员可见).ToString()) != null)
                    {
                        rblViewStatus.Items.FindByValue(((int)ViewStatus.会员可见).ToString()).Selected = true;
                    }
                }
                // ListItem attributes are not kept in view state, so the onclick handlers are
                // added on every request instead of only with the first binding.
                for (int i = 0; i < rblViewStatus.Items.Count; i++)
                {
                    rblViewStatus.Items[i].Attributes.Add("onclick", "ShowViewStatus()");
                }

                Braletro.Album.BusinessRules.Album brAlbum = new Braletro.Album.BusinessRules.Album();
                // The repeater is rebound on every request in this mode, which runs
                // rpAlbum_ItemCreated again for each album.
                rpAlbum.DataSource = brAlbum.LoadDataSet(MyBlogData.ID);
                rpAlbum.DataBind();
                plUploadPhoto.Visible = false;
            }
        }
        protected void rpAlbum_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // Items without a data row, such as a header, footer or separator, have a null
            // DataItem, so only album rows are processed.
            if (e.Item.DataItem != null)
            {
                drAlbumData = ((DataRowView)e.Item.DataItem).Row;
                ChannelData = brChannel.LoadData(Convert.ToInt32(drAlbumData["ChannelID"], 1, int.MaxValue, 0));
                ChannelName = ChannelData != null ? ChannelData.DisplayName : string.Empty;
                // A stored cover path is joined to the upload directory, and an empty one falls
                // back to the default cover image.
                if (!string.IsNullOrEmpty(drAlbumData["CoverPhoto"].ToString()))
                {
                    CoverPhoto = AppSetting.UploadDirectory + "/" + drAlbumData["CoverPhoto"].ToString();
                }
                else
                {
                    CoverPhoto = AppUrl + "/Blogger/Admin/Album/Images/DefaultCoverPhoto.gif";
                }
                // A password wins over the view status, so a protected album always shows the
                // password icon. Without a password, ViewStatus 3 shows the friends icon and any
                // value outside 1 to 4 shows the public icon.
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
                        default:
                            ViewStatusIcon = "<img alt=\"公开\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Public.gif\" />";
                            break;
                    }
                }
                // This count and the channel lookup above each run once per album row.
                PhotoNum = brPhoto.RecordCount((int)drAlbumData["ID"], MyBlogData.ID, -1);
            }
        }
        protected void btnAlbumCreate_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Album.BusinessRules.Album brAlbum = new Braletro.Album.BusinessRules.Album();
                int channelID = Convert.ToInt32(ddlChannel.SelectedValue, 0, int.MaxValue, 0);
                short viewStatus = Convert.ToInt16(rblViewStatus.SelectedValue, 1, 5, (short)ViewStatus.会员可见);
                // Add returns the new album's ID. That ID goes into the redirect URL so the
                // reloaded page opens in upload mode.
                int albumID = brAlbum.Add(
                    MyBlogData.ID,
                    channelID,
                    tbTitle.Text,
                    tbDescription.Text,
                    string.Empty,
                    tbPassword.Text,
                    viewStatus);
                Response.Clear();
                Response.Redirect(MyBloggerUrl + "/Admin/Album/PhotoAdd.aspx?AlbumID=" + albumID.ToString());
            }
            catch (Exception ex)
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, CurrentUrl, ex);
            }
        }
        protected void btUpload_Click(object sender, EventArgs e)
        {
            UploadFile theFile = null;
            try
            {
                int albumID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);
                // Files are read from fields UploadFile_1 through UploadFile_count. The parse call
                // is given 1 and 5 as its range.
                int count = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("UploadCount"), 1, 5, 0);

                // Collects the 1-based field numbers of files that were fully stored, for the
                // final message.
                List<int> successedIndexs = new List<int>();

                //获取上传路径(绝对路径)
                string uploadPath = AppSetting.UploadPath + @"\" + Member.ID + @"\Album\" + albumID;
                // Photos go under UploadPath\memberID\Album\albumID, for example
                // UploadPath\12\Album\7 for member 12 and album 7.
                if (!Caltenix.IO.Directory.Exists(uploadPath, true))
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, new Braletro.Common.Exception.Other("相片存储目录无法建立或者不存在,请与系统管理员联系解决!"));
                    return;
                }

                Braletro.Album.BusinessRules.Album brAlbum = new Braletro.Album.BusinessRules.Album();
                Braletro.Album.Entity.Album AlbumData = brAlbum.LoadData(albumID);
                // AlbumID comes from the request, so ownership by this blog is checked again on
                // the postback.
                if (AlbumData == null || AlbumData.BlogID != MyBlogData.ID)
                {
                    throw new DataIsNull("相册");
                }

                int filesize = 0;
                string filename = string.Empty;
                string fileShortName = string.Empty;
                string fileType = string.Empty;
                string guidName = string.Empty;
                string attachmentPath = string.Empty;
                string attachmentSmallPath = string.Empty;
                int uploadedSize = 0;
                int uploadedNum = 0;
                for (int i = 1; i <= count; i++)
                {
                    theFile = AspnetUpload.GetUploadFile("UploadFile_" + i);
                    if (theFile != null)
                    {
                        // Sizes are whole kilobytes by integer division: 1536 bytes gives 1 and
                        // 1023 bytes gives 0.
                        filesize = System.Convert.ToInt32(theFile.ContentLength / 1024);
                        filename = Path.GetFileNameWithoutExtension(theFile.FileName);
                        fileShortName = Path.GetExtension(theFile.FileName).ToLower();
                        fileType = theFile.ContentType;
                        // A fresh GUID name keeps files with the same original name from
                        // overwriting each other. The original name goes only into the database
                        // record.
                        guidName = Guid.NewGuid().ToString();

                        attachmentPath = Path.Combine(uploadPath, guidName + fileShortName);
                        MemberGroup brMemberGroup = new MemberGroup();
                        pbMemberGroup MemberGroupData = brMemberGroup.LoadData(Member.MemberGroupID);

                        // Files over 500 KB are skipped without an error, so they count as failed
                        // in the final message.
                        if (filesize <= 500)
                        {
                            // A limit of 0 or less disables this check, and uploadedSize adds
                            // files accepted earlier in this request. With a 10000 KB limit, 9800
                            // KB used, 150 KB accepted and a 60 KB file, 10010 exceeds 10000 and
                            // the message reports 50 KB left. The throw ends the whole loop, but
                            // files already stored stay.
                            if (MemberGroupData.UploadMaxSize > 0 && MemberGroupData.UploadMaxSize < filesize + Member.UploadSize + uploadedSize)
                            {
                                throw new Exception("上传空间不足，您的剩余上传空间为" + (MemberGroupData.UploadMaxSize - Member.UploadSize - uploadedSize) + "KB，您当前上传的文件需要占用" + filesize + "KB");
                            }
                            // With a limit of 20, 19 uploads today and one accepted in this
                            // request, 20 <= 20 stops further uploads. A limit of 0 or less
                            // disables the check.
                            if (MemberGroupData.UploadMaxNumOfDay > 0 && MemberGroupData.UploadMaxNumOfDay <= Member.UploadOnToday + uploadedNum)
                            {
                                throw new Exception("您每天只允许上传" + MemberGroupData.UploadMaxNumOfDay + "个文件，今天已经达到该限制，不允许上传了");
                            }

                            bool isAllowFileType = false;
                            // The match is exact against the lowercased extension with its leading
                            // dot, such as '.jpg', so list entries must use that form.
                            string[] allowFileType = AllowPhotoFileType.Get();
                            for (int j = 0; j < allowFileType.Length; j++)
                            {
                                if (fileShortName == allowFileType[j])
                                {
                                    isAllowFileType = true;
                                    break;
                                }
                            }
                            if (isAllowFileType)
                            {
                                try
                                {
                                    theFile.SaveAs(attachmentPath);
                                }
                                catch
                                {
                                    // A save failure skips to the next field, leaving this file
                                    // out of the success list and the quota totals.
                                    continue;
                                }

                                #region 生成缩略图

                                try
                                {
                                    // The thumbnail name puts 'Small' before the last dot in the
                                    // same folder, so 'abc.jpg' becomes 'abcSmall.jpg'.
                                    attachmentSmallPath = attachmentPath.Substring(0, attachmentPath.LastIndexOf(".")) + "Small" + attachmentPath.Substring(attachmentPath.LastIndexOf("."));
                                    Caltenix.Drawing.Image.MakeThumbnail(attachmentPath, attachmentSmallPath, 100);
                                }
                                catch
                                {
                                    // Without a thumbnail the saved original is deleted before
                                    // moving on.
                                    File.Delete(attachmentPath);
                                    continue;
                                }
                                #endregion

                                try
                                {
                                    // The stored path drops the upload root and uses forward
                                    // slashes, so UploadPath\12\Album\7\abc.jpg becomes
                                    // /12/Album/7/abc.jpg.
                                    string dbAttachmentPath = attachmentPath.Replace(AppSetting.UploadPath, "").Replace(@"\", "/");
                                    brPhoto.Add(
                                        Member.ID,
                                        albumID,
                                        MyBlogData.ID,
                                        AlbumData.ChannelID,
                                        filename + fileShortName,
                                        string.Empty,
                                        tbTags.Text,
                                        string.Empty,
                                        filename + fileShortName,
                                        dbAttachmentPath,
                                        filesize,
                                        (short)ViewStatus.会员可见
                                        );
                                }
                                catch
                                {
                                    // If the record cannot be added, both the original and the
                                    // thumbnail are removed so the files are not left without a
                                    // record.
                                    File.Delete(attachmentPath);
                                    File.Delete(attachmentSmallPath);
                                    continue;
                                }
                                // Only at this point does the file count toward this request's
                                // size and number totals used by the quota checks.
                                successedIndexs.Add(i);
                                uploadedSize += filesize;
                                uploadedNum++;
                            }
                        }
                    }
                }

                string msg;
                // If no field succeeded, the whole upload is reported as an error. With count 3
                // and successes 1 and 3, the message becomes '本次共上传成功2张相片,分别为:第1、3张!'. With count
                // 0 the loop never runs and full success is reported.
                if (successedIndexs.Count < count)
                {
                    if (successedIndexs.Count == 0)
                    {
                        throw new Exception("本次上传相片全部失败!");
                    }

                    msg = "本次共上传成功{0}张相片,分别为:第";
                    for (int i = 0; i < successedIndexs.Count; i++)
                    {
                        msg += successedIndexs[i] + "、";
                    }
                    msg = msg.TrimEnd(new char[] { '、' });
                    msg += "张!";
                    msg = string.Format(msg, successedIndexs.Count);
                }
                else
                {
                    msg = "全部相片上传成功!";
                }
                string[] urlTitle = new string[3] { "返回相片管理", "返回控制面板", "返回博客首页" };
                string[] urlLink = new string[3] { MyBloggerUrl + "/Admin/Album/PhotoManage" + ExtensionName + "?AlbumID=" + albumID, MyBloggerUrl + "/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName };
                Braletro.Common.Web.Handler.Succeed(msg, urlTitle, urlLink);
            }
            catch (Exception ex)
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, CurrentUrl, ex);
            }
        }
    }
}
