/*
 * Shows one page of a blog's albums, limited to what the visitor may see, and builds a sidebar
 * from stored web part layouts. MyDataBind picks a view status from the visitor's login and
 * ownership, sets both pagers' record counts and binds the matching rows to rpAlbumList. As each
 * item is created, rpAlbumList_ItemCreated fills the per-item fields for description, cover image,
 * status icon and photo count. The two pagers stay on the same page index, and LayoutLoad rebuilds
 * the sidebar on every request.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Caltenix.Web;
using Caltenix.Data;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Utils;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Blog.Common;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Public;
using Braletro.Public.BusinessRules;
using Braletro.Public.BusinessRules.WebPart;
using Braletro.Public.Entity;
using Braletro.Public.Common;
using Braletro.Album.BusinessRules;
using Braletro.Album.Entity;
using Wuqi.Webdiyer;
using System.Collections.Generic;

namespace VALRETEC.WebSite.Blog.Blogger.Album
{
    public partial class List : Braletro.Blog.Web.PageBase.Blogger
    {
        protected Hashtable htTopAlbumInfo = new Hashtable();
        /// <summary>
        /// These item fields are overwritten for every repeater row, so at any moment they hold
        /// only the values of the row currently being created.
        /// </summary>
        protected string AlbumDescription;
        protected string CoverPhoto;
        protected string ViewStatusIcon;
        protected int PhotoNum;
        private Photo brPhoto = new Photo();
        protected DataRow drAlbumData;
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "相册首页";
            if (!IsPostBack)
            {
                TopPager.PageSize = 10;
                BottomPager.PageSize = 10;
                MyDataBind(true);
            }

            // This call sits outside the IsPostBack check, so the sidebar is also loaded on
            // postbacks.
            LayoutLoad();
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Album.BusinessRules.Album baAlbum = new Braletro.Album.BusinessRules.Album();

            short viewstatus = 2;
            if (IsLogin) { viewstatus = 3; }
            // The checks run in this order so that ownership wins: an anonymous visitor gets 2, a
            // logged-in member gets 3, and the blog owner gets 5 even though the login check also
            // applies.
            if (IsBlogOwnerMember) { viewstatus = 5; }

            if (ReloadRecordCount)
            {
                int recordcount = baAlbum.RecordCount(MyBlogData.ID, viewstatus, true);
                TopPager.RecordCount = recordcount;
                BottomPager.RecordCount = recordcount;
            }

            // Offset and size come from TopPager only, which is why both page-change handlers copy
            // the index across before rebinding; page 2 at size 10 starts at row 10.
            DataSet ds = baAlbum.LoadDataSet(MyBlogData.ID, viewstatus, true, (TopPager.CurrentPageIndex - 1) * TopPager.PageSize, TopPager.PageSize);

            rpAlbumList.DataSource = ds;
            rpAlbumList.DataBind();
        }


        protected void rpAlbumList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null when items are rebuilt from view state on a postback without a
            // rebind, so those items leave the fields untouched.
            if (e.Item.DataItem != null)
            {
                drAlbumData = ((DataRowView)e.Item.DataItem).Row;

                if (drAlbumData["Description"] == null || drAlbumData["Description"].ToString() == string.Empty)
                {
                    AlbumDescription = "该相册暂时没有添加任何说明...";
                }
                else
                {
                    AlbumDescription = drAlbumData["Description"].ToString();
                }

                if (!string.IsNullOrEmpty(drAlbumData["CoverPhoto"].ToString()))
                {
                    CoverPhoto = Braletro.Common.AppSetting.UploadDirectory + "/" + drAlbumData["CoverPhoto"].ToString();
                }
                else
                {
                    CoverPhoto = AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/CoverPhoto_Not.gif";
                }

                switch (drAlbumData["ViewStatus"].ToString())
                {
                    case "1":
                        ViewStatusIcon = "<img alt=\"密码保护\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Password.gif\" />";
                        // A password-protected album always shows the skin's password cover,
                        // replacing any cover chosen above.
                        CoverPhoto = AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/CoverPhoto_Password.gif";
                        break;
                    case "2":
                        ViewStatusIcon = "<img alt=\"公开\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Public.gif\" />";
                        break;
                    case "3":
                        ViewStatusIcon = "<img alt=\"会员可见\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Member.gif\" />";
                        break;
                    case "4":
                        ViewStatusIcon = "<img alt=\"好友可见\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Friend.gif\" />";
                        break;
                    case "5":
                        ViewStatusIcon = "<img alt=\"私人相册\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Private.gif\" />";
                        break;
                    // Any status outside 1 to 5 is shown with the public icon.
                    default:
                        ViewStatusIcon = "<img alt=\"公开\" src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/Album/vs_Public.gif\" />";
                        break;
                }
                // This runs one count query for every album row.
                PhotoNum = brPhoto.RecordCount((int)drAlbumData["ID"], MyBlogData.ID, -1);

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

        protected void LayoutLoad()
        {
            Layout BaLayout = new Layout();
            WebPart MyWebPart = new WebPart();
            List<wpLayout> LayoutList = BaLayout.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blogger.Default");
            // When the blog has no layout of its own, the layouts stored under ID 0 for the same
            // page key are used instead.
            if (LayoutList.Count < 1)
            {
                LayoutList = BaLayout.LoadDataList(0, "Braletro.WebSite.Blogger.Default");
            }

            foreach (wpLayout Layout in LayoutList)
            {
                switch (Layout.Place)
                {
                    // Only the sidebar place is loaded; layouts for any other place are ignored.
                    case "sidebar":
                        MyWebPart.LoadPageLayout(this, phSidebar, Layout.Layout);
                        break;
                }
            }
        }
    }
}
