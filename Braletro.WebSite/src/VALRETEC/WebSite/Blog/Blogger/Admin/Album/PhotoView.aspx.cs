/*
 * Shows one photo in the blogger admin area and builds its page from user controls loaded at run
 * time. The comment list and comment form are scoped to the "Braletro.Album.Photo" module type,
 * the blog's ID and this photo's ID. Photo details, news and member panels fill the sidebar. A
 * button lets the viewer jump to another photo by its number in the same album, or shows an alert
 * when that number has no photo.
 */
#region Using Namespaces

using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.WebSite.Blogger.Module;
using Braletro.Album.Web.PageBase;
using Braletro.Album.Common;
using Caltenix.DataType;

#endregion

namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
    public class PhotoView : Photo
    {
        protected HtmlForm MainForm;
        protected TextBox tbGoPhotoNum;
        protected Button btnGoPhoto;
        protected PlaceHolder phCommentList;
        protected PlaceHolder phCommentAdd;
        protected PlaceHolder phSidebar;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The title is set before the layout is built.
            this.MyTitle = "查看实际相片";
            this.LayoutLoad();
        }

        protected void LayoutLoad()
        {
            // The properties are set before the control is added, because a control added during
            // Load catches up on Load at once and binds with whatever values it has at that
            // moment.
            CommentList CommentList1 = (CommentList)this.LoadControl("../Module/CommentList.ascx");
            CommentList1.ModuleTypeName = "Braletro.Album.Photo";
            CommentList1.ModuleID = base.MyBlogData.ID;
            CommentList1.ParentID = base.PhotoData.ID;
            phCommentList.Controls.Add(CommentList1);

            CommentAdd CommentAdd1 = (CommentAdd)this.LoadControl("../Module/CommentAdd.ascx");
            CommentAdd1.ModuleTypeName = "Braletro.Album.Photo";
            CommentAdd1.ModuleID = base.MyBlogData.ID;
            CommentAdd1.ParentID = base.PhotoData.ID;
            // The photo's title goes to the comment form as the title of the content being
            // commented on.
            CommentAdd1.ContentTitle = base.PhotoData.Title;
            phCommentAdd.Controls.Add(CommentAdd1);

            Module.PhotoInfo MD_PhotoInfo = (Module.PhotoInfo)this.LoadControl("../Module/PhotoInfo.ascx");
            MD_PhotoInfo.AlbumData = base.AlbumData;
            MD_PhotoInfo.PhotoData = base.PhotoData;

            News MyNews = (News)this.LoadControl("../Module/News.ascx");
            MemberPanel MemberPanel = (MemberPanel)this.LoadControl("../Module/MemberPanel.ascx");

            // The sidebar shows photo info, then news, then the member panel, in the order they
            // are added.
            phSidebar.Controls.Add(MD_PhotoInfo);
            phSidebar.Controls.Add(MyNews);
            phSidebar.Controls.Add(MemberPanel);
        }

        protected void btnGoPhoto_Click(object sender, EventArgs e)
        {
            int iNum = Caltenix.DataType.Convert.ToInt32(tbGoPhotoNum.Text, 1, int.MaxValue, 0);
            // The entered number is turned into a photo ID within the current photo's album, and a
            // positive ID means a match was found.
            int NID = base.brPhoto.GetIDByNum(base.PhotoData.AlbumID, iNum);
            if (NID > 0)
            {
                Response.Clear();
                // The redirect URL follows the form blogger URL + "/Album/" + album ID + "/" +
                // photo ID + extension, so album 5 and photo 42 give ".../Album/5/42" plus the
                // extension.
                Response.Redirect(base.MyBloggerUrl + "/Album/" + base.AlbumData.ID + "/" + NID + base.ExtensionName);
            }
            else
            {
                // Otherwise a script shows an alert and reloads the current URL.
                Response.Write("<script>alert('目标图片不存在!');location='" + base.CurrentUrl + "'</script>");
            }
        }
    }
}
