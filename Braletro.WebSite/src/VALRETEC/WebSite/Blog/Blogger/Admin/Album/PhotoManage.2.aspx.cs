/*
 * Manages the photos of one album inside an AJAX UpdatePanel. Page_Load loads the album named by
 * AlbumID and, on first load, checks power bit 22, sets both pagers to 12 photos per page and
 * binds. The repeater's ItemCreated handler turns each data row into page fields for the photo
 * URL, description text and view-status icon. Repeater commands edit a title or description, set
 * the cover or delete a photo. Each command checks its own power bit and reports results or errors
 * through alert scripts, and most then rebind. Two pagers show the same page by copying each
 * other's index.
 */
using System;
using Braletro.Album.BusinessRules;

namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
    public class PhotoManage : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        #region TemplateFields
        /// <summary>
        /// One business object handles every photo query and command during the request.
        /// </summary>
        private Photo brPhoto = new Photo();
        #endregion TemplateFields

        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected System.Web.UI.UpdateProgress UpdateProgress1;
        protected System.Web.UI.UpdatePanel PhotoListUpdatePanel;
        protected Wuqi.Webdiyer.AspNetPager TopPager;
        protected System.Web.UI.WebControls.Repeater rpPhoto;
        protected Wuqi.Webdiyer.AspNetPager BottomPager;

        /// <summary>
        /// These fields hold values for the repeater item currently being created and are
        /// overwritten for each item.
        /// </summary>
        protected int AlbumID;
        protected Braletro.Album.Entity.Album AlbumData;
        protected string PhotoUrl;
        protected string ViewStatusIcon;
        protected string PhotoDescription;
        protected System.Data.DataRow drPhotoData;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            MyTitle = "相片管理";

            // The AlbumID parameter is parsed with bounds 1 and int.MaxValue and a fallback of 0.
            AlbumID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);
            AlbumData = new Braletro.Album.BusinessRules.Album().LoadData(AlbumID);
            // The album is loaded on every request, so a missing album also stops postbacks, with
            // a redirect to the album list.
            if (AlbumData == null)
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, new Braletro.Common.Exception.DataIsNull("相册"));
                return;
            }

            // Power bit 22 is checked only on the first load, inside this branch.
            if (!IsPostBack)
            {
                #region 检查用户权限
                Braletro.Public.BusinessRules.MemberGroup mgMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                bool[] PowerCheck;
                PowerCheck = mgMemberGroup.PowerCheck(Member.MemberGroupID, new int[] { 22 });
                if (!PowerCheck[0])
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(22));
                    return;
                }
                #endregion 检查用户权限

                // Both pagers must share the same size, because MyDataBind takes the offset and
                // page size from TopPager alone.
                TopPager.PageSize = 12;
                BottomPager.PageSize = 12;

                MyDataBind(true);
            }
        }

        /// <summary>
        /// Only TopPager's index and size drive the query. The PageChanged handlers keep
        /// BottomPager in step, and both pagers get the same count.
        /// </summary>
        public void MyDataBind(bool ReloadRecordCount)
        {
            if (ReloadRecordCount)
            {
                int RecordCount = brPhoto.RecordCount(AlbumID, MyBlogData.ID, -1);
                TopPager.RecordCount = RecordCount;
                BottomPager.RecordCount = RecordCount;
            }
            // For example, page 2 with size 12 skips 12 rows and loads the next 12.
            rpPhoto.DataSource = brPhoto.LoadDataSet(AlbumID, MyBlogData.ID, -1, (TopPager.CurrentPageIndex - 1) * TopPager.PageSize, TopPager.PageSize);
            rpPhoto.DataBind();
        }

        protected void rpPhoto_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // DataItem is set only while the repeater is data-bound. When items are rebuilt from
            // view state on postback it is null, and the fields keep their last values.
            if (e.Item.DataItem != null)
            {
                drPhotoData = ((System.Data.DataRowView)e.Item.DataItem).Row;
                PhotoUrl = Braletro.Album.Common.Helper.GetPhotoUrl(drPhotoData["FilePath"].ToString(), true);
                // An empty or missing description is replaced by placeholder text for display.
                if (drPhotoData["Description"] == null || drPhotoData["Description"].ToString() == string.Empty)
                {
                    PhotoDescription = "单击可添加说明...";
                }
                else
                {
                    PhotoDescription = drPhotoData["Description"].ToString();
                }

                // A non-empty Password value always gets the password icon, whatever ViewStatus
                // holds; the early return skips the switch.
                if (!string.IsNullOrEmpty(drPhotoData["Password"].ToString()))
                {
                    ViewStatusIcon = "<img alt=\"密码保护\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Password.gif\" />";
                    return;
                }

                // ViewStatus is compared as text. Values 1 to 5 each pick an icon, and any other
                // value, including an empty one, falls to the same public icon as 2.
                switch (drPhotoData["ViewStatus"].ToString())
                {
                    case "1":
                        ViewStatusIcon = "<img alt=\"密码保护\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Password.gif\" />";
                        break;
                    case "2":
                        ViewStatusIcon = "<img alt=\"公开\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Public.gif\" />";
                        break;
                    case "3":
                        ViewStatusIcon = "<img alt=\"会员可见\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Member.gif\" />";
                        break;
                    case "4":
                        ViewStatusIcon = "<img alt=\"好友可见\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Friend.gif\" />";
                        break;
                    case "5":
                        ViewStatusIcon = "<img alt=\"私人相册\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Private.gif\" />";
                        break;
                    default:
                        ViewStatusIcon = "<img alt=\"公开\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Public.gif\" />";
                        break;
                }
            }
        }

        /// <summary>
        /// Each command works on the photo ID from its own item's label and then rebinds with a
        /// fresh count. The exception is a failed power check, whose return also skips the rebind.
        /// </summary>
        protected void rpPhoto_UpdateCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e)
        {
            // PhotoID stays 0 when the label is missing, and the parse falls back to 0 as well.
            int PhotoID = 0;
            if (e.Item.FindControl("lbPhotoID") != null)
            {
                PhotoID = Caltenix.DataType.Convert.ToInt32(((System.Web.UI.WebControls.Label)e.Item.FindControl("lbPhotoID")).Text, 1, int.MaxValue, 0);
            }

            // The argument is lower-cased, so matching ignores case; any other argument only
            // rebinds.
            switch (e.CommandArgument.ToString().ToLower())
            {
                case "updatetitle":
                    System.Web.UI.WebControls.TextBox MyTitle = null;
                    if (e.Item.FindControl("tbTitle") != null)
                    {
                        MyTitle = (System.Web.UI.WebControls.TextBox)e.Item.FindControl("tbTitle");
                    }
                    else
                    {
                        // Scripts are registered against the UpdatePanel so that they run after a
                        // partial postback.
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(PhotoListUpdatePanel, typeof(System.Web.UI.UpdatePanel), "UpdateTitleError", "alert('发生系统未知错误,请刷新该页面,如果错误继续,则请与系统管理员联系!');", true);
                    }
                    try
                    {
                        #region 检查用户权限
                        Braletro.Public.BusinessRules.MemberGroup mgMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                        bool[] PowerCheck;
                        // Changing a title or a description both need power bit 27; setting the
                        // cover needs 24 and deleting needs 28.
                        PowerCheck = mgMemberGroup.PowerCheck(Member.MemberGroupID, new int[] { 27 });
                        if (!PowerCheck[0])
                        {
                            System.Web.UI.ScriptManager.RegisterClientScriptBlock(PhotoListUpdatePanel, typeof(System.Web.UI.UpdatePanel), "UpdateTitleError", "alert('" + new Braletro.Common.Exception.PowerCheck(27).Message + "');", true);
                            return;
                        }
                        #endregion 检查用户权限

                        brPhoto.UpdateTitle(PhotoID, MyTitle.Text);
                    }
                    catch (Exception excep)
                    {
                        // Any exception from the check or the update is shown as an alert instead
                        // of failing the async postback.
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(PhotoListUpdatePanel, typeof(System.Web.UI.UpdatePanel), "UpdateTitleError", "alert('" + excep.Message + "');", true);
                    }
                    break;
                case "updatedescription":
                    System.Web.UI.WebControls.TextBox tbDescription = null;
                    if (e.Item.FindControl("tbDescription") != null)
                    {
                        tbDescription = (System.Web.UI.WebControls.TextBox)e.Item.FindControl("tbDescription");
                    }
                    else
                    {
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(PhotoListUpdatePanel, typeof(System.Web.UI.UpdatePanel), "UpdateDescriptionError", "alert('发生系统未知错误,请刷新该页面,如果错误继续,则请与系统管理员联系!');", true);
                    }
                    try
                    {
                        #region 检查用户权限
                        Braletro.Public.BusinessRules.MemberGroup mgMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                        bool[] PowerCheck;
                        PowerCheck = mgMemberGroup.PowerCheck(Member.MemberGroupID, new int[] { 27 });
                        if (!PowerCheck[0])
                        {
                            System.Web.UI.ScriptManager.RegisterClientScriptBlock(PhotoListUpdatePanel, typeof(System.Web.UI.UpdatePanel), "UpdateDescriptionError", "alert('" + new Braletro.Common.Exception.PowerCheck(27).Message + "');", true);
                            return;
                        }
                        #endregion 检查用户权限

                        brPhoto.UpdateDescription(PhotoID, tbDescription.Text);
                    }
                    catch (Exception excep)
                    {
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(PhotoListUpdatePanel, typeof(System.Web.UI.UpdatePanel), "UpdateDescriptionError", "alert('" + excep.Message + "');", true);
                    }
                    break;
                case "setcover":
                    try
                    {
                        #region 检查用户权限
                        Braletro.Public.BusinessRules.MemberGroup mgMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                        bool[] PowerCheck;
                        PowerCheck = mgMemberGroup.PowerCheck(Member.MemberGroupID, new int[] { 24 });
                        if (!PowerCheck[0])
                        {
                            System.Web.UI.ScriptManager.RegisterClientScriptBlock(PhotoListUpdatePanel, typeof(System.Web.UI.UpdatePanel), "SetCoverComplete", "alert('" + new Braletro.Common.Exception.PowerCheck(24).Message + "');", true);
                            return;
                        }
                        #endregion 检查用户权限

                        // Only this command alerts on success; the other commands show the updated
                        // list instead.
                        brPhoto.SetCover(PhotoID);
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(PhotoListUpdatePanel, typeof(System.Web.UI.UpdatePanel), "SetCoverComplete", "alert('设置封面成功');", true);
                    }
                    catch (Exception excep)
                    {
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(PhotoListUpdatePanel, typeof(System.Web.UI.UpdatePanel), "SetCoverError", "alert('" + excep.Message + "');", true);
                    }
                    break;
                case "deletephoto":
                    try
                    {
                        #region 检查用户权限
                        Braletro.Public.BusinessRules.MemberGroup mgMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                        bool[] PowerCheck;
                        PowerCheck = mgMemberGroup.PowerCheck(Member.MemberGroupID, new int[] { 28 });
                        if (!PowerCheck[0])
                        {
                            System.Web.UI.ScriptManager.RegisterClientScriptBlock(PhotoListUpdatePanel, typeof(System.Web.UI.UpdatePanel), "DeletePhotoError", "alert('" + new Braletro.Common.Exception.PowerCheck(28).Message + "');", true);
                            return;
                        }
                        #endregion 检查用户权限

                        // Deleting changes the photo count, which is why the rebind below
                        // recounts.
                        brPhoto.Delete(PhotoID);
                    }
                    catch (Exception excep)
                    {
                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(PhotoListUpdatePanel, typeof(System.Web.UI.UpdatePanel), "DeletePhotoError", "alert('" + excep.Message + "');", true);
                    }
                    break;
                default:
                    break;
            }
            // The count is reloaded after every handled command, so both pagers match the current
            // number of photos.
            MyDataBind(true);
        }

        protected void TopPager_PageChanged(object src, System.EventArgs e)
        {
            // The other pager takes the new index before binding, because MyDataBind reads
            // TopPager only.
            BottomPager.CurrentPageIndex = TopPager.CurrentPageIndex;
            MyDataBind(false);
        }

        protected void BottomPager_PageChanged(object src, System.EventArgs e)
        {
            TopPager.CurrentPageIndex = BottomPager.CurrentPageIndex;
            MyDataBind(false);
        }
    }
}
