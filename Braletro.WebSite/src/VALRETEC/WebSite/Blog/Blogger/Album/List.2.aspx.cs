/*
 * Lists a blog's albums ten per page, with a top and a bottom pager kept on the same page.
 * MyDataBind picks the highest visibility level the visitor may see, optionally refreshes the
 * record count, and binds one page of albums to the repeater. rpAlbumList_ItemCreated then
 * overwrites a set of protected fields from each row, so they hold the values of the item
 * currently being created. LayoutLoad runs on every request and places sidebar web parts from this
 * blog's layout, or from the layout stored under ID 0 when the blog has none.
 */
using System;
using System.Collections;
using System.Data;
using Caltenix;

namespace VALRETEC.WebSite.Blog.Blogger.Album
{
    /// <summary>
    /// List 相册列表
    /// </summary>
    public class List : Braletro.Blog.Web.PageBase.Blogger
    {
        #region 字段及属性

        /// <summary>
        /// 加载当前相册数据
        /// </summary>
        protected string AlbumDescription;
        /// <summary>
        /// CoverPhoto holds either the uploaded cover path or a skin placeholder image.
        /// </summary>
        protected string CoverPhoto;
        /// <summary>
        /// ViewStatusIcon holds ready-made img markup for the album's visibility level.
        /// </summary>
        protected string ViewStatusIcon;
        /// <summary>
        /// PhotoNum holds the photo count of the current album, queried per item.
        /// </summary>
        protected int PhotoNum;

        /// <summary>
        /// 相册的Hashtable形式
        /// </summary>
        protected System.Collections.Hashtable htTopAlbumInfo = new Hashtable();

        /// <summary>
        /// 声明相册业务逻辑类
        /// </summary>
        private Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();

        /// <summary>
        /// drAlbumData holds the row of the item being created and is replaced for each item.
        /// </summary>
        protected DataRow drAlbumData;

        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected Wuqi.Webdiyer.AspNetPager TopPager;
        protected System.Web.UI.WebControls.Repeater rpAlbumList;
        protected Wuqi.Webdiyer.AspNetPager BottomPager;
        protected System.Web.UI.WebControls.PlaceHolder phSidebar;

        #endregion

        #region 页面加载
        /// <summary>
        /// 页面加载时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "相册首页";
            if (!IsPostBack)
            {
                // Both pagers get the same page size so that the offset computed from TopPager
                // also matches BottomPager.
                this.TopPager.PageSize = 10;
                this.BottomPager.PageSize = 10;
                // Passing true loads the record count on the first request; the pager handlers
                // pass false and reuse the stored count.
                MyDataBind(true);
            }
            // LayoutLoad sits outside the IsPostBack check, so the sidebar is rebuilt on every
            // request.
            LayoutLoad();
        }
        #endregion

        #region 构造用户界面
        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="ReloadRecordCount"></param>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Album.BusinessRules.Album brAlbum = new Braletro.Album.BusinessRules.Album();
            // The levels override one another in order: anonymous 2, logged in 3, blog owner 5, so
            // an owner who is also logged in gets 5.
            short ViewStatus = 2;
            if (this.IsLogin)
            {
                ViewStatus = 3;
            }
            if (this.IsBlogOwnerMember)
            {
                ViewStatus = 5;
            }
            if (ReloadRecordCount)
            {
                int RecordCount = brAlbum.RecordCount(this.MyBlogData.ID, ViewStatus, true);
                TopPager.RecordCount = RecordCount;
                this.BottomPager.RecordCount = RecordCount;
            }

            // The offset is (CurrentPageIndex - 1) * PageSize, so page 3 with size 10 starts at
            // row 20.
            DataSet dsAlbum = brAlbum.LoadDataSet(this.MyBlogData.ID, ViewStatus, true, (TopPager.CurrentPageIndex - 1) * this.TopPager.PageSize, this.TopPager.PageSize);
            this.rpAlbumList.DataSource = dsAlbum;
            this.rpAlbumList.DataBind();
        }
        #endregion

        #region 相册数据项创建后
        /// <summary>
        /// 相册数据项创建后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void rpAlbumList_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Only items with a data row are filled; items without one leave the fields unchanged.
            if (e.Item.DataItem != null)
            {
                drAlbumData = ((System.Data.DataRowView)e.Item.DataItem).Row;
                // A null or empty description is replaced by fixed placeholder text.
                if (drAlbumData["Description"] == null || drAlbumData["Description"].ToString() == string.Empty)
                {
                    AlbumDescription = "该相册暂时没有添加任何说明...";
                }
                else
                {
                    AlbumDescription = drAlbumData["Description"].ToString();
                }
                // A non-empty CoverPhoto value is joined to AppSetting.UploadDirectory with a
                // slash; otherwise the skin's no-cover image is used.
                if (!string.IsNullOrEmpty(drAlbumData["CoverPhoto"].ToString()))
                {
                    CoverPhoto = Braletro.Common.AppSetting.UploadDirectory+"/" + drAlbumData["CoverPhoto"].ToString();
                }
                else
                {
                    CoverPhoto = this.AppUrl + "/Skins/" + this.SkinInfo.SkinPath + "/Album/CoverPhoto_Not.gif";
                }
                // ViewStatus is compared as text. Level 1 also swaps the cover for the password
                // image, so that album's real cover is not shown. Any unlisted value gets the
                // public icon.
                switch (drAlbumData["ViewStatus"].ToString())
                {
                    case "1":
                        ViewStatusIcon = "<img alt=\"密码保护\" src=\"" + this.AppUrl + "/Skins/" + this.SkinInfo.SkinPath + "/Album/vs_Password.gif\" />";
                        CoverPhoto = this.AppUrl + "/Skins/" + this.SkinInfo.SkinPath + "/Album/CoverPhoto_Password.gif";
                        break;
                    case "2":
                        ViewStatusIcon = "<img alt=\"公开\" src=\"" + this.AppUrl + "/Skins/" + this.SkinInfo.SkinPath + "/Album/vs_Public.gif\" />";
                        break;
                    case "3":
                        ViewStatusIcon = "<img alt=\"会员可见\" src=\"" + this.AppUrl + "/Skins/" + this.SkinInfo.SkinPath + "/Album/vs_Member.gif\" />";
                        break;
                    case "4":
                        ViewStatusIcon = "<img alt=\"好友可见\" src=\"" + this.AppUrl + "/Skins/" + this.SkinInfo.SkinPath + "/Album/vs_Friend.gif\" />";
                        break;
                    case "5":
                        ViewStatusIcon = "<img alt=\"私人相册\" src=\"" + this.AppUrl + "/Skins/" + this.SkinInfo.SkinPath + "/Album/vs_Private.gif\" />";
                        break;
                    default:
                        ViewStatusIcon = "<img alt=\"公开\" src=\"" + this.AppUrl + "/Skins/" + this.SkinInfo.SkinPath + "/Album/vs_Public.gif\" />";
                        break;
                }
                // Counting photos here runs one query per album item.
                PhotoNum = brPhoto.RecordCount((int)drAlbumData["ID"], this.MyBlogData.ID, -1);
            }
        }
        #endregion

        #region 响应事件
        /// <summary>
        /// 分页时
        /// </summary>
        /// <param name="src"></param>
        /// <param name="e"></param>
        protected void TopPager_PageChanged(object src, EventArgs e)
        {
            // Each pager copies its page index to the other before rebinding, and false skips
            // re-counting records.
            this.BottomPager.CurrentPageIndex = TopPager.CurrentPageIndex;
            this.MyDataBind(false);
        }

        /// <summary>
        /// 分页时
        /// </summary>
        /// <param name="src"></param>
        /// <param name="e"></param>
        protected void BottomPager_PageChanged(object src, EventArgs e)
        {
            this.TopPager.CurrentPageIndex = BottomPager.CurrentPageIndex;
            this.MyDataBind(false);
        }
        #endregion

        #region 自定义布局
        /// <summary>
        /// 自定义布局
        /// </summary>
        protected void LayoutLoad()
        {
            Braletro.Public.BusinessRules.WebPart.Layout wpLayoutBLL = new Braletro.Public.BusinessRules.WebPart.Layout();
            Braletro.Public.Common.WebPart compWebPart = new Braletro.Public.Common.WebPart();


            // The layout is looked up by blog ID and a fixed page key; an empty result falls back
            // to the same key under ID 0.
            System.Collections.Generic.List<Braletro.Public.Entity.wpLayout> wpLayoutEntityList = wpLayoutBLL.LoadDataList(this.MyBlogData.ID, "Braletro.WebSite.Blogger.Default");

            if (wpLayoutEntityList.Count < 1)
            {
                wpLayoutEntityList = wpLayoutBLL.LoadDataList(0, "Braletro.WebSite.Blogger.Default");
            }

            foreach (Braletro.Public.Entity.wpLayout wpLayoutEntity in wpLayoutEntityList)
            {

                // Only the sidebar place is handled, so layouts for any other place are ignored.
                switch (wpLayoutEntity.Place)
                {
                    case "sidebar":
                        compWebPart.LoadPageLayout(this, phSidebar, wpLayoutEntity.Layout);
                        break;
                }
            }
        }
        #endregion
    }
}
