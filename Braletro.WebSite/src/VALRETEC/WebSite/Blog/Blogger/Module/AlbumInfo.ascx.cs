/*
 * Fills a module with the details of one album: the cover image, the photo count, the channel name
 * and a view status icon built from the host page's skin. The host page must set AlbumData before
 * this control loads. If AlbumData is still null, the control reports missing data through Handler
 * and stops before any field is set.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Public;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Blog.Common;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.ControlBase;
using Braletro.Album.BusinessRules;

namespace VALRETEC.WebSite.Blog.Blogger.Module
{
    public class AlbumInfo : BloggerModule
    {
        /// <summary>
        /// This field is public so the host page can assign it; null means there is no album to
        /// show.
        /// </summary>
        public Braletro.Album.Entity.Album AlbumData = null;
        protected int PhotoNum;
        protected string CoverPhoto;
        protected string ChannelName;
        protected string ViewStatusIcon;
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = "相册信息";

            if (AlbumData == null)
            {
                // The error points back to the blog's album management page.
                Handler.Error(MyPage.MyTitle, MyPage.CurrentUrl, MyPage.MyBloggerUrl + "/Admin/Album/AlbumManage" + MyPage.ExtensionName, new DataIsNull("相册"));
                return;
            }

            if (!string.IsNullOrEmpty(AlbumData.CoverPhoto))
            {
                // Uses the upload URL plus the stored file name; an empty name falls back to the
                // skin's no-cover image.
                CoverPhoto = Braletro.Common.AppSetting.UploadUrl + "/" + AlbumData.CoverPhoto;
            }
            else
            {
                CoverPhoto = MyPage.AppUrl + "/Skins/" + MyPage.SkinInfo.SkinPath + "/Album/CoverPhoto_Not.gif";
            }

            Braletro.Album.BusinessRules.Photo brPhoto = new Photo();
            PhotoNum = brPhoto.RecordCount(AlbumData.ID, MyPage.MyBlogData.ID, -1);

            Channel brChannel = new Channel();
            pbChannel ChannelData = brChannel.LoadData(Caltenix.DataType.Convert.ToInt32(AlbumData.ChannelID, 1, int.MaxValue, 0));
            // If no channel record comes back, ChannelName becomes empty instead of failing on
            // DisplayName.
            ChannelName = ChannelData != null ? ChannelData.DisplayName : string.Empty;

            // ViewStatus values 1 to 5 pick the password, public, member, friend and private
            // icons, and any other value shows the public icon. Unlike the album list, a
            // password-protected album keeps its own cover here.
            switch (AlbumData.ViewStatus)
            {
                case 1:
                    ViewStatusIcon = "<img alt=\"密码保护\" src=\"" + MyPage.AppUrl + "/Skins/" + MyPage.SkinInfo.SkinPath + "/Album/vs_Password.gif\" />";
                    break;
                case 2:
                    ViewStatusIcon = "<img alt=\"公开\" src=\"" + MyPage.AppUrl + "/Skins/" + MyPage.SkinInfo.SkinPath + "/Album/vs_Public.gif\" />";
                    break;
                case 3:
                    ViewStatusIcon = "<img alt=\"会员可见\" src=\"" + MyPage.AppUrl + "/Skins/" + MyPage.SkinInfo.SkinPath + "/Album/vs_Member.gif\" />";
                    break;
                case 4:
                    ViewStatusIcon = "<img alt=\"好友可见\" src=\"" + MyPage.AppUrl + "/Skins/" + MyPage.SkinInfo.SkinPath + "/Album/vs_Friend.gif\" />";
                    break;
                case 5:
                    ViewStatusIcon = "<img alt=\"私人相册\" src=\"" + MyPage.AppUrl + "/Skins/" + MyPage.SkinInfo.SkinPath + "/Album/vs_Private.gif\" />";
                    break;
                default:
                    ViewStatusIcon = "<img alt=\"公开\" src=\"" + MyPage.AppUrl + "/Skins/" + MyPage.SkinInfo.SkinPath + "/Album/vs_Public.gif\" />";
                    break;
            }
        }
    }
}
