/*
 * Lists the photos of one album in a paged repeater inside an update panel and handles per-photo
 * edits made from that list. Page_Load loads the album named by the AlbumID request parameter and
 * stops with an error if none is found. On first load it checks power 22 before binding.
 * MyDataBind fetches one page of rows, and rpPhoto_ItemCreated turns each row into the page fields
 * that the item template reads. rpPhoto_UpdateCommand checks a power for each command, makes the
 * change through brPhoto and rebinds, while the two pagers share one page index that is copied
 * across on every page change.
 */
using System;
using System.Data;
using cn = Caltenix.Web.Request;
using dt = Caltenix.DataType.Convert;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Braletro.Album.Common;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
    /// <summary>
    /// 相片管理 的摘要说明。
    /// </summary>
    public partial class PhotoManage : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        #region 控件属性

        /// <summary>
        /// Null after Page_Load means no album matched AlbumID.
        /// </summary>
        protected Braletro.Album.Entity.Album AlbumData = null;
        protected int AlbumID;

        /// <summary>
        /// One Photo business-rules instance serves binding, counting and every command in the
        /// request.
        /// </summary>
        private Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();

        //页面参数
        protected string PhotoUrl;
        /// <summary>
        /// Set for each repeater item in rpPhoto_ItemCreated; each item overwrites the previous
        /// values, so they describe only the item being created.
        /// </summary>
        protected string ViewStatusIcon;
        protected string PhotoDescription;
        protected DataRow drPhotoData;

        #endregion

        protected void Page_Load(object sender, System.EventArgs e)
        {
            MyTitle = "相片管理";

            // Reads AlbumID from the request, passing 1 and int.MaxValue as bounds and 0 as the
            // fallback, then loads the album with that ID.
            AlbumID = dt.ToInt32(cn.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);
            AlbumData = new Braletro.Album.BusinessRules.Album().LoadData(AlbumID);
            if (AlbumData == null)
            {
                // The error page links back to the blogger's album list, built from MyBloggerUrl
                // and ExtensionName; the return keeps the rest of Page_Load from running without
                // an album.
                Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, new Braletro.Common.Exception.DataIsNull("相册"));
                return;
            }

            if (!IsPostBack)
            {
                // Checks power code 22 for the member's group; only the first flag of the returned
                // array decides access.
                bool[] Powers = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, 22);
                if (!Powers[0])
                {
                    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(22));
                }
                else
                {
                    // Both pagers get the same page size, because MyDataBind computes the row
                    // offset from TopPager alone.
                    TopPager.PageSize = 12;
                    BottomPager.PageSize = 12;

                    // Passing true loads the record count on first load; page changes pass false
                    // because the count has not changed.
                    MyDataBind(true);
                }
            }
        }

        public void MyDataBind(bool ReloadRecordCount)
        {
            // Both pagers get the same count so that their page totals stay equal.
            if (ReloadRecordCount)
            {
                int TempRecordCount = brPhoto.RecordCount(AlbumID, MyBlogData.ID, -1);
                TopPager.RecordCount = TempRecordCount;
                BottomPager.RecordCount = TempRecordCount;
            }
            // The offset comes from the 1-based page index: page 3 with 12 per page skips (3 - 1)
            // * 12 = 24 rows and takes 12. The count and the page query use the same AlbumID, blog
            // ID and -1 arguments, so both describe the same set of rows.
            rpPhoto.DataSource = brPhoto.LoadDataSet(AlbumID, MyBlogData.ID, -1, (TopPager.CurrentPageIndex - 1) * TopPager.PageSize, TopPager.PageSize);
            rpPhoto.DataBind();
        }

        protected void rpPhoto_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null when items are recreated from view state on a postback, so the
            // fields are filled only during a data bind.
            if (e.Item.DataItem != null)
            {
                drPhotoData = ((DataRowView)e.Item.DataItem).Row;

                //获取图片
                PhotoUrl = Helper.GetPhotoUrl(drPhotoData["FilePath"].ToString(), true);

                //获取说明
                if (drPhotoData["Description"] == null || drPhotoData["Description"].ToString() == string.Empty)
                {
                    // A DBNull description also lands here, because its ToString gives an empty
                    // string, so the click-to-add prompt is shown.
                    PhotoDescription = "单击可添加说明...";
                }
                else
                {
                    PhotoDescription = drPhotoData["Description"].ToString();
                }

                //图标
                if (!string.IsNullOrEmpty(drPhotoData["Password"].ToString()))
                {
                    // A non-empty Password marks the photo as protected, whatever its ViewStatus
                    // is.
                    ViewStatusIcon = "<img alt=\"密码保护\" src=\"" + AppUrl + "/Blogger/Admin/Album/Images/vs_Password.gif\" />";
                }
                else
                {
                    // ViewStatus values 1 to 5 map to the password, public, member, friend and
                    // private icons; any other value, including an empty one, falls back to the
                    // public icon.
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
        }

        protected void rpPhoto_UpdateCommand(object source, RepeaterCommandEventArgs e)
        {
            int photoID = 0;
            // photoID stays 0 when the item has no lbPhotoID label; the label text is converted
            // with 1 and int.MaxValue as bounds and 0 as the fallback.
            if (e.Item.FindControl("lbPhotoID") != null)
            {
                photoID = dt.ToInt32(((Label)e.Item.FindControl("lbPhotoID")).Text, 1, int.MaxValue, 0);
            }

            // The command argument is lower-cased, so matching ignores case; an unknown argument
            // changes nothing but still reaches the rebind after the switch.
            switch (e.CommandArgument.ToString().ToLower())
            {
                case "updatetitle":
                    TextBox tbTitle = null;
                    if (e.Item.FindControl("tbTitle") != null)
                    {
                        tbTitle = ((TextBox)e.Item.FindControl("tbTitle"));
                    }
                    else
                    {
                        // Scripts are registered against PhotoListUpdatePanel so that the alert
                        // runs after a partial postback of that panel.
                        ScriptManager.RegisterClientScriptBlock
                               (PhotoListUpdatePanel, typeof(UpdatePanel), "UpdateTitleError", "alert('发生系统未知错误,请刷新该页面,如果错误继续,则请与系统管理员联系!');", true);
                    }

                    try
                    {
                        // Title and description edits both need power code 27; a denied check
                        // returns before the rebind, leaving the list as it was.
                        bool[] Powers = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, 27);
                        if (!Powers[0])
                        {
                            ScriptManager.RegisterClientScriptBlock
                               (PhotoListUpdatePanel, typeof(UpdatePanel), "UpdateTitleError", "alert('" + (new Braletro.Common.Exception.PowerCheck(27)).Message + "');", true);
                            return;
                        }

                        brPhoto.UpdateTitle(photoID, tbTitle.Text);
                    }
                    catch (Exception ex)
                    {
                        // The exception message is JavaScript-encoded so that quotes or line
                        // breaks in it cannot end the alert string early.
                        ScriptManager.RegisterClientScriptBlock
                               (PhotoListUpdatePanel, typeof(UpdatePanel), "UpdateTitleError", "alert('" + System.Web.HttpUtility.JavaScriptStringEncode(ex.Message) + "');", true);
                    }
                    break;

                case "updatedescription":
                    TextBox tbDescription = null;
                    if (e.Item.FindControl("tbDescription") != null)
                    {
                        tbDescription = ((TextBox)e.Item.FindControl("tbDescription"));
                    }
                    else
                    {
                        ScriptManager.RegisterClientScriptBlock
                            (PhotoListUpdatePanel, typeof(UpdatePanel), "UpdateDescriptionError", "alert('发生系统未知错误,请刷新该页面,如果错误继续,则请与系统管理员联系!');", true);
                    }

                    try
                    {
                        bool[] Powers = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, 27);
                        if (!Powers[0])
                        {
                            ScriptManager.RegisterClientScriptBlock
                                (PhotoListUpdatePanel, typeof(UpdatePanel), "UpdateDescriptionError", "alert('" + (new Braletro.Common.Exception.PowerCheck(27)).Message + "');", true);
                            return;
                        }

                        brPhoto.UpdateDescription(photoID, tbDescription.Text);
                    }
                    catch (Exception ex)
                    {
                        ScriptManager.RegisterClientScriptBlock
                            (PhotoListUpdatePanel, typeof(UpdatePanel), "UpdateDescriptionError", "alert('" + System.Web.HttpUtility.JavaScriptStringEncode(ex.Message) + "');", true);
                    }
                    break;

                case "setcover":
                    try
                    {
                        // Setting the cover needs power code 24; the success alert is registered
                        // only when SetCover returns without throwing.
                        bool[] Powers = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, 24);
                        if (!Powers[0])
                        {
                            ScriptManager.RegisterClientScriptBlock
                                (PhotoListUpdatePanel, typeof(UpdatePanel), "SetCoverComplete", "alert('" + (new Braletro.Common.Exception.PowerCheck(24)).Message + "');", true);
                            return;
                        }

                        brPhoto.SetCover(photoID);
                        ScriptManager.RegisterClientScriptBlock
                            (PhotoListUpdatePanel, typeof(UpdatePanel), "SetCoverComplete", "alert('设置封面成功');", true);
                    }
                    catch (Exception ex)
                    {
                        ScriptManager.RegisterClientScriptBlock
                            (PhotoListUpdatePanel, typeof(UpdatePanel), "SetCoverError", "alert('" + System.Web.HttpUtility.JavaScriptStringEncode(ex.Message) + "');", true);
                    }
                    break;

                case "deletephoto":
                    try
                    {
                        // Deleting needs power code 28; a denial returns before the rebind.
                        bool[] Powers = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, 28);
                        if (!Powers[0])
                        {
                            ScriptManager.RegisterClientScriptBlock
                                  (PhotoListUpdatePanel, typeof(UpdatePanel), "DeletePhotoError", "alert('" + (new Braletro.Common.Exception.PowerCheck(28)).Message + "');", true);
                            return;
                        }

                        brPhoto.Delete(photoID);
                    }
                    catch (Exception ex)
                    {
                        ScriptManager.RegisterClientScriptBlock
                              (PhotoListUpdatePanel, typeof(UpdatePanel), "DeletePhotoError", "alert('" + System.Web.HttpUtility.JavaScriptStringEncode(ex.Message) + "');", true);
                    }
                    break;

                default:
                    break;
            }

            // Reloads the record count, since a delete changes it and can change the number of
            // pages.
            MyDataBind(true);
        }

        protected void TopPager_PageChanged(object src, EventArgs e)
        {
            // Keeps the bottom pager on the same page as the top one before rebinding.
            BottomPager.CurrentPageIndex = TopPager.CurrentPageIndex;
            MyDataBind(false);
        }

        protected void BottomPager_PageChanged(object src, EventArgs e)
        {
            // MyDataBind reads the page index from TopPager, so the bottom pager's index must be
            // copied into TopPager before the rebind.
            TopPager.CurrentPageIndex = BottomPager.CurrentPageIndex;
            MyDataBind(false);
        }
    }
}
