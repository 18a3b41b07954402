/*
 * Shows the enabled photos of one album as a paged list beside a sidebar. On first load both
 * pagers get a page size of 12, and MyDataBind counts the records and binds the current page.
 * Later pager clicks copy the new page index to the other pager and rebind without recounting. The
 * sidebar controls are loaded on every request. As each repeater item is created, the photo row,
 * its full and small URLs and a description are put in fields for the item template.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace VALRETEC.WebSite.Blog.Blogger.Album
{
    /// <summary>
    ///     AlbumView_Default 的摘要说明。
    /// </summary>
    public class AlbumView_Default : Braletro.Album.Web.PageBase.Album
    {
        protected HtmlForm MainForm;
        protected Wuqi.Webdiyer.AspNetPager TopPager;
        protected Repeater rpPhoto;
        protected Wuqi.Webdiyer.AspNetPager BottomPager;
        protected PlaceHolder phSidebar;
        //相片业务逻辑
        Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();
        //属性储存
        protected string PhotoUrl, SmallPhotoUrl, PhotoDescription;
        /// <summary>
        /// Holds the row of the item being created; like the URL and description fields, it is
        /// overwritten for each item.
        /// </summary>
        protected DataRow drPhotoData;

        #region Page_Load(页面载入)
        protected void Page_Load(object sender, System.EventArgs e)
        {
            this.MyTitle = this.AlbumData.Title + "[列表浏览]";

            if (!this.IsPostBack)
            {
                // Both pagers need the same size because MyDataBind computes the row offset from
                // TopPager alone.
                TopPager.PageSize = 12;
                BottomPager.PageSize = 12;
                this.MyDataBind(true);
            }
            // Runs on postbacks too, because controls added at runtime must be recreated on every
            // request.
            this.LayoutLoad();
        }
        #endregion

        #region LayoutLoad(载入布局)
        protected void LayoutLoad()
        {
            // Paths are relative to this page's folder, and AlbumInfo is handed this page's
            // AlbumData before it is added.
            VALRETEC.WebSite.Blog.Blogger.Module.AlbumInfo AlbumInfoControl = (VALRETEC.WebSite.Blog.Blogger.Module.AlbumInfo)this.LoadControl("../Module/AlbumInfo.ascx");
            AlbumInfoControl.AlbumData = this.AlbumData;
            Braletro.WebSite.Blogger.Module.News NewsControl = (Braletro.WebSite.Blogger.Module.News)this.LoadControl("../Module/News.ascx");
            Braletro.WebSite.Blogger.Module.MemberPanel MemberPanelControl = (Braletro.WebSite.Blogger.Module.MemberPanel)this.LoadControl("../Module/MemberPanel.ascx");
            phSidebar.Controls.Add(AlbumInfoControl);
            phSidebar.Controls.Add(NewsControl);
            phSidebar.Controls.Add(MemberPanelControl);
        }
        #endregion

        #region MyDataBind(重新载入数据)
        public void MyDataBind(bool ReloadRecordCount)
        {
            //重载记录总数
            if(ReloadRecordCount)
            {
                // Both pagers get the same count so their page links agree.
                int RecordCount=brPhoto.RecordCount(AlbumID,this.MyBlogData.ID,-1);
                TopPager.RecordCount=RecordCount;
                BottomPager.RecordCount = RecordCount;
            }
            // Loads only photos with the enabled status. The offset is (CurrentPageIndex - 1) *
            // PageSize with a 1-based index, so page 3 with size 12 starts at row 24 and takes 12
            // rows.
            rpPhoto.DataSource=brPhoto.LoadDataSet(AlbumID,this.MyBlogData.ID,-1,
                (short)Braletro.Album.BusinessRules.Photo.EnumPhotoStatus.启用,true,(short)-1,string.Empty,string.Empty,
                string.Empty,Caltenix.DataType.ConstValue.MixDateTime,
                Caltenix.DataType.ConstValue.MaxDateTime,Caltenix.DataType.ConstValue.MixDateTime,
                Caltenix.DataType.ConstValue.MaxDateTime,(TopPager.CurrentPageIndex-1)*TopPager.PageSize,TopPager.PageSize);
            rpPhoto.DataBind();
        }
        #endregion

        #region rpPhoto_ItemCreated(生成子项)
        protected void rpPhoto_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null for non-data items and for items rebuilt on postback, so the fields
            // change only for freshly bound rows.
            if (e.Item.DataItem != null)
            {
                drPhotoData = ((DataRowView)e.Item.DataItem).Row;
                // The two calls differ only in the second flag, giving the full-size and small
                // URLs from the same FilePath.
                PhotoUrl = Braletro.Album.Common.Helper.GetPhotoUrl(drPhotoData["FilePath"].ToString(), false, true);
                SmallPhotoUrl = Braletro.Album.Common.Helper.GetPhotoUrl(drPhotoData["FilePath"].ToString(), true, true);
                // A null or empty description gets a fixed placeholder. DBNull lands here too,
                // because its ToString is empty.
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
        #endregion

        #region TopPager_PageChanged(顶部分页事件处理)
        protected void TopPager_PageChanged(Object src, System.EventArgs e)
        {
            // Keeps the pagers in step before rebinding; the count is not reloaded because only
            // the page changed.
            BottomPager.CurrentPageIndex = TopPager.CurrentPageIndex;
            this.MyDataBind(false);
        }
        #endregion
        #region BottomPager_PageChanged(底部分页事件处理)
        protected void BottomPager_PageChanged(Object src, System.EventArgs e)
        {
            // Copying into TopPager matters because MyDataBind reads the page index from TopPager.
            TopPager.CurrentPageIndex = BottomPager.CurrentPageIndex;
            this.MyDataBind(false);
        }
        #endregion

    }
}
