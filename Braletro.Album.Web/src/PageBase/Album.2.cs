/*
 * Decides, before the page renders, whether the album named by the AlbumID request value may be
 * shown, and keeps the loaded record in AlbumData for derived pages. The checks run in order and
 * each failure stops the method: the album must exist, belong to the current blog, pass its
 * password check, and satisfy the login and private rules for its ViewStatus. Photo calls this
 * first and then relies on AlbumData.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Caltenix.Security;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common.Entity;
using Braletro.Common.BusinessRules;
using Braletro.Common.Web;
using Braletro.Blog.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Web.PageBase;

namespace Braletro.Album.Web.PageBase
{
    public class Album : Blogger
    {
        /// <summary>
        /// The parsed AlbumID request value; it is filled before AlbumData is loaded.
        /// </summary>
        protected int AlbumID;
        protected Braletro.Album.Entity.Album AlbumData;

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            // The parse is given the range 1 to int.MaxValue and 0 as the fallback value.
            AlbumID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);
            AlbumData = new Braletro.Album.BusinessRules.Album().LoadData(AlbumID);
            if (AlbumData == null)
            {
                Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Album/Default" + ExtensionName, new Braletro.Common.Exception.DataIsNull("相册"));
                return;
            }
            else if (AlbumData.BlogID != MyBlogData.ID)
            {
                // An album from another blog is rejected even if it exists, and the error page
                // links back to the blog's home page instead of its album list.
                Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Default" + ExtensionName, new Braletro.Common.Exception.Other("该相册不属于当前博客,不允许浏览!"));
                return;
            }
            else
            {
                // Only ViewStatus 1 with a non-empty password is checked, so ViewStatus 1 with an
                // empty password falls through to the later rules.
                if (AlbumData.ViewStatus == 1 && !string.IsNullOrEmpty(AlbumData.Password))
                {
                    // The session key is per album, for example "album_Password_7", so entering
                    // one album's password does not open another album.
                    if (Session["album_Password_" + AlbumData.ID] == null)
                    {
                        Response.Redirect(MyBloggerUrl + "/PassWordCheck" + ExtensionName + "?Type=album&ID=" + AlbumData.ID + "&Url=" + Server.UrlEncode(CurrentUrl));
                        return;
                    }
                    else if (Session["album_Password_" + AlbumData.ID].ToString() != AlbumData.Password)
                    {
                        // A stored value that no longer matches, for example after the password
                        // changed, shows an alert and sends the browser back to the password page.
                        Response.Write("<script>alert('密码输入错误！');location='" + MyBloggerUrl + "/PassWordCheck" + ExtensionName + "?Type=album&ID=" + AlbumData.ID + "&Url=" + Server.UrlEncode(CurrentUrl) + "'</script>");
                        Response.End();
                        return;
                    }
                }
                // Any ViewStatus above 2, such as 3, 4 or 5, needs a logged-in user.
                if (AlbumData.ViewStatus > 2 && !IsLogin)
                {
                    Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Album/Default" + ExtensionName, new Braletro.Common.Exception.Other("此相册必须是本站会员登录后才可以浏览."));
                    return;
                }
                switch (AlbumData.ViewStatus)
                {
                    // Status 5 also passed the login rule above, so a private album needs both a
                    // login and blog-owner membership.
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
