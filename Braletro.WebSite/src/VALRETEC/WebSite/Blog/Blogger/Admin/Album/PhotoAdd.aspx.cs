/*
 * Lets a blogger upload photos into one of their own albums, choosing or creating the album first.
 * Page_Load checks power 26 and then branches on the AlbumID request value. With a positive ID it
 * loads the album, requires it to belong to the current blog, hides the album-selection panel and
 * attaches the upload progress bar to btUpload. Otherwise it hides the upload panel, binds the
 * channel and view-status choices on the first request, and lists the blog's albums;
 * rpAlbum_ItemCreated fills the per-row fields. btnAlbumCreate_Click adds an album and comes back
 * here with its new ID, and btUpload_Click saves up to five posted files, makes thumbnails,
 * records each photo and reports which slots succeeded.
 */
using System;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Exception;
using Braletro.Album.BusinessRules;
using Braletro.Public.BusinessRules;
using System.Data;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Braletro.Album.Common;
using Braletro.Common;
using Bestcomy.Web.Controls.Upload;
using Braletro.Common.Web;
using Braletro.Public.Entity;
using Braletro.Album.Entity;
namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
    /// <summary>
    /// 上传相片页面 - 事件表示层
    /// </summary>
    public class PhotoAdd : BloggerAdmin
    {
        /// <summary>
        /// Set in Page_Load only when a positive AlbumID is posted. btUpload_Click loads its own
        /// local copy instead of using this field.
        /// </summary>
        protected Braletro.Album.Entity.Album AlbumData = null;
        /// <summary>
        /// PhotoNum, CoverPhoto, ViewStatusIcon, ChannelName and drAlbumData describe the repeater
        /// row currently being created. rpAlbum_ItemCreated overwrites them for each row, so they
        /// hold one row's values at a time.
        /// </summary>
        protected int PhotoNum;
        protected string CoverPhoto;
        protected string ViewStatusIcon;
        protected string ChannelName;
        protected DataRow drAlbumData;
        private pbChannel ChannelData;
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
        public PhotoAdd()
        {
        }
        /// <summary>
        /// These are created once per page instance. rpAlbum_ItemCreated uses them for every row,
        /// and btUpload_Click uses brPhoto for every saved file.
        /// </summary>
        private Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();
        private Braletro.Public.BusinessRules.Channel brChannel = new Braletro.Public.BusinessRules.Channel();
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "上传相片";
            #region 判断会员是否有权限访问此功能
            MemberGroup bllMemberGroup = new MemberGroup();
            bool[] bPower = bllMemberGroup.PowerCheck(Member.MemberGroupID, new int[] { 26 });
            if (!bPower[0])
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(26));
                return;
            }
            #endregion

            // A converted value of 0 takes the album-list branch below; only a positive ID leads
            // to the upload branch.
            int AlbumID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);
            if (AlbumID > 0)
            {
                AlbumData = (new Braletro.Album.BusinessRules.Album()).LoadData(AlbumID);
                // An album that belongs to another blog gets the same not-found error as an album
                // that does not exist.
                if (AlbumData == null || AlbumData.BlogID != MyBlogData.ID)
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, new DataIsNull("相册"));
                    return;
                }
                plAlbumSelect.Visible = false;
                string UploadPath = AppSetting.UploadPath;
                // This checks the folder given to AspnetUpload. The per-member, per-album photo
                // folder is checked separately in btUpload_Click.
                if (!Caltenix.IO.Directory.Exists(UploadPath, true))
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, new Other("临时上传目录不存在,请与系统管理员联系解决!"));
                    return;
                }
                AspnetUpload upload = new AspnetUpload();
                upload.UploadFolder = UploadPath;
                upload.RegisterModelessProgressBar(btUpload);
            }
            else
            {
                // The channel and view-status lists are bound only on the first request, so their
                // posted selections reach btnAlbumCreate_Click. The album repeater below is
                // rebound on every request.
                if (!IsPostBack)
                {
                    Braletro.Public.BusinessRules.Channel bllChannel = new Braletro.Public.BusinessRules.Channel();
                    ddlChannel.DataSource = bllChannel.LoadDataSet(1, -1, -1, -1);
                    ddlChannel.DataTextField = "DisplayName";
                    ddlChannel.DataValueField = "ID";
                    ddlChannel.DataBind();
                    // No selection needs clearing here because no item is marked selected right
                    // after DataBind.
                    if (ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()) != null)
                    {
                        ddlChannel.Items.FindByValue(MyBlogData.ChannelID.ToString()).Selected = true;
                    }
                    rblViewStatus.DataSource = Braletro.Album.Common.Dictionary.AlbumViewStatus.Get();
                    rblViewStatus.DataValueField = "Key";
                    rblViewStatus.DataTextField = "Value";
                    rblViewStatus.DataBind();
                    if (rblViewStatus.Items.FindByValue(Braletro.Album.Common.Dictionary.AlbumViewStatus.DefaultValue.ToString()) != null)
                    {
                        rblViewStatus.Items.FindByValue(Braletro.Album.Common.Dictionary.AlbumViewStatus.DefaultValue.ToString()).Selected = true;
                    }
                    for (int i = 0; i < rblViewStatus.Items.Count; i++)
                    {
                        rblViewStatus.Items[i].Attributes.Add("onclick", "ShowViewStatus()");
                    }
                }
                Braletro.Album.BusinessRules.Album bll = new Braletro.Album.BusinessRules.Album();
                rpAlbum.DataSource = bll.LoadDataSet(MyBlogData.ID, -1, -1);
                rpAlbum.DataBind();
                plUploadPhoto.Visible = false;
            }
        }
        protected void rpAlbum_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null for header, footer and separator items and for items rebuilt from
            // view state, so only data rows set the fields.
            if (e.Item.DataItem != null)
            {
                drAlbumData = ((DataRowView)e.Item.DataItem).Row;
                // When the ChannelID cannot be loaded, ChannelName is left empty and the row is
                // still built.
                ChannelData = brChannel.LoadData(Caltenix.DataType.Convert.ToInt32(drAlbumData["ChannelID"], 1, int.MaxValue, 0));
                ChannelName = ChannelData != null ? ChannelData.DisplayName : string.Empty;
                // A stored cover path is prefixed with UploadDirectory. An empty one falls back to
                // the default cover image.
                if (!string.IsNullOrEmpty(drAlbumData["CoverPhoto"].ToString()))
                {
                    CoverPhoto = AppSetting.UploadDirectory + "/" + drAlbumData["CoverPhoto"].ToString();
                }
                else
                {
                    CoverPhoto = AppUrl + "/Blogger/Admin/Album/Images/DefaultCoverPhoto.gif";
                }
                // A non-empty password takes precedence over ViewStatus, so a protected album
                // shows the password icon. Otherwise codes 1 to 4 pick the icon, and any other
                // code shows the public icon.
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
                PhotoNum = brPhoto.RecordCount((int)(drAlbumData["ID"]), MyBlogData.ID, -1);
            }
        }
        protected void btnAlbumCreate_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Album.BusinessRules.Album bll = new Braletro.Album.BusinessRules.Album();
                // Unlike the other IDs here, ChannelID uses 0 as its lower bound. ViewStatus is
                // bounded by the dictionary's MixValue and MaxValue, with DefaultValue as the
                // fallback argument.
                int ChannelID = Caltenix.DataType.Convert.ToInt32(ddlChannel.SelectedValue, 0, int.MaxValue, 0);
                short ViewStatus = Caltenix.DataType.Convert.ToInt16(rblViewStatus.SelectedValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.MixValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.MaxValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.DefaultValue);
                int AlbumID = bll.Add(MyBlogData.ID, ChannelID, tbTitle.Text, tbDescription.Text, string.Empty, tbPassword.Text, ViewStatus);
                Response.Clear();
                // Redirecting with the new AlbumID makes the next Page_Load take the upload branch
                // for the album just created.
                Response.Redirect(MyBloggerUrl + "/Admin/Album/PhotoAdd.aspx?AlbumID=" + AlbumID.ToString());
            }
            catch (Exception exp)
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, CurrentUrl, exp);
            }
        }
        protected void btUpload_Click(object sender, EventArgs e)
        {
            UploadFile FileUpload = null;
            try
            {
                int AlbumID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);
                // UploadCount is converted with bounds 1 and 5 and fallback argument 0. If it is 0
                // the loop never runs, and because 0 successes is not fewer than 0 slots, the
                // all-succeeded message is shown.
                int UploadCount = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("UploadCount"), 1, 5, 0);
                List<int> succeededIndexes = new List<int>();
                // Photos are stored per member and album, for example UploadPath\12\Album\3 for
                // member 12 and album 3. Files inside get fresh GUID names, so two uploads with
                // the same original name land in different files.
                string DirectoryPath = AppSetting.UploadPath + "\\" + Member.ID + "\\Album\\" + AlbumID;
                if (!Caltenix.IO.Directory.Exists(DirectoryPath, true))
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, new Other("相片存储目录无法建立或者不存在,请与系统管理员联系解决!"));
                    return;
                }
                Braletro.Album.BusinessRules.Album bllAlbum = new Braletro.Album.BusinessRules.Album();
                Braletro.Album.Entity.Album AlbumData = bllAlbum.LoadData(AlbumID);
                string fileName = string.Empty;
                string extName = string.Empty;
                string contentType = string.Empty;
                string newFileName = string.Empty;
                string filePath = string.Empty;
                string dbFilePath = string.Empty;
                string smallAbsolutePath = string.Empty;
                int uploadedSize = 0;
                // These two counters add this request's successes to Member.UploadSize and
                // Member.UploadOnToday, which are not updated inside the loop. That way the quota
                // checks also count files saved earlier in the same batch.
                int uploadedNum = 0;
                for (int i = 1; i <= UploadCount; i++)
                {
                    // Slots are read as UploadFile_1 to UploadFile_n. A null result is skipped,
                    // and that slot number then appears as missing in the summary.
                    FileUpload = AspnetUpload.GetUploadFile("UploadFile_" + i);
                    if (FileUpload == null)
                    {
                        continue;
                    }
                    int UploadSize = Convert.ToInt32(FileUpload.ContentLength / 1024);
                    fileName = System.IO.Path.GetFileNameWithoutExtension(FileUpload.FileName);
                    extName = System.IO.Path.GetExtension(FileUpload.FileName).ToLower();
                    contentType = FileUpload.ContentType;
                    newFileName = Guid.NewGuid().ToString();
                    filePath = System.IO.Path.Combine(DirectoryPath, newFileName + extName);
                    MemberGroup bllMemberGrope = new MemberGroup();
                    Braletro.Public.Entity.pbMemberGroup MemberGroupData = bllMemberGrope.LoadData(Member.MemberGroupID);
                    // Files above 500 KB skip every check and are not saved. They show up only as
                    // missing slot numbers in the summary.
                    if (UploadSize <= 500)
                    {
                        //如果上传文件的大小小于500K
                        if (MemberGroupData.UploadMaxSize > 0 && MemberGroupData.UploadMaxSize < (UploadSize + Member.UploadSize + uploadedSize))
                        {
                            throw (new Exception("上传空间不足，您的剩余上传空间为" + (MemberGroupData.UploadMaxSize - Member.UploadSize - uploadedSize) + "KB，您当前上传的文件需要占用" + UploadSize + "KB"));
                        }
                        // The daily count uses <=. With a limit of 20, 19 uploads today and one
                        // saved in this batch, 20 <= 20 throws. Either throw ends the whole loop:
                        // photos already saved in this batch stay on disk and in the database, but
                        // an error page replaces the summary.
                        if (MemberGroupData.UploadMaxNumOfDay > 0 && MemberGroupData.UploadMaxNumOfDay <= Member.UploadOnToday + uploadedNum)
                        {
                            throw (new Exception("您每天只允许上传" + MemberGroupData.UploadMaxNumOfDay + "个文件，今天已经达到该限制，不允许上传了"));
                        }
                        //判断文件扩展名是否允许上载
                        bool FileTypeCanUpload = false;
                        string[] AllowFileType = Braletro.Album.Common.Dictionary.AllowPhotoFileType.Get();
                        for (int n = 0; n < AllowFileType.Length; n++)
                        {
                            // This is an exact, case-sensitive comparison with the lower-cased
                            // extension, which keeps its leading dot (for example ".jpg"). A file
                            // type not in the list is skipped without any message.
                            if (extName == AllowFileType[n])
                            {
                                FileTypeCanUpload = true;
                                break;
                            }
                        }
                        if (FileTypeCanUpload)
                        {
                            // Each of the next three steps undoes what earlier steps wrote before
                            // moving to the next file. A failed save leaves nothing behind, a
                            // failed thumbnail deletes the original, and a failed database insert
                            // deletes both files.
                            try
                            {
                                FileUpload.SaveAs(filePath);
                            }
                            catch
                            {
                                continue;
                            }
                            try
                            {
                                // The thumbnail path inserts Small before the last dot, so x.jpg
                                // becomes xSmall.jpg in the same folder.
                                smallAbsolutePath = filePath.Substring(0, filePath.LastIndexOf(".")) + "Small" + filePath.Substring(filePath.LastIndexOf("."));
                                Caltenix.Drawing.Image.MakeThumbnail(filePath, smallAbsolutePath, 100);
                            }
                            catch
                            {
                                System.IO.File.Delete(filePath);
                                continue;
                            }
                            try
                            {
                                // The path is stored relative to UploadPath with forward slashes.
                                // With UploadPath D:\Up, the file D:\Up\12\Album\3\x.jpg becomes
                                // /12/Album/3/x.jpg. The original name plus extension is passed to
                                // Add twice, while the file on disk keeps its GUID name.
                                dbFilePath = filePath.Replace(AppSetting.UploadPath, "").Replace("\\", "/");
                                brPhoto.Add(Member.ID, AlbumID, MyBlogData.ID, AlbumData.ChannelID, fileName + extName, string.Empty, tbTags.Text, string.Empty, fileName + extName, dbFilePath, UploadSize, (short)2);
                            }
                            catch
                            {
                                System.IO.File.Delete(filePath);
                                System.IO.File.Delete(smallAbsolutePath);
                                continue;
                            }
                            // This is reached only after all three steps succeed. The stored
                            // values are the 1-based slot numbers used in the summary.
                            succeededIndexes.Add(i);
                            uploadedSize += UploadSize;
                            uploadedNum++;
                        }
                    }
                }
                string str;
                // Example: with three slots where slots 1 and 3 succeed, the loop builds 第1、3、,
                // the trailing 、 is trimmed, 张! is appended, and {0} is formatted as 2. If no slot
                // succeeds, an exception is thrown instead.
                if (succeededIndexes.Count < UploadCount)
                {
                    if (succeededIndexes.Count == 0)
                    {
                        throw (new Exception("本次上传相片全部失败!"));
                    }
                    str = "本次共上传成功{0}张相片,分别为:第";
                    for (int i = 0; i < succeededIndexes.Count; i++)
                    {
                        str += succeededIndexes[i].ToString() + "、";
                    }
                    str = str.TrimEnd('、');
                    str += "张!";
                    str = string.Format(str, succeededIndexes.Count);
                }
                else
                {
                    str = "全部相片上传成功!";
                }
                // Three parallel arrays: the label at index n goes with the URL at index n on the
                // success page.
                string[] ReturnUrlText = new string[3];
                string[] ReturnUrl = new string[3];
                ReturnUrlText[0] = "返回相片管理";
                ReturnUrl[0] = MyBloggerUrl + "/Admin/Album/PhotoManage" + ExtensionName + "?AlbumID=" + AlbumID;
                ReturnUrlText[1] = "返回控制面板";
                ReturnUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                ReturnUrlText[2] = "返回博客首页";
                ReturnUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
                Braletro.Common.Web.Handler.Succeed(str, ReturnUrlText, ReturnUrl);
            }
            catch (Exception exp)
            {
                // Exceptions thrown inside the loop, including the quota and all-failed messages,
                // end here and are shown with this page as the return target.
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, CurrentUrl, exp);
            }
        }
    }
}
