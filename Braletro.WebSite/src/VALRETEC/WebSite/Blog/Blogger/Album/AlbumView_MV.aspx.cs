/*
 * Shows a whole album in MV mode. Every photo of the album for the current blog is loaded, and
 * their URLs are joined into the protected Photos string, separated by "|". The album info, news
 * and member panels are then added to the sidebar.
 */
#region Using Namespaces

using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Album.Web.PageBase;
using VALRETEC.WebSite.Blog.Blogger.Module;
using Braletro.WebSite.Blogger.Module;
using Caltenix.DataType;
using Braletro.Album.Common;

#endregion

namespace VALRETEC.WebSite.Blog.Blogger.Album
{
    public class AlbumView_MV : Braletro.Album.Web.PageBase.Album
    {
        protected HtmlForm MainForm;
        protected PlaceHolder phSidebar;
        protected string Photos = string.Empty;
        /// <summary>
        /// This page keeps its own Photo business-rules instance for the one query it makes.
        /// </summary>
        private Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The page title is the album title with an MV-mode marker added to it.
            this.MyTitle = this.AlbumData.Title + "[MV模式]";
            // Photos are filtered to this album and blog and to type Photo, with both date ranges
            // running from ConstValue's minimum to its maximum.
            DataSet ds = this.brPhoto.LoadDataSet(this.AlbumID, base.MyBlogData.ID, -1, (short)PhotoType.Photo, true, -1, string.Empty, string.Empty, string.Empty, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, -1, -1);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // Each row's FilePath goes through Helper.GetPhotoUrl and is followed by a "|".
                this.Photos = this.Photos + Helper.GetPhotoUrl(ds.Tables[0].Rows[i]["FilePath"].ToString(), false, true) + "|";
            }
            // The trailing separator is removed, so "a|b|" becomes "a|b", and an album with no
            // photos leaves Photos empty.
            this.Photos = this.Photos.TrimEnd('|');
            this.LayoutLoad();
        }

        protected void LayoutLoad()
        {
            // Album info gets the album's data before the panels are placed in the sidebar in the
            // order album info, news, member panel.
            AlbumInfo MD_AlbumInfo = (AlbumInfo)this.LoadControl("../Module/AlbumInfo.ascx");
            MD_AlbumInfo.AlbumData = base.AlbumData;
            News MyNews = (News)this.LoadControl("../Module/News.ascx");
            MemberPanel MemberPanel = (MemberPanel)this.LoadControl("../Module/MemberPanel.ascx");
            this.phSidebar.Controls.Add(MD_AlbumInfo);
            this.phSidebar.Controls.Add(MyNews);
            this.phSidebar.Controls.Add(MemberPanel);
        }
    }
}
