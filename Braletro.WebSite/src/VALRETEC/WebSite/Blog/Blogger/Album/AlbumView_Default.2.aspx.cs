/*
 * Blog album page that lists one album's photos twelve to a page, with matching pagers above and
 * below the repeater and a sidebar of album info, news and member panel controls. Page_Load sets
 * the title and, on the first request, sets the page sizes and binds with a fresh record count.
 * The sidebar is rebuilt on every request. Each pager's PageChanged handler copies its page index
 * to the other pager and rebinds without recounting.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Caltenix.Web;
using Caltenix.Data.SqlClient;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Braletro.Album.Common;
using Braletro.Blog.Web.PageBase;
using Braletro.Album.Web.PageBase;

using BusinessRules = Braletro.Album.BusinessRules;

using VALRETEC.WebSite.Blog.Blogger.Module;

using Wuqi.Webdiyer;

namespace VALRETEC.WebSite.Blog.Blogger.Album
{
	public class AlbumView_Default : Braletro.Album.Web.PageBase.Album
	{
		protected System.Web.UI.HtmlControls.HtmlForm MainForm;
		protected AspNetPager TopPager, BottomPager;
		protected System.Web.UI.WebControls.Repeater rpPhoto;
		protected System.Web.UI.WebControls.PlaceHolder phSidebar;

		protected string PhotoUrl, SmallPhotoUrl, PhotoDescription;
		protected DataRow drPhotoData;
		
        private BusinessRules.Photo brPhoto = new BusinessRules.Photo();

        public AlbumView_Default()  {}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			this.MyTitle = AlbumData.Title + "[列表浏览]";
			
			
			if (!IsPostBack)
			{
				TopPager.PageSize = 12;
				BottomPager.PageSize = 12;
				MyDataBind(true);
			}
			
			// Controls loaded with LoadControl are not kept across requests, so the sidebar is
			// rebuilt on every load, postbacks included.
			LayoutLoad();
		}

        protected void LayoutLoad()
        {
            VALRETEC.WebSite.Blog.Blogger.Module.AlbumInfo AlbumInfoControl = (VALRETEC.WebSite.Blog.Blogger.Module.AlbumInfo)LoadControl("../Module/AlbumInfo.ascx");
            // The album control gets this page's AlbumData before it is added. The sidebar shows
            // the controls in the order they are added.
            AlbumInfoControl.AlbumData = this.AlbumData;
			Braletro.WebSite.Blogger.Module.News NewsControl = (Braletro.WebSite.Blogger.Module.News)LoadControl("../Module/News.ascx");
				
			Braletro.WebSite.Blogger.Module.MemberPanel MemberPanelControl = (Braletro.WebSite.Blogger.Module.MemberPanel)LoadControl("../Module/MemberPanel.ascx");
            phSidebar.Controls.Add(AlbumInfoControl);
            phSidebar.Controls.Add(NewsControl);
            phSidebar.Controls.Add(MemberPanelControl);
        }

        public void MyDataBind(bool ReloadRecordCount)
        {
            if (ReloadRecordCount)
            {
                // The count is reloaded only when asked; page changes reuse the total the pagers
                // already hold.
                int RecordCount = brPhoto.RecordCount(this.AlbumID, this.MyBlogData.ID, -1);
                TopPager.RecordCount = RecordCount;
                BottomPager.RecordCount = RecordCount;
            }
            // The offset comes from the 1-based CurrentPageIndex: page 3 with a page size of 12
            // skips 24 rows and takes the next 12.
            rpPhoto.DataSource = brPhoto.LoadDataSet(this.AlbumID, this.MyBlogData.ID, -1, (short)(int)Braletro.Common.Enum.FileType.普通图片, true, (short)-1, string.Empty, string.Empty, string.Empty, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, (TopPager.CurrentPageIndex - 1) * TopPager.PageSize, TopPager.PageSize);
            rpPhoto.DataBind();
        }

        protected void rpPhoto_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                // drPhotoData and the URL and description fields are shared, and each created item
                // overwrites them.
                drPhotoData = ((DataRowView)e.Item.DataItem).Row;

                PhotoUrl = Braletro.Album.Common.Helper.GetPhotoUrl(drPhotoData["FilePath"].ToString(), false, true);
                SmallPhotoUrl = Braletro.Album.Common.Helper.GetPhotoUrl(drPhotoData["FilePath"].ToString(), true, true);
                // A database null reaches this check as DBNull, whose ToString is empty, so it
                // also gets the placeholder text.
                if (drPhotoData["Description"] == null || drPhotoData["Description"].ToString() == string.Empty)
                {
                    PhotoDescription = "该相片未添加说明...";
                }
                else
                {
                    PhotoDescription = drPhotoData["Description"].ToString();
                }
            }
        }

        protected void TopPager_PageChanged(object src, EventArgs e)
        {
            BottomPager.CurrentPageIndex = TopPager.CurrentPageIndex;
            MyDataBind(false);
        }

        protected void BottomPager_PageChanged(object src, EventArgs e)
        {
            TopPager.CurrentPageIndex = BottomPager.CurrentPageIndex;
            MyDataBind(false);
        }
    }
}
