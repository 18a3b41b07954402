/*
 * Album management page for a blogger's admin area, which lists the blog's albums in the rpAlbum
 * repeater inside an UpdatePanel. On the first load it checks permission code 22, stores the
 * member group's upload limit in ViewState and binds the list. While each row is created,
 * rpAlbum_ItemCreated loads the row's DataRow into protected fields (description, channel name,
 * cover URL, view-status icon, photo count) for the item template to read. rpAlbum_UpdateCommand
 * handles title edits, description edits and deletion, each behind its own permission code. Errors
 * are reported through client alert scripts, and the list is then bound again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.DataType;
using Braletro.Album.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Public.BusinessRules;

namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
    public class AlbumManage : BloggerAdmin
    {
        private Braletro.Album.BusinessRules.Album brAlbum = new Braletro.Album.BusinessRules.Album();
        private Photo brPhoto = new Photo();
        private Channel brChannel = new Channel();
        /// <summary>
        /// Fields 82 to 88 are overwritten for each repeater row, so their values hold only for the
        /// row currently being created.
        /// </summary>
        protected int PhotoNum;
        protected string CoverPhoto;
        protected string ViewStatusIcon;
        protected string AlbumDescription;
        protected string ChannelName;
        protected DataRow drAlbumData;
        private Braletro.Public.Entity.pbChannel ChannelData;
        protected HtmlForm MainForm;
        protected ScriptManager ScriptManager1;
        protected UpdateProgress UpdateProgress1;
        protected UpdatePanel AlbumListUpdatePanel;
        protected Repeater rpAlbum;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "相册管理";

            // The permission check and the first bind run only on the initial GET. Postbacks
            // rebuild the list from view state or through MyDataBind after a command.
            if (!this.IsPostBack)
            {
                //权限检查
                MemberGroup mg = new MemberGroup();
                bool[] power = mg.PowerCheck(this.Member.MemberGroupID, 22);
                // Only the first element of the returned array decides access here.
                if (power[0] == false)
                {
                    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(22));
                    // Returning after Handler.Error skips storing the upload limit and binding the
                    // list.
                    return;
                }

                try
                {
                    // The raw limit is divided by 1024 and formatted with ".##", so 1536 becomes
                    // "1.5", 2048 becomes "2" and 512 becomes ".5", with no leading zero.
                    ViewState["UploadMaxSize"] =
                        ((decimal) (new MemberGroup().LoadData(Member.MemberGroupID).UploadMaxSize)/1024).ToString(
                            ".##");
                }
                catch
                {
                    // If loading the member group or converting the value throws, the page falls
                    // back to 0 and does not show an error.
                    ViewState["UploadMaxSize"] = 0;
                }

                MyDataBind();
            }
        }
        public void MyDataBind()
        {

            // Binding raises rpAlbum_ItemCreated once per album row, which fills the per-row
            // fields.
            rpAlbum.DataSource = brAlbum.LoadDataSet(MyBlogData.ID, -1, -1);
            rpAlbum.DataBind();
        }

        protected void rpAlbum_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null for header, footer and separator items, and for items rebuilt from
            // view state on postback. The fields are filled only during an actual bind.
            if (e.Item.DataItem != null)
            {
                drAlbumData = ((DataRowView) e.Item.DataItem).Row;

                // An empty or missing description shows a click-to-add prompt in its place.
                if (drAlbumData["Description"] == null || drAlbumData["Description"].ToString() == string.Empty)
                {
                    AlbumDescription = "单击可添加说明...";
                }
                else
                {
                    AlbumDescription = drAlbumData["Description"].ToString();
                }

                ChannelData =
                    brChannel.LoadData(Caltenix.DataType.Convert.ToInt32(drAlbumData["ChannelID"], 1, Int32.MaxValue, 0));
                // If no channel is found, the name is left empty rather than throwing.
                ChannelName = ChannelData != null ? ChannelData.DisplayName : string.Empty;

                // A stored cover file name is placed under the upload directory. Without one, a
                // default image under the application URL is used.
                if (!String.IsNullOrEmpty((drAlbumData["CoverPhoto"].ToString())))
                {
                    CoverPhoto = AppSetting.UploadDirectory + "/" + drAlbumData["CoverPhoto"].ToString();
                }
                else
                {
                    CoverPhoto = AppUrl + "/Blogger/Admin/Album/Images/DefaultCoverPhoto.gif";
                }

                // ViewStatus values "1" to "5" each pick an icon. Any other value, including an
                // empty one, gets the same public icon as "2".
                switch (drAlbumData["ViewStatus"].ToString())
                {
                    case "1":
                        ViewStatusIcon = "<img alt=\"密码保护\" src=\"" + AppUrl +
                                         "/Blogger/Admin/Album/Images/vs_Password.gif\" />";
                        break;
                    case "2":
                        ViewStatusIcon = "<img alt=\"公开\" src=\"" + AppUrl +
                                         "/Blogger/Admin/Album/Images/vs_Public.gif\" />";
                        break;
                    case "3":
                        ViewStatusIcon = "<img alt=\"会员可见\" src=\"" + AppUrl +
                                         "/Blogger/Admin/Album/Images/vs_Member.gif\" />";
                        break;
                    case "4":
                        ViewStatusIcon = "<img alt=\"好友可见\" src=\"" + AppUrl +
                                         "/Blogger/Admin/Album/Images/vs_Friend.gif\" />";
                        break;
                    case "5":
                        ViewStatusIcon = "<img alt=\"私人相册\" src=\"" + AppUrl +
                                         "/Blogger/Admin/Album/Images/vs_Private.gif\" />";
                        break;
                    default:
                        ViewStatusIcon = "<img alt=\"公开\" src=\"" + AppUrl +
                                         "/Blogger/Admin/Album/Images/vs_Public.gif\" />";
                        break;
                }

                // The cast requires the ID column to hold a boxed Int32; any other type throws
                // InvalidCastException.
                PhotoNum = brPhoto.RecordCount((int) drAlbumData["ID"], MyBlogData.ID, -1);
            }
        }

        protected void rpAlbum_UpdateCommand(object source, RepeaterCommandEventArgs e)
        {
            int albumID = 0;
            // If the lbAlbumID label is missing, albumID stays 0.
            if (e.Item.FindControl("lbAlbumID") != null)
            {
                albumID =
                    Caltenix.DataType.Convert.ToInt32(
                        ((Label) (e.Item.FindControl("lbAlbumID"))).Text, 1, Int32.MaxValue, 0);
            }

            bool[] power;

            // The argument is lower-cased, so matching is case-insensitive. An unknown argument
            // changes nothing and only rebinds the list.
            switch (e.CommandArgument.ToString().ToLower())
            {
                case "updatetitle":
                    TextBox tbTitle = null;
                    if (e.Item.FindControl("tbTitle") != null)
                    {
                        tbTitle = ((TextBox) (e.Item.FindControl("tbTitle")));
                    }
                    else
                    {
                        // A missing text box shows a generic alert and breaks out, so the list is
                        // still bound again.
                        ScriptManager.RegisterClientScriptBlock(AlbumListUpdatePanel, typeof (UpdatePanel),
                                                                "UpdateTitleError",
                                                                "alert('发生系统未知错误,请刷新该页面,如果错误继续,则请与系统管理员联系!');",
                                                                true);
                        break;
                    }
                    try
                    {
                        //权限检查
                        MemberGroup mg = new MemberGroup();
                        // Title and description edits both need permission code 24, while deletion
                        // needs code 25.
                        power = mg.PowerCheck(Member.MemberGroupID, 24);
                        if (!power[0])
                        {
                            ScriptManager.RegisterClientScriptBlock(AlbumListUpdatePanel, typeof (UpdatePanel),
                                                                    "UpdateTitleError",
                                                                    "alert('" +
                                                                    new PowerCheck(24).
                                                                        Message + "');", true);
                            // Return, unlike break, skips the MyDataBind call at the end, so a
                            // denied edit leaves the list unbound for this response.
                            return;
                        }

                        brAlbum.UpdateTitle(albumID, tbTitle.Text);
                    }
                    catch (Exception Exp)
                    {
                        // Any exception from the permission check or the update is shown as an
                        // alert. Control then breaks out and rebinds the list.
                        ScriptManager.RegisterClientScriptBlock(AlbumListUpdatePanel, typeof (UpdatePanel),
                                                                "UpdateTitleError", "alert('" + Exp.Message + "');",
                                                                true);
                    }
                    break;
                case "updatedescription":
                    TextBox tbDescription = null;
                    if (e.Item.FindControl("tbDescription") != null)
                    {
                        tbDescription = ((TextBox) (e.Item.FindControl("tbDescription")));
                    }
                    else
                    {
                        ScriptManager.RegisterClientScriptBlock(AlbumListUpdatePanel, typeof (UpdatePanel),
                                                                "UpdateDescriptionError",
                                                                "alert('发生系统未知错误,请刷新该页面,如果错误继续,则请与系统管理员联系!');",
                                                                true);
                        break;
                    }
                    try
                    {
                        //权限检查
                        MemberGroup mg = new MemberGroup();
                        power = mg.PowerCheck(Member.MemberGroupID, 24);
                        if (!power[0])
                        {
                            ScriptManager.RegisterClientScriptBlock(AlbumListUpdatePanel, typeof (UpdatePanel),
                                                                    "UpdateDescriptionError",
                                                                    "alert('" +
                                                                    new PowerCheck(24).
                                                                        Message + "');", true);
                            return;
                        }
                        brAlbum.UpdateDescription(albumID, tbDescription.Text);
                    }
                    catch (Exception Exp)
                    {
                        ScriptManager.RegisterClientScriptBlock(AlbumListUpdatePanel, typeof (UpdatePanel),
                                                                "UpdateDescriptionError",
                                                                "alert('" + Exp.Message + "');", true);
                    }
                    break;
                case "deletealbum":

                    try
                    {
                        //权限检查
                        MemberGroup mg = new MemberGroup();
                        power = mg.PowerCheck(Member.MemberGroupID, 25);
                        if (!power[0])
                        {
                            ScriptManager.RegisterClientScriptBlock(AlbumListUpdatePanel, typeof (UpdatePanel),
                                                                    "DeleteAlbumError",
                                                                    "alert('" + new PowerCheck(25).Message + "');",
                                                                    true);
                            return;
                        }

                        // The album ID comes from the row's label, and the page does not check
                        // that it belongs to MyBlogData before deleting.
                        brAlbum.Delete(albumID);
                    }
                    catch (Exception Exp)
                    {
                        ScriptManager.RegisterClientScriptBlock(AlbumListUpdatePanel, typeof (UpdatePanel),
                                                                "DeleteAlbumError", "alert('" + Exp.Message + "');",
                                                                true);
                    }
                    break;
            }
            // Rebinding after every handled command shows the new title, description or removed
            // album inside the UpdatePanel.
            MyDataBind();
        }
    }
}
