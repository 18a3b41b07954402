/*
 * Extends the album check to a single photo: the base OnPreInit first validates the album, then
 * the photo named by the PhotoID request value is loaded into PhotoData and put through the same
 * order of checks. It checks existence, membership in the current album, the password through a
 * session entry, the login requirement and the private rule. Photo passwords use their own session
 * keys, so an album password does not unlock a photo.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common.Web;
using Braletro.Album.Entity;

namespace Braletro.Album.Web.PageBase
{
    public class Photo : Album
    {
        protected string ViewStatusDisplay;
        protected string DescriptionDisplay;
        protected string ChannelDisplay;
        protected string[] Tags;

        /// <summary>
        /// Created when the page object is built, so it already exists when OnPreInit runs.
        /// </summary>
        protected Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();

        protected Braletro.Album.Entity.Photo PhotoData;

        protected override void OnPreInit(EventArgs e)
        {
            // Must run first, because the album check below compares against AlbumData.ID.
            base.OnPreInit(e);
            // Parsed with the same bounds and 0 fallback as AlbumID.
            int photoID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PhotoID"), 1, int.MaxValue, 0);
            PhotoData = brPhoto.LoadData(photoID);
            if (PhotoData == null)
            {
                Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Album/Default" + ExtensionName, new Braletro.Common.Exception.DataIsNull("相片"));
                return;
            }
            else if (PhotoData.AlbumID != AlbumData.ID)
            {
                // The error links to the album the photo really belongs to; a photo in album 12
                // gives a URL ending in "/Album/12/Default" plus the extension.
                Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Album/" + PhotoData.AlbumID + "/Default" + ExtensionName, new Braletro.Common.Exception.Other("相片不属于当前相册,不允许浏览!"));
                return;
            }
            else
            {
                if (PhotoData.ViewStatus == 1 && !string.IsNullOrEmpty(PhotoData.Password))
                {
                    // Keyed per photo, for example "photo_Password_40", kept apart from album
                    // keys.
                    if (Session["photo_Password_" + PhotoData.ID] == null)
                    {
                        Response.Redirect(MyBloggerUrl + "/PassWordCheck" + ExtensionName + "?Type=photo&ID=" + PhotoData.ID + "&Url=" + Server.UrlEncode(CurrentUrl));
                        return;
                    }
                    else if (Session["photo_Password_" + PhotoData.ID].ToString() != PhotoData.Password)
                    {
                        // A mismatched stored password alerts the user and returns them to the
                        // password page with the photo type and ID.
                        Response.Write("<script>alert('密码输入错误！');location='" + MyBloggerUrl + "/PassWordCheck" + ExtensionName + "?Type=photo&ID=" + PhotoData.ID + "&Url=" + Server.UrlEncode(CurrentUrl) + "'</script>");
                        Response.End();
                        return;
                    }
                }
                // Uses the photo's own ViewStatus, so a photo with status 3 or above needs a login
                // even inside an album that doesn't.
                if (PhotoData.ViewStatus > 2 && !IsLogin)
                {
                    Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Album/Default" + ExtensionName, new Braletro.Common.Exception.Other("此相册必须是本站会员登录后才可以浏览."));
                    return;
                }
                switch (PhotoData.ViewStatus)
                {
                    // Status 5 means a private photo here, shown only to blog-owner members.
                    case 5://私人
                        if (!IsBlogOwnerMember)
                        {
                            Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Album/Default" + ExtensionName, new Braletro.Common.Exception.Other("私人相册,不允许浏览."));
                        }
                        break;
                }
            }
        }
    }
}
