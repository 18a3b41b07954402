/*
 * Displays one photo page and builds its layout on every request. Comment list and comment form
 * controls are tied to this photo, and the sidebar holds photo info, news and member panel
 * modules. A jump button looks up a photo by its number within the album, then redirects to it or
 * shows an alert.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Braletro.Blog.Web.ControlBase;
using Braletro.WebSite.Blogger.Module;
using VALRETEC.WebSite.Blog.Blogger.Module;

namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
    public partial class PhotoView : Braletro.Album.Web.PageBase.Photo
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "查看实际相片";
            // Called outside any IsPostBack check, because controls added with LoadControl must be
            // created and added again on each request to exist during postback events.
            LayoutLoad();
        }

        protected void LayoutLoad()
        {
            Braletro.WebSite.Blogger.Module.CommentList _CommentList = ((Braletro.WebSite.Blogger.Module.CommentList)LoadControl("../Module/CommentList.ascx"));
            // The list and the form get the same module type name, blog ID and parent photo ID, so
            // comments added here are the ones the list shows.
            _CommentList.ModuleTypeName = "Braletro.Album.Photo";
            _CommentList.ModuleID = MyBlogData.ID;
            _CommentList.ParentID = PhotoData.ID;
            phCommentList.Controls.Add(_CommentList);

            Braletro.WebSite.Blogger.Module.CommentAdd _CommentAdd = ((Braletro.WebSite.Blogger.Module.CommentAdd)LoadControl("../Module/CommentAdd.ascx"));
            _CommentAdd.ModuleTypeName = "Braletro.Album.Photo";
            _CommentAdd.ModuleID = MyBlogData.ID;
            _CommentAdd.ParentID = PhotoData.ID;
            // Only the form gets the photo title, as ContentTitle.
            _CommentAdd.ContentTitle = PhotoData.Title;
            phCommentAdd.Controls.Add(_CommentAdd);

            // The photo info module gets both the album and the photo records.
            VALRETEC.WebSite.Blog.Blogger.Module.PhotoInfo _albumView = ((VALRETEC.WebSite.Blog.Blogger.Module.PhotoInfo)LoadControl("../Module/PhotoInfo.ascx"));
            _albumView.AlbumData = AlbumData;
            _albumView.PhotoData = PhotoData;

            Braletro.WebSite.Blogger.Module.News _News = ((Braletro.WebSite.Blogger.Module.News)LoadControl("../Module/News.ascx"));
            Braletro.WebSite.Blogger.Module.MemberPanel _MemberPanel = ((Braletro.WebSite.Blogger.Module.MemberPanel)LoadControl("../Module/MemberPanel.ascx"));
            // Sidebar modules render in the order they are added: photo info, then news, then
            // member panel.
            phSidebar.Controls.Add(_albumView);
            phSidebar.Controls.Add(_News);
            phSidebar.Controls.Add(_MemberPanel);
        }

        protected void btnGoPhoto_Click(object sender, EventArgs e)
        {
            int NowNum = Caltenix.DataType.Convert.ToInt32(tbGoPhotoNum.Text, 1, int.MaxValue, 0);
            // A positive result is read as a photo found at that position in the photo's album.
            int PhotoID = brPhoto.GetIDByNum(PhotoData.AlbumID, NowNum);
            if (PhotoID > 0)
            {
                // Clears any buffered output before the redirect.
                Response.Clear();
                Response.Redirect(MyBloggerUrl + "/Album/" + AlbumData.ID + "/" + PhotoID + ExtensionName);
            }
            else
            {
                // Writes a script that shows an alert and then reloads CurrentUrl.
                Response.Write("<script>alert('目标图片不存在!');location='" + CurrentUrl + "'</script>");
            }
        }
    }
}
