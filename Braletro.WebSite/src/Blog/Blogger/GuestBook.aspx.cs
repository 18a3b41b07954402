/*
 * Shows a blog's guest book as a paged list and lets visitors add entries. On first load it sizes
 * the pager from the blog's posts-per-page setting, binds the entries filtered by the ViewMode
 * parameter, fills the sidebar from stored layouts and prefills a signed-in member's name and
 * mail. Only the blog owner may view non-public entries; others are redirected to the public view.
 * Author markup is built into page fields as each item is created, and posting stores the entry
 * and shows return links.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Caltenix.DataType;
using Caltenix.Web;

using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Common;

using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;

namespace Braletro.WebSite.Blog.Blogger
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
        protected string AuthorHtml;
        protected DataRow NowGuestBookData;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // A zero or negative setting leaves the pager's own page size in place.
                if (MyBlogData.PostPerPage > 0)
                {
                    this.Pager.PageSize = (int)MyBlogData.PostPerPage;//每页显示数
                }

                MyDataBind();

                //布局
                LayoutLoad();

                //登录会员留言自动填入信息
                if (!IsPostBack && Member.ID > 1)
                {
                    tbAuthorName.Text = Member.DisplayName;
                    tbAuthorName.Enabled = false;
                    tbAuthorMail.Text = Member.Email;
                }
            }
        }
        protected void MyDataBind()
        {
            // Public is the default, so a missing or unknown ViewMode shows public entries; 'all'
            // uses -1 as the state filter.
            short SelectState = (short)Dictionary.GuestBook.State.Public;
            string ViewMode = Caltenix.Web.Request.ReadParamsString("ViewMode", string.Empty).ToLower();
            switch (ViewMode)
            {
                case "all":
                    SelectState = -1;
                    break;
                case "public":
                    SelectState = (short)Dictionary.GuestBook.State.Public;
                    break;
                case "private":
                    SelectState = (short)Dictionary.GuestBook.State.Private;
                    break;
            }

            if (!IsBlogOwnerMember)
            {
                // A non-owner asking for 'all' or 'private' is sent to the public URL;
                // Response.Redirect ends the response here, so no non-public rows are loaded for
                // them.
                if (SelectState != (short)Dictionary.GuestBook.State.Public)
                {
                    Response.Redirect(MyBloggerUrl + "/GuestBook/Public" + ExtensionName);
                }
            }

            Braletro.Public.BusinessRules.GuestBook MyGuestBook = new Braletro.Public.BusinessRules.GuestBook();
            //分页器设置

            this.Pager.RecordCount = MyGuestBook.RecordCount(
                    "Braletro.Blog",
                    MyBlogData.ID,
                    (int)Dictionary.GuestBook.ObjectType.Blog,
                    SelectState,
                    string.Empty);
            // Reads the page number from the pager's URL parameter; only a positive result
            // replaces the current page, otherwise the pager keeps its index.
            int pageIndex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(this.Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);
            if (pageIndex > 0)
            {
                if (pageIndex != this.Pager.CurrentPageIndex)
                {
                    this.Pager.CurrentPageIndex = pageIndex;
                }
            }

            // Uses the same filters as the count above; the offset is (page - 1) * size, so page 2
            // at 15 per page starts at row 15.
            this.rpGuestBookList.DataSource = MyGuestBook.LoadDataSet(
                "Braletro.Blog",
                MyBlogData.ID,
                (int)Dictionary.GuestBook.ObjectType.Blog,
                SelectState,
                string.Empty,
                (Pager.CurrentPageIndex - 1) * Pager.PageSize,
                Pager.PageSize);
            this.rpGuestBookList.DataBind();
        }

        protected void rpGuestBookList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null for header and footer items and for items rebuilt from view state
            // on postback, so those leave the fields untouched.
            if (e.Item.DataItem != null)
            {
                // NowGuestBookData and AuthorHtml are page fields overwritten for each item, so
                // they hold the row of the item created most recently.
                NowGuestBookData = ((DataRowView)e.Item.DataItem).Row;
                if (string.IsNullOrEmpty(NowGuestBookData["AuthorName"].ToString()))
                {
                    AuthorHtml = "匿名";
                }
                else
                {
                    string AuthorName = HttpUtility.HtmlEncode(NowGuestBookData["AuthorName"].ToString());
                    // Link priority is the author's URL, then a mailto link to the mail address,
                    // then a bare '#' link; the name and attribute values are HTML-encoded either
                    // way.
                    if (!string.IsNullOrEmpty(NowGuestBookData["AuthorUrl"].ToString()))
                    {
                        AuthorHtml = "<a href=\"" + HttpUtility.HtmlAttributeEncode(AuthorHref(NowGuestBookData["AuthorUrl"].ToString())) + "\">" + AuthorName + "</a>";
                    }
                    else if (!string.IsNullOrEmpty(NowGuestBookData["AuthorMail"].ToString()))
                    {
                        AuthorHtml = "<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(NowGuestBookData["AuthorMail"].ToString()) + "\">" + AuthorName + "</a>";
                    }
                    else
                    {
                        AuthorHtml = "<a href=\"#\">" + AuthorName + "</a>";
                    }
                }
            }
        }

        private static string AuthorHref(string Url)
        {
            string Compact = new string(Url.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)).ToArray());
            int Colon = Compact.IndexOf(':');
            int Separator = Compact.IndexOfAny(new char[] { '/', '?', '#' });
            if (Colon >= 0 && (Separator < 0 || Colon < Separator)
                && !Compact.StartsWith("http:", StringComparison.OrdinalIgnoreCase)
                && !Compact.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
            {
                return "#";
            }
            return Url;
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            Braletro.Public.BusinessRules.GuestBook MyGuestBook = new Braletro.Public.BusinessRules.GuestBook();
            string AuthorName = tbAuthorName.Text;
            string AuthorMail = tbAuthorMail.Text;

            // A signed-in member who cleared the name box still posts under their display name;
            // the anonymous flag is passed separately.
            if (Member.ID > 1 && string.IsNullOrEmpty(AuthorName))
            {
                AuthorName = Member.DisplayName;
            }

            short State = (short)Dictionary.GuestBook.State.Public;
            if (cbxIsPrivate.Checked)
            {
                State = (short)Dictionary.GuestBook.State.Private;
            }

            try
            {
                // Stores the entry against this blog with the member ID, the anonymous and private
                // choices and the client's host address.
                MyGuestBook.Add(
                    "Braletro.Blog",
                    MyBlogData.ID,
                    (int)Dictionary.GuestBook.ObjectType.Blog,
                    Member.ID,
                    cbxIsAnonymous.Checked,
                    State,
                    AuthorName,
                    AuthorMail,
                    tbAuthorUrl.Text,
                    Request.UserHostAddress,
                    tbTitle.Text, tbBody.Text);
            }
            catch (Exception Ex)
            {
                Handler.Error("添加留言", Request.RawUrl, Request.RawUrl, Ex);
                // Returning here keeps the success page from showing after a failed add.
                return;
            }

            string[] UrlTitle = new string[2];
            string[] UrlAddress = new string[2];
            UrlTitle[0] = "返回当前页面";
            UrlAddress[0] = Request.RawUrl;
            UrlTitle[1] = "返回博客首页";
            UrlAddress[1] = MyBloggerUrl + "/Default" + ExtensionName;

            Handler.Succeed("添加留言成功！",
                UrlTitle, UrlAddress);
        }


        /// <summary>
        /// 布局加载器
        /// </summary>
        protected void LayoutLoad()
        {
            Braletro.Public.BusinessRules.WebPart.Layout MyLayout = new Braletro.Public.BusinessRules.WebPart.Layout();
            Braletro.Public.Common.WebPart WebPartControl = new Braletro.Public.Common.WebPart();

            // Layouts are looked up under the blog home page's key, so the guest book shares the
            // home page's sidebar; when the blog has none, those stored under ID 0 are used.
            System.Collections.Generic.List<Braletro.Public.Entity.wpLayout> MyLayoutList = MyLayout.LoadDataList(
                this.MyBlogData.ID,
                "Braletro.WebSite.Blog.Blogger.Default");
            //若为空则尝试获取全局布局
            if (MyLayoutList.Count < 1)
            {
                MyLayoutList = MyLayout.LoadDataList(0, "Braletro.WebSite.Blog.Blogger.Default");
            }
            foreach (Braletro.Public.Entity.wpLayout MyLayoutItem in MyLayoutList)
            {
                // Only the 'sidebar' place is rendered; layouts for any other place are skipped.
                switch (MyLayoutItem.Place)
                {
                    case "sidebar":
                        WebPartControl.LoadPageLayout(this, this.phSidebar, (string)MyLayoutItem.Layout);
                        break;
                }
            }

        }
    }
}
