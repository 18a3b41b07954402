/*
 * Builds the album's slideshow page. Page_Load loads the album's photos, joins their URLs into one
 * '|'-separated string in the protected Photos field for the markup to read, and then adds the
 * sidebar modules. LayoutLoad adds the album info, news and member panel controls.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Braletro.Album.BusinessRules;

using Caltenix.DataType;
using Braletro.Blog.Web.ControlBase;
using Braletro.WebSite.Blogger.Module;
using VALRETEC.WebSite.Blog.Blogger.Module;
using Braletro.Album.Common;

namespace VALRETEC.WebSite.Blog.Blogger.Album
{
    public partial class AlbumView_MV : Braletro.Album.Web.PageBase.Album
    {
        /// <summary>
        /// Stays empty when the album has no photos, because the loop never runs.
        /// </summary>
        protected string Photos = string.Empty;
        Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The album title plus a mode tag in brackets.
            MyTitle = AlbumData.Title + "[MV模式]";

            // Photos are selected by this album's ID and the blog's ID. The other arguments are
            // passed as fixed values.
            DataSet dsPhoto = brPhoto.LoadDataSet(AlbumID, MyBlogData.ID, -1, 2, true, -1, string.Empty,
                        string.Empty, string.Empty,
                        ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime,
                        -1, -1);
            for (int i = 0; i < dsPhoto.Tables[0].Rows.Count; i++)
            {
                // Each URL is built from the row's FilePath, with false and true as the two flags,
                // and a '|' is added after it.
                Photos += Braletro.Album.Common.Helper.GetPhotoUrl(dsPhoto.Tables[0].Rows[i]["FilePath"].ToString(), false,
                                                                true) + "|";
            }
            // Two photos give "a|b|", which trims to "a|b", so there is no empty entry at the end.
            Photos = Photos.TrimEnd('|');

            // Runs on every request, because the controls it adds are loaded dynamically.
            LayoutLoad();
        }

        protected void LayoutLoad()
        {
            VALRETEC.WebSite.Blog.Blogger.Module.AlbumInfo _albumView = ((VALRETEC.WebSite.Blog.Blogger.Module.AlbumInfo)LoadControl("../Module/AlbumInfo.ascx"));
            _albumView.AlbumData = AlbumData;
            Braletro.WebSite.Blogger.Module.News _News = ((Braletro.WebSite.Blogger.Module.News)LoadControl("../Module/News.ascx"));
            Braletro.WebSite.Blogger.Module.MemberPanel _MemberPanel = ((Braletro.WebSite.Blogger.Module.MemberPanel)LoadControl("../Module/MemberPanel.ascx"));
            // Album info, news and member panel render in that order.
            phSidebar.Controls.Add(_albumView);
            phSidebar.Controls.Add(_News);
            phSidebar.Controls.Add(_MemberPanel);
        }
    }
}
