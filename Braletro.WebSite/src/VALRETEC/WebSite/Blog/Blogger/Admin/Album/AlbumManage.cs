/*
 * Shows the current blog's photo albums in a repeater inside an UpdatePanel and handles in-place
 * title and description edits and deletion. On first load, Page_Load checks the member group with
 * PowerCheck, stores the group's upload limit in ViewState and binds the list. rpAlbum_ItemCreated
 * fills page fields with each album's description, channel name, cover image, view-status icon and
 * photo count. rpAlbum_UpdateCommand confirms through IsMyAlbum that the album belongs to this
 * blog and checks the action's own PowerCheck number. It reports problems as client alerts
 * registered on the UpdatePanel, then rebinds the list.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Braletro.Blog.Web.PageBase;
using Braletro.Public.Entity;

namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
    public class AlbumManage : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        private Braletro.Album.BusinessRules.Album brAlbum= new Braletro.Album.BusinessRules.Album();
        private Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();
        private Braletro.Public.BusinessRules.Channel brChannel=new Braletro.Public.BusinessRules.Channel();

        /// <summary>
        /// Per-item values written by rpAlbum_ItemCreated and replaced for each album row.
        /// </summary>
        protected int PhotoNum;
        protected System.Data.DataRow drAlbumData;
        protected string CoverPhoto;
        protected string ViewStatusIcon;
        protected string AlbumDescription;
        protected string ChannelName;
        private pbChannel ChannelData;

        protected HtmlForm MainForm;
        protected ScriptManager ScriptManager1;
        protected UpdateProgress UpdateProgress1;
        protected UpdatePanel AlbumListUpdatePanel;
        protected Repeater rpAlbum;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "相册管理";
            if(!IsPostBack)
            {
                // Number 22 is checked only on first load. Postbacks skip it and rely on the
                // per-action checks in rpAlbum_UpdateCommand.
                bool[] p = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, 22);
                if (!p[0])
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(22));
                    return;
                }
                try
                {
                    // The cast turns UploadMaxSize into decimal before dividing, so 1536 gives 1.5
                    // rather than 1. Any exception while loading the group stores 0.
                    ViewState["UploadMaxSize"] = (decimal)new Braletro.Public.BusinessRules.MemberGroup().LoadData(Member.MemberGroupID).UploadMaxSize/1024;
                }
                catch
                {
                    ViewState["UploadMaxSize"] = 0;
                }
                MyDataBind();
            }
        }
        public void MyDataBind()
        {
            rpAlbum.DataSource = brAlbum.LoadDataSet(MyBlogData.ID,-1,-1);
            rpAlbum.DataBind();
        }

        /// <summary>
        /// Reloads this blog's album list and reports whether any row's converted ID equals
        /// albumID. A null or table-less result counts as not owned.
        /// </summary>
        private bool IsMyAlbum(int albumID)
        {
            DataSet dsMyAlbum = brAlbum.LoadDataSet(MyBlogData.ID, -1, -1);
            if (dsMyAlbum == null || dsMyAlbum.Tables.Count == 0)
            {
                return false;
            }
            foreach (DataRow dr in dsMyAlbum.Tables[0].Rows)
            {
                if (Caltenix.DataType.Convert.ToInt32(dr["ID"], 1, int.MaxValue, 0) == albumID)
                {
                    return true;
                }
            }
            return false;
        }

        protected void rpAlbum_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drAlbumData = ((System.Data.DataRowView)e.Item.DataItem).Row;

                // An empty or null description is replaced with a placeholder prompt.
                if (drAlbumData["Description"]==null || drAlbumData["Description"].ToString()==string.Empty)
                {
                    AlbumDescription = "单击可添加说明...";
                }
                else
                {
                    AlbumDescription = drAlbumData["Description"].ToString();
                }

                // Looks up the album's channel for every row to show its DisplayName.
                ChannelData = brChannel.LoadData(Caltenix.DataType.Convert.ToInt32(drAlbumData["ChannelID"], 1, int.MaxValue, 0));
                ChannelName = ChannelData != null ? ChannelData.DisplayName : string.Empty;

                // Uploaded covers are addressed under AppSetting.UploadDirectory; albums without
                // one use the default cover image under AppUrl.
                if (!string.IsNullOrEmpty(drAlbumData["CoverPhoto"].ToString()))
                {
                    CoverPhoto = Braletro.Common.AppSetting.UploadDirectory + "/" + drAlbumData["CoverPhoto"].ToString();
                }
                else
                {
                    CoverPhoto = AppUrl + "/Blogger/Admin/Album/Images/DefaultCoverPhoto.gif";
                }

                // ViewStatus values 1 to 5 each pick their own icon. Any other value, including an
                // empty one, gets the same icon as 2.
                switch (drAlbumData["ViewStatus"].ToString())
                {
                    case"1":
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
                // Photo count is queried once per album row.
                PhotoNum = brPhoto.RecordCount((int)drAlbumData["ID"], MyBlogData.ID, -1);
            }
        }
        /// <summary>
        /// Runs the in-place album action named by the command argument, always against an album
        /// this blog owns.
        /// </summary>
        protected void rpAlbum_UpdateCommand(object source, RepeaterCommandEventArgs e)
        {
            int AlbumID = 0;
            // The album ID comes from the item's lbAlbumID label; if the label is missing, AlbumID
            // stays 0.
            if (e.Item.FindControl("lbAlbumID") != null)
            {
                AlbumID = Caltenix.DataType.Convert.ToInt32(((Label)e.Item.FindControl("lbAlbumID")).Text, 1, int.MaxValue, 0);
            }
            // Albums not in this blog's own list are never changed; the list is just rebound.
            if (!IsMyAlbum(AlbumID))
            {
                MyDataBind();
                return;
            }
            // CommandArgument is lowercased, so letter case in the markup does not matter. Unknown
            // values fall through to the rebind.
            switch (e.CommandArgument.ToString().ToLower())
            {
                case "updatetitle":
                    TextBox tbTitle = null;
                    if (e.Item.FindControl("tbTitle") != null)
                    {
                        tbTitle = (TextBox)e.Item.FindControl("tbTitle");
                    }
                    else
                    {
                        //出错提示
                        ScriptManager.RegisterClientScriptBlock(this.AlbumListUpdatePanel, typeof(UpdatePanel), "UpdateTitleError", "alert('发生系统未知错误,请刷新该页面,如果错误继续,则请与系统管理员联系!');", true);
                    }
                    try
                    {
                        // Title edits need number 24 in PowerCheck. A refusal shows an alert and
                        // returns before the final rebind.
                        bool[] pcUpdateTitle = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, 24);
                        if (!pcUpdateTitle[0])
                        {
                            ScriptManager.RegisterClientScriptBlock(this.AlbumListUpdatePanel, typeof(UpdatePanel), "UpdateTitleError", "alert('" + new Braletro.Common.Exception.PowerCheck(24).Message + "');", true);
                            return;
                        }
                        brAlbum.UpdateTitle(AlbumID, tbTitle.Text);
                    }
                    catch (Exception exception)
                    {
                        // Registering on the UpdatePanel makes the alert run after the partial
                        // postback, with the exception message as its text.
                        ScriptManager.RegisterClientScriptBlock(this.AlbumListUpdatePanel, typeof(UpdatePanel), "UpdateTitleError", "alert('" + System.Web.HttpUtility.JavaScriptStringEncode(exception.Message) + "');", true);
                    }
                    break;
                case "updatedescription":
                    TextBox tbDescription = null;
                    if (e.Item.FindControl("tbDescription") != null)
                    {
                        tbDescription = (TextBox)e.Item.FindControl("tbDescription");
                    }
                    else
                    {
                        //出错提示
                        ScriptManager.RegisterClientScriptBlock(this.AlbumListUpdatePanel, typeof(UpdatePanel), "UpdateDescriptionError", "alert('发生系统未知错误,请刷新该页面,如果错误继续,则请与系统管理员联系!');", true);
                    }
                    try
                    {
                        // Description edits are checked against the same number 24 as title edits.
                        bool[] pcUpdateDescription = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, 24);
                        if (!pcUpdateDescription[0])
                        {
                            ScriptManager.RegisterClientScriptBlock(this.AlbumListUpdatePanel, typeof(UpdatePanel), "UpdateDescriptionError", "alert('" + new Braletro.Common.Exception.PowerCheck(24).Message + "');", true);
                            return;
                        }
                        brAlbum.UpdateDescription(AlbumID,tbDescription.Text);
                    }
                    catch (Exception exception)
                    {
                        ScriptManager.RegisterClientScriptBlock(this.AlbumListUpdatePanel, typeof(UpdatePanel), "UpdateDescriptionError", "alert('" + System.Web.HttpUtility.JavaScriptStringEncode(exception.Message) + "');", true);
                    }
                    break;
                case "deletealbum":
                    try
                    {
                        // Deletion is checked against number 25, separately from the edits.
                        bool[] pcDeleteAlbum = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, 25);
                        if (!pcDeleteAlbum[0])
                        {
                            ScriptManager.RegisterClientScriptBlock(this.AlbumListUpdatePanel, typeof(UpdatePanel), "DeleteAlbumError", "alert('" + new Braletro.Common.Exception.PowerCheck(25).Message + "');", true);
                            return;
                        }

                        brAlbum.Delete(AlbumID);
                    }
                    catch (Exception exception)
                    {
                        ScriptManager.RegisterClientScriptBlock(this.AlbumListUpdatePanel, typeof(UpdatePanel), "DeleteAlbumError", "alert('" + System.Web.HttpUtility.JavaScriptStringEncode(exception.Message) + "');", true);
                    }
                    break;
                default:
                    break;
            }
            // Every action that did not return early, including one that threw, rebinds so the
            // list shows current titles, descriptions and remaining albums.
            MyDataBind();
        }
    }
}
