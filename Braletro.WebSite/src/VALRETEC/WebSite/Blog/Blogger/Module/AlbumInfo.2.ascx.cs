/*
 * Fills protected display fields for one album when the control loads: a cover image URL, a photo
 * count, a channel display name and an HTML image tag for the album's view status. AlbumData must
 * be assigned before Page_Load runs. If it is null, an error is reported through Error.Error and
 * the handler returns early, so the other fields stay unset. Skin-based image URLs are built from
 * MyPage.AppUrl, "/Skins/" and SkinInfo.SkinPath.
 */
namespace VALRETEC.WebSite.Blog.Blogger.Module
{
    using System;

    using Common = Braletro.Common;
    using Web = Braletro.Public.Web;
    using Blog = Braletro.Blog;
    using Public = Braletro.Public;
    using Error= Braletro.Common.Web.Handler;
    using Exception = Braletro.Common.Exception;
    using Album = Braletro.Album;
    using Channel= Braletro.Public.BusinessRules.Channel;
    using Caltenix.DataType;
    using Convert = Caltenix.DataType.Convert;

    public class AlbumInfo : Blog.Web.ControlBase.BloggerModule
    {
        /// <summary>
        /// The album to describe. Nothing in this class assigns it, so it must be set from outside
        /// before the page's load event fires.
        /// </summary>
        public Album.Entity.Album AlbumData;

        protected int PhotoNum;
        protected string CoverPhoto;
        protected string ChannelName;
        protected string ViewStatusIcon;

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = "相册信息";

            
            if (AlbumData == null)
            {
                // The error carries the page title, the current URL and a link back to this
                // blogger's album management page, using the page's extension name. A DataIsNull
                // exception naming the album goes with it.
                Error.Error(((Blog.Web.ControlBase.BloggerControl)this).MyPage.MyTitle, ((Blog.Web.ControlBase.BloggerControl)this).MyPage.CurrentUrl, ((Blog.Web.ControlBase.BloggerControl)this).MyPage.MyBloggerUrl + "/Admin/Album/AlbumManage" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.ExtensionName, new Exception.DataIsNull("相册"));
                return;
            }

            // An album with a null or empty cover falls back to the skin's placeholder image
            // instead of an upload URL.
            if (!string.IsNullOrEmpty(AlbumData.CoverPhoto))
            {
                CoverPhoto = Common.AppSetting.UploadUrl + "/" + AlbumData.CoverPhoto;
            }
            else
            {
                CoverPhoto = ((Blog.Web.ControlBase.BloggerControl)this).MyPage.AppUrl + "/Skins/" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.SkinInfo.SkinPath + "/Album/CoverPhoto_Not.gif";
            }
            
            Album.BusinessRules.Photo BrPhoto = new Album.BusinessRules.Photo();
            // The count is filtered by both this album's ID and the current blog's ID, with -1 as
            // the third argument.
            PhotoNum = BrPhoto.RecordCount(AlbumData.ID, ((Blog.Web.ControlBase.BloggerControl)this).MyPage.MyBlogData.ID, -1);

            Channel BrChannel = new Channel();
            // ChannelID is converted with Caltenix's Convert helper, which is given 1,
            // int.MaxValue and 0, before the channel record is loaded.
            Public.Entity.pbChannel Channel = BrChannel.LoadData(Convert.ToInt32(AlbumData.ChannelID, 1, int.MaxValue, 0));
            ChannelName = Channel.DisplayName;


            // Statuses 1 to 5 each choose their own icon from the skin's Album folder, with
            // matching alt text.
            switch (AlbumData.ViewStatus)
            {
                case 1:
                    ViewStatusIcon = "<img alt=\"密码保护\" src=\"" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.AppUrl + "/Skins/" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.SkinInfo.SkinPath + "/Album/vs_Password.gif\" />";
                    break;
                case 2:
                    ViewStatusIcon = "<img alt=\"公开\" src=\"" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.AppUrl + "/Skins/" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.SkinInfo.SkinPath + "/Album/vs_Public.gif\" />";
                    break;
                case 3:
                    ViewStatusIcon = "<img alt=\"会员可见\" src=\"" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.AppUrl + "/Skins/" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.SkinInfo.SkinPath + "/Album/vs_Member.gif\" />";
                    break;
                case 4:
                    ViewStatusIcon = "<img alt=\"好友可见\" src=\"" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.AppUrl + "/Skins/" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.SkinInfo.SkinPath + "/Album/vs_Friend.gif\" />";
                    break;
                case 5:
                    ViewStatusIcon = "<img alt=\"私人相册\" src=\"" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.AppUrl + "/Skins/" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.SkinInfo.SkinPath + "/Album/vs_Private.gif\" />";
                    break;
                // Any status outside 1 to 5 is shown with the same public icon as status 2.
                default:
                    ViewStatusIcon = "<img alt=\"公开\" src=\"" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.AppUrl + "/Skins/" + ((Blog.Web.ControlBase.BloggerControl)this).MyPage.SkinInfo.SkinPath + "/Album/vs_Public.gif\" />";
                    break;
            }
        }
    }
}
