/*
 * Shows one blog's guest book: a paged list of entries, a sidebar built from saved web-part
 * layouts, and a form for adding an entry. On the first request Page_Load sets the page size,
 * binds the list, loads the layout and prefills the author name for members. As the repeater
 * creates each item, the row and its author link are stored in protected fields, which are
 * overwritten item by item. Non-owners can only view public entries. Adding an entry checks the
 * group permission only for non-anonymous posts, and both failure and success are handed to
 * Handler.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Caltenix.Web.ControlHelper;
using Caltenix.Web;
using Caltenix.DataType;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Public.BusinessRules.WebPart;
using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Public.Common;
using Braletro.Blog.BusinessRules;

namespace Braletro.WebSite.Blogger
{
    public class GuestBook : Braletro.Blog.Web.PageBase.Blogger
    {
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.Repeater rpGuestBookList;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected System.Web.UI.WebControls.TextBox tbAuthorName;
        protected System.Web.UI.WebControls.CheckBox cbxIsAnonymous;
        protected System.Web.UI.WebControls.CheckBox cbxIsPrivate;
        protected System.Web.UI.WebControls.TextBox tbAuthorMail;
        protected System.Web.UI.WebControls.TextBox tbAuthorUrl;
        protected System.Web.UI.WebControls.TextBox tbTitle;
        protected System.Web.UI.WebControls.TextBox tbBody;
        protected System.Web.UI.WebControls.Button btSave;
        protected System.Web.UI.WebControls.PlaceHolder phSidebar;

        #region Page_Load
        /// <summary>
        /// These fields hold only the row of the item currently being created, since
        /// rpGuestBookList_ItemCreated replaces them for every item.
        /// </summary>
        protected System.Data.DataRow NowGuestBookData;
        protected string AuthorHtml;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                // A blog with no positive PostPerPage leaves the pager's own page size in place.
                if (MyBlogData.PostPerPage > 0)
                {
                    Pager.PageSize = (int)MyBlogData.PostPerPage;
                }

                MyDataBind();
                LayoutLoad();

                // Members with an ID above 1 get their display name filled in and locked, with
                // their email prefilled but still editable.
                if (Member.ID > 1)
                {
                    tbAuthorName.Text = Member.DisplayName;
                    tbAuthorName.Enabled = false;
                    tbAuthorMail.Text = Member.Email;
                }

                // 添加Ctrl+回车 快捷提交功能
                tbBody.Attributes.Add("onkeydown", "if(event.ctrlKey && event.keyCode == 13){$(\"" + btSave.ClientID + "\").click();}");
            }
        }
        #endregion

        #region rpGuestBookList_ItemCreated
        protected void rpGuestBookList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // Items created without a data item, such as header, footer or items rebuilt on
            // postback without binding, are skipped and leave the fields unchanged.
            if (e.Item.DataItem != null)
            {
                NowGuestBookData = ((DataRowView)e.Item.DataItem).Row;

                // The name is encoded once and reused in every linked branch below.
                string authorNameHtml = HttpUtility.HtmlEncode(NowGuestBookData["AuthorName"].ToString());

                if (String.IsNullOrEmpty(NowGuestBookData["AuthorName"].ToString()))
                {
                    AuthorHtml = "匿名";
                }
                else if (NowGuestBookData["AuthorUrl"].ToString().StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                    || NowGuestBookData["AuthorUrl"].ToString().StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    AuthorHtml = "<a href=\"" + HttpUtility.HtmlAttributeEncode(NowGuestBookData["AuthorUrl"].ToString()) + "\">" + authorNameHtml + "</a>";
                }
                else if (!string.IsNullOrEmpty(NowGuestBookData["AuthorMail"].ToString()))
                {
                    AuthorHtml = "<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(NowGuestBookData["AuthorMail"].ToString()) + "\">" + authorNameHtml + "</a>";
                }
                else
                {
                    AuthorHtml = "<a href=\"#\">" + authorNameHtml + "</a>";
                }
            }
        }
        #endregion

        protected void MyDataBind()
        {
            // Any ViewMode other than "all" (-1) or "private" (2), including a missing one, stays
            // at 1 for public entries.
            short ViewMode = 1;
            switch (Caltenix.Web.Request.ReadParamsString("ViewMode", string.Empty).ToLower())
            {
                case "all":
                    ViewMode = -1;
                    break;
                case "public":
                    ViewMode = 1;
                    break;
                case "private":
                    ViewMode = 2;
                    break;
            }

            // A non-owner asking for anything but public entries is redirected to the public guest
            // book URL instead.
            if (!IsBlogOwnerMember && ViewMode != 1)
            {
                Response.Redirect(this.MyBloggerUrl + "/GuestBook/Public" + ExtensionName);
            }

            Braletro.Public.BusinessRules.GuestBook priGuestBook = new Braletro.Public.BusinessRules.GuestBook();

            // The count uses the same filters as the data query below, so the pager's page total
            // matches the rows that can be loaded.
            Pager.RecordCount = priGuestBook.RecordCount("Braletro.Blog", MyBlogData.ID, 0, ViewMode, string.Empty);

            // The page index comes from the query parameter the pager itself uses, and it is
            // applied only when it is positive and differs from the current index.
            int CurPageIndex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty), 1, Int32.MaxValue, 0);
            if (CurPageIndex > 0 && CurPageIndex != Pager.CurrentPageIndex)
            {
                Pager.CurrentPageIndex = CurPageIndex;
            }

            // The offset is (page - 1) * size, so page 3 with 10 entries per page skips 20 rows
            // and loads 10.
            rpGuestBookList.DataSource = priGuestBook.LoadDataSet("Braletro.Blog", MyBlogData.ID, 0, ViewMode
                , string.Empty, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpGuestBookList.DataBind();
        }

        protected void LayoutLoad()
        {
            Braletro.Public.BusinessRules.WebPart.Layout priLayout = new Braletro.Public.BusinessRules.WebPart.Layout();
            Braletro.Public.Common.WebPart Pub_wpList = new Braletro.Public.Common.WebPart();

            // The layout is looked up under the blog's ID with the Default page key; if the blog
            // has none, the layout stored under ID 0 is used.
            List<wpLayout> myLayoutList = priLayout.LoadDataList(MyBlogData.ID,"Braletro.WebSite.Blogger.Default");

            if (myLayoutList.Count < 1)
            {
                myLayoutList = priLayout.LoadDataList(0, "Braletro.WebSite.Blogger.Default");
            }

            foreach (wpLayout NowLayOut in myLayoutList)
            {
                // Only the "sidebar" place is handled; layouts for any other place are ignored on
                // this page.
                switch (NowLayOut.Place)
                {
                    case "sidebar":
                        Pub_wpList.LoadPageLayout(this, phSidebar, NowLayOut.Layout);
                        break;
                }
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            // 验证添加权限
            Braletro.Public.BusinessRules.GuestBook temp_GuestBook = new Braletro.Public.BusinessRules.GuestBook();

            string AuthorName = tbAuthorName.Text;
            string AuthorMail = tbAuthorMail.Text;

            // A member who clears the locked name box still posts under their display name.
            if (Member.ID > 1 && String.IsNullOrEmpty(AuthorName))
            {
                AuthorName = Member.DisplayName;
            }

            short ViewMode = 1;
            if (cbxIsPrivate.Checked)
            {
                ViewMode = 2;
            }

            try
            {
                // Anonymous posts skip the group permission check entirely; named posts need the
                // first flag returned by PowerCheck to be true.
                if (!cbxIsAnonymous.Checked)
                {
                    Braletro.Public.BusinessRules.MemberGroup privateMG = new Braletro.Public.BusinessRules.MemberGroup();
                    int MBID = Member.MemberGroupID;
                    bool[] PowerChack = privateMG.PowerCheck(MBID, 5);
                    if (!PowerChack[0])
                    {
                        Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(5));
                        return;
                    }
                }

                // The member ID, the anonymous flag and the client address are stored with the
                // entry alongside the form fields.
                temp_GuestBook.Add("Braletro.Blog", MyBlogData.ID, 0, Member.ID, cbxIsAnonymous.Checked, ViewMode
                    , AuthorName, AuthorMail, tbAuthorUrl.Text, Request.UserHostAddress, tbTitle.Text, tbBody.Text);
            }
            catch (Exception err)
            {
                // Any exception, including one from the permission lookup, is reported with the
                // current page as both the source and the return target.
                Handler.Error("添加留言", CurrentUrl, CurrentUrl, err);
                return;
            }

            // Each return label pairs by index with the URL in reUrl, so both arrays must stay the
            // same length and order.
            string[] reUrlName = { "返回当前页面", "返回博客首页" };
            string[] reUrl = { CurrentUrl.ToString(), MyBloggerUrl + "/Default" + ExtensionName };

            Handler.Succeed("添加留言成功！", reUrlName, reUrl);
        }
    }
}
