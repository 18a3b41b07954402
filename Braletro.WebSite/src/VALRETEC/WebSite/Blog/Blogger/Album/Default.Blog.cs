/*
 * Builds the album home page of a blog. Page_Load picks how much the visitor may see and loads the
 * albums. It shows the first returned album as the top album with its details and photos, then
 * lists the remaining albums and recent photo comments, and finally loads the sidebar. The top
 * album's values go into htTopAlbumInfo. While the repeaters bind, their ItemCreated handlers set
 * page fields such as CoverPhoto and PhotoNum for the row being bound, which the item templates
 * read.
 */
using System.Collections;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Caltenix.DataType;
using Braletro.Album.BusinessRules;
using Braletro.Album.Common;
using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Public.BusinessRules;

namespace VALRETEC.WebSite.Blog.Blogger.Album
{
    public class Default : Braletro.Blog.Web.PageBase.Blogger
    {
        protected string AlbumDescription;
        protected string CoverPhoto;
        protected string ViewStatusIcon;
        protected int PhotoNum;
        protected DataRow drAlbumData;
        protected string CommentTitle;
        protected string CommentFullTitle;
        protected string PhotoUrl;
        protected string SmallPhotoUrl;
        protected DataRow drPhotoData;
        protected HtmlForm MainForm;
        protected Panel plTopAlbum;
        protected Repeater rpTopAlbumPhotoList;
        protected Repeater rpAlbumList;
        protected Repeater rpCommentList;
        protected PlaceHolder phSidebar;
        /// <summary>
        /// Keyed values for the top album, filled in Page_Load: ID, Title, ViewCount, AddTime,
        /// ChannelName, Description, CoverPhoto, ViewStatusIcon and PhotoNum.
        /// </summary>
        protected Hashtable htTopAlbumInfo = new Hashtable();
        /// <summary>
        /// Shared by Page_Load and rpAlbumList_ItemCreated to count the photos of each album.
        /// </summary>
        private Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            MyTitle = "相册首页";

            Braletro.Album.BusinessRules.Album brAlbum = new Braletro.Album.BusinessRules.Album();
            // The level grows with the visitor: public for guests, member level once logged in,
            // and all for the blog owner; the owner check comes last, so it wins.
            short viewStatus = (short)2;

            //权限检查
            if (IsLogin)
            {
                viewStatus = 3;
            }

            if (IsBlogOwnerMember)
            {
                viewStatus = 5;
            }

            // Albums are loaded for this blog at the chosen level; the first row becomes the top
            // album.
            DataSet dsAlbum = brAlbum.LoadDataSet(MyBlogData.ID, viewStatus, true, 0, 7);

            // With no album returned, the top album panel is hidden and the album list binds to
            // the empty result.
            if (dsAlbum.Tables.Count > 0 && dsAlbum.Tables[0].Rows.Count > 0)
            {
                // This local hides the drAlbumData field, which stays untouched here and is used
                // by rpAlbumList_ItemCreated.
                DataRow drAlbumData = dsAlbum.Tables[0].Rows[0];
                int albumId = (int)drAlbumData["ID"];
                htTopAlbumInfo["ID"] = albumId;
                htTopAlbumInfo["Title"] = drAlbumData["Title"].ToString();
                htTopAlbumInfo["ViewCount"] = drAlbumData["ViewCount"].ToString();
                htTopAlbumInfo["AddTime"] = ((System.DateTime)drAlbumData["AddTime"]).ToString(DateFormat);

                // A channel that cannot be loaded is shown with the default name.
                Braletro.Public.Entity.pbChannel channelInfo = new Channel().LoadData((int)drAlbumData["ChannelID"]);
                if (channelInfo != null)
                {
                    htTopAlbumInfo["ChannelName"] = channelInfo.DisplayName;
                }
                else
                {
                    htTopAlbumInfo["ChannelName"] = "默认";
                }

                // An empty description is replaced by a placeholder text; rpAlbumList_ItemCreated
                // uses the same rule.
                if (drAlbumData["Description"] == null || drAlbumData["Description"].ToString() == string.Empty)
                {
                    htTopAlbumInfo["Description"] = "该相册暂时没有添加任何说明...";
                }
                else
                {
                    htTopAlbumInfo["Description"] = drAlbumData["Description"].ToString();
                }
                // Stored cover paths are relative to the upload URL; without one, the skin's
                // no-cover image is used.
                if (!string.IsNullOrEmpty(drAlbumData["CoverPhoto"].ToString()))
                {
                    htTopAlbumInfo["CoverPhoto"] = AppSetting.UploadUrl + "/" + drAlbumData["CoverPhoto"].ToString();
                }
                else
                {
                    htTopAlbumInfo["CoverPhoto"] = AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/CoverPhoto_Not.gif";
                }

                // Status 1 also swaps the cover for the skin's password image, even when a cover
                // is set; any unlisted status gets the public icon.
                switch (drAlbumData["ViewStatus"].ToString())
                {
                    case "1":
                        htTopAlbumInfo["ViewStatusIcon"] = "<img alt=\"密码保护\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Password.gif\" />";
                        htTopAlbumInfo["CoverPhoto"] = AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/CoverPhoto_Password.gif";
                        break;
                    case "2":
                        htTopAlbumInfo["ViewStatusIcon"] = "<img alt=\"公开\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Public.gif\" />";
                        break;
                    case "3":
                        htTopAlbumInfo["ViewStatusIcon"] = "<img alt=\"会员可见\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Member.gif\" />";
                        break;
                    case "4":
                        htTopAlbumInfo["ViewStatusIcon"] = "<img alt=\"好友可见\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Friend.gif\" />";
                        break;
                    case "5":
                        htTopAlbumInfo["ViewStatusIcon"] = "<img alt=\"私人相册\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Private.gif\" />";
                        break;
                    default:
                        htTopAlbumInfo["ViewStatusIcon"] = "<img alt=\"公开\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Public.gif\" />";
                        break;
                }

                // The photo count is taken with the same call used for each listed album.
                htTopAlbumInfo["PhotoNum"] = brPhoto.RecordCount((int)drAlbumData["ID"], MyBlogData.ID, -1);

                // Photos of the top album are bound only when its status differs from the Password
                // value; otherwise the photo repeater stays empty.
                if (drAlbumData["ViewStatus"].ToString() == "1")
                {
                }
                else
                {
                    rpTopAlbumPhotoList.DataSource = new Braletro.Album.BusinessRules.Photo().LoadDataSet(albumId, -1, -1, 0, 20);
                    rpTopAlbumPhotoList.DataBind();
                }

                // The top album is removed from the table so the album list below shows only the
                // others; this must run before rpAlbumList binds.
                dsAlbum.Tables[0].Rows.RemoveAt(0);
            }
            else
            {
                plTopAlbum.Visible = false;
            }

            rpAlbumList.DataSource = dsAlbum;
            rpAlbumList.DataBind();

            //评论列表
            Braletro.Public.BusinessRules.Comment brComment = new Braletro.Public.BusinessRules.Comment();
            // Comments are read for photos of this blog and limited to public ones.
            DataSet dsCommentList = brComment.LoadDataSet("Braletro.Album.Photo", MyBlogData.ID, -1, (short)2, string.Empty, 0, 10);
            rpCommentList.DataSource = dsCommentList;
            rpCommentList.DataBind();

            LayoutLoad();
        }

        protected void rpAlbumList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                // This is set before the item binds, so the template reads this row's values, and
                // each row overwrites the previous one. DataItem is null when items are rebuilt
                // from view state, so nothing is set then.
                drAlbumData = ((DataRowView)e.Item.DataItem).Row;
                if (drAlbumData["Description"] == null || drAlbumData["Description"].ToString() == string.Empty)
                {
                    AlbumDescription = "该相册暂时没有添加任何说明...";
                }
                else
                {
                    AlbumDescription = drAlbumData["Description"].ToString();
                }
                if (!string.IsNullOrEmpty(drAlbumData["CoverPhoto"].ToString()))
                {
                    CoverPhoto = AppSetting.UploadUrl + "/" + drAlbumData["CoverPhoto"].ToString();
                }
                else
                {
                    CoverPhoto = AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/CoverPhoto_Not.gif";
                }
                // Same status mapping as for the top album, including the password cover for
                // status 1.
                switch (drAlbumData["ViewStatus"].ToString())
                {
                    case "1":
                        ViewStatusIcon = "<img alt=\"密码保护\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Password.gif\" />";
                        CoverPhoto = AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/CoverPhoto_Password.gif";
                        break;
                    case "2":
                        ViewStatusIcon = "<img alt=\"公开\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Public.gif\" />";
                        break;
                    case "3":
                        ViewStatusIcon = "<img alt=\"会员可见\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Member.gif\" />";
                        break;
                    case "4":
                        ViewStatusIcon = "<img alt=\"好友可见\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Friend.gif\" />";
                        break;
                    case "5":
                        ViewStatusIcon = "<img alt=\"私人相册\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Private.gif\" />";
                        break;
                    default:
                        ViewStatusIcon = "<img alt=\"公开\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Public.gif\" />";
                        break;
                }
                // This runs one count query per listed album.
                PhotoNum = brPhoto.RecordCount((int)drAlbumData["ID"], MyBlogData.ID, -1);
            }
        }

        protected void rpCommentList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                CommentFullTitle = ((DataRowView)e.Item.DataItem).Row["Title"].ToString();
                // Titles longer than 12 characters are cut to 12 and followed by "...": a
                // 20-character title shows its first 12 characters plus the dots, while
                // CommentFullTitle keeps the whole text.
                if (CommentFullTitle.Length > 12)
                {
                    CommentTitle = CommentFullTitle.Substring(0, 12) + "...";
                }
                else { CommentTitle = CommentFullTitle; }
            }
        }

        protected void LayoutLoad()
        {
            //WebPart工具集
            Braletro.Public.BusinessRules.WebPart.Layout brLayout = new Braletro.Public.BusinessRules.WebPart.Layout();
            Braletro.Public.Common.WebPart webPart = new Braletro.Public.Common.WebPart();

            //加载布局
            System.Collections.Generic.List<Braletro.Public.Entity.wpLayout> dicWebPartLayout = brLayout.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blogger.Default");
            if (dicWebPartLayout.Count < 1) //不存在则使用默认布局
            {
                dicWebPartLayout = brLayout.LoadDataList(0, "Braletro.WebSite.Blogger.Default");
            }

            #region 加载WebPart
            foreach (Braletro.Public.Entity.wpLayout layoutInfo in dicWebPartLayout)
            {
                switch (layoutInfo.Place)
                {
                    case "sidebar":
                        webPart.LoadPageLayout(this, phSidebar, layoutInfo.Layout);
                        break;
                }
            }
            #endregion
        }

        protected void rpTopAlbumPhotoList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drPhotoData = ((DataRowView)e.Item.DataItem).Row;
                // PhotoUrl and SmallPhotoUrl come from the same FilePath and differ only in the
                // first flag passed to Helper.GetPhotoUrl.
                PhotoUrl = Helper.GetPhotoUrl(drPhotoData["FilePath"].ToString(), false, true);
                SmallPhotoUrl = Helper.GetPhotoUrl(drPhotoData["FilePath"].ToString(), true, true);
            }
        }
    }
}
