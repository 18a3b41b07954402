/*
 * Shows a blog's guestbook a page at a time and takes new messages. On the first request
 * MyDataBind picks the view mode and fills the repeater, LayoutLoad adds the sidebar parts, and a
 * signed-in member's name and mail are prefilled. While the repeater binds,
 * rpGuestBookList_ItemCreated sets NowGuestBookData and AuthorHtml for the item template. On
 * postback btSave_Click checks the posting right unless the message is anonymous, then stores it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.BusinessRules.WebPart;
using Braletro.Public.Common;
using Braletro.Public.Entity;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blogger
{
    public class GuestBook : Braletro.Blog.Web.PageBase.Blogger
    {
        protected string AuthorHtml;
        protected DataRow NowGuestBookData;
        protected HtmlForm MainForm;
        protected Repeater rpGuestBookList;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected TextBox tbAuthorName;
        protected CheckBox cbxIsAnonymous;
        protected CheckBox cbxIsPrivate;
        protected TextBox tbAuthorMail;
        protected TextBox tbAuthorUrl;
        protected TextBox tbTitle;
        protected TextBox tbBody;
        protected Button btSave;
        protected PlaceHolder phSidebar;

        protected void Page_Load(object sender, EventArgs e)
        {
            //判断是否第一次访问
            if (!IsPostBack)
            {
                #region 绑定分页控件属性
                if (MyBlogData.PostPerPage > 0)
                {
                    Pager.PageSize = MyBlogData.PostPerPage;
                }
                #endregion
                MyDataBind();
                LayoutLoad();
                #region 自动输入预留信息
                if (!IsPostBack)
                {
                    // Members with an ID above 1 get their display name filled in and locked, and
                    // their mail filled in; btSave_Click falls back to Member.DisplayName if the
                    // name arrives empty.
                    if (Member.ID > 1)
                    {
                        tbAuthorName.Text = Member.DisplayName;
                        tbAuthorName.Enabled = false;
                        tbAuthorMail.Text = Member.Email;
                    }
                }
                #endregion
            }
        }

        protected void MyDataBind()
        {
            #region 绑定数据
            //设置显示模式,1=公开,-1=全部,2=私人.
            short viewMode = 1;

            // A missing or unknown ViewMode keeps the public mode 1; the match ignores case, so
            // "ALL" works like "all".
            switch (Caltenix.Web.Request.ReadParamsString("ViewMode", string.Empty).ToLower())
            {
                case "all":
                    viewMode = -1;
                    break;
                case "public":
                    viewMode = 1;
                    break;
                case "private":
                    viewMode = 2;
                    break;
            }

            // Only the blog owner may list all or private messages; anyone else asking for them is
            // sent to the public listing.
            if (IsBlogOwnerMember || viewMode == 1) //授权访问
            {
            }
            else
            {
                Response.Redirect(MyBloggerUrl + "/GuestBook/Public" + ExtensionName);
                return;
            }

            Braletro.Public.BusinessRules.GuestBook brGuestBook = new Braletro.Public.BusinessRules.GuestBook();
            Pager.RecordCount = brGuestBook.RecordCount("Braletro.Blog", MyBlogData.ID, 0, viewMode, string.Empty);

            //获得URL参数中的页码
            int queryPageIndex = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty), 1, Int32.MaxValue, 0);

            // A page number in the URL replaces the pager's current index; only values above 0 are
            // used.
            if (queryPageIndex > 0 && queryPageIndex != Pager.CurrentPageIndex)
            {
                Pager.CurrentPageIndex = queryPageIndex;
            }

            // The start offset is (page - 1) * page size, so page 3 with a page size of 10 reads
            // 10 rows starting at offset 20.
            rpGuestBookList.DataSource = brGuestBook.LoadDataSet("Braletro.Blog", MyBlogData.ID, 0, viewMode, string.Empty, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpGuestBookList.DataBind();
            #endregion
        }

        protected void rpGuestBookList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                // DataItem is null when items are rebuilt from view state, so nothing is computed
                // then; this runs before the item binds, so the template sees this row's values.
                NowGuestBookData = ((DataRowView)e.Item.DataItem).Row;
                // An empty author name shows as the anonymous label with no link.
                if (string.IsNullOrEmpty(NowGuestBookData["AuthorName"].ToString()))
                {
                    AuthorHtml = "匿名";
                }
                else
                {
                    string authorName = HttpUtility.HtmlEncode(NowGuestBookData["AuthorName"].ToString());
                    string authorUrl = NowGuestBookData["AuthorUrl"].ToString();

                    // The author's site is linked only for absolute http or https addresses;
                    // otherwise the mail address becomes a mailto link, and with neither the name
                    // links to "#". The name is HTML-encoded and addresses are attribute-encoded.
                    if (!string.IsNullOrEmpty(authorUrl) && IsWebUrl(authorUrl))
                    {
                        AuthorHtml = "<a href=\"" + HttpUtility.HtmlAttributeEncode(authorUrl) + "\">" +
                                     authorName + "</a>";
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(NowGuestBookData["AuthorMail"].ToString()))
                        {
                            AuthorHtml = "<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(NowGuestBookData["AuthorMail"].ToString()) + "\">" +
                                         authorName + "</a>";
                        }
                        else
                        {
                            AuthorHtml = "<a href=\"#\">" + authorName + "</a>";
                        }
                    }
                }
            }
        }

        private static bool IsWebUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) &&
                   (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            Braletro.Public.BusinessRules.GuestBook brGuestBook = new Braletro.Public.BusinessRules.GuestBook();
            string authorName = tbAuthorName.Text;
            string authorMail = tbAuthorMail.Text;

            if (Member.ID > 1 && string.IsNullOrEmpty(authorName)) //检查登录用户是否未填写名称
            {
                authorName = Member.DisplayName; //登录用户使用Member或者AuthorName
            }

            short viewMode = 1;

            // A ticked private box stores the message with mode 2, the value the listing uses for
            // private messages; otherwise it is public (1).
            if (cbxIsPrivate.Checked)
            {
                viewMode = 2;
            }

            try
            {
                // Anonymous messages skip the group right check; named ones need right 5 for the
                // member's group, and a refusal shows the error page without saving.
                if (!cbxIsAnonymous.Checked)
                {
                    if (!new MemberGroup().PowerCheck(Member.MemberGroupID, 5)[0])                      //检查权限
                    {
                        Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(5));

                        return;
                    }
                }

                brGuestBook.Add("Braletro.Blog", MyBlogData.ID, 0, Member.ID, cbxIsAnonymous.Checked, viewMode, authorName, authorMail, tbAuthorUrl.Text, Request.UserHostAddress, tbTitle.Text, tbBody.Text); //更新留言信息
            }
            catch (Exception error)
            {
                Handler.Error("添加留言", CurrentUrl, CurrentUrl, error);
                return;
            }

            string[] linkTitle = new string[2];
            string[] linkUrl = new string[2];

            linkTitle[0] = "返回当前页面";
            linkUrl[0] = CurrentUrl;

            linkTitle[1] = "返回博客首页";
            linkUrl[1] = MyBloggerUrl + "/Default" + ExtensionName;

            Handler.Succeed("添加留言成功！", linkTitle, linkUrl);
        }

        protected void LayoutLoad()
        {
            //WebPart工具集
            Layout brLayout = new Layout();
            WebPart webPart = new WebPart();

            //加载布局
            System.Collections.Generic.List<Braletro.Public.Entity.wpLayout> dicWebPartLayout = brLayout.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blogger.Default");

            // Layouts are read for this blog under the Default page key; if the blog has none, the
            // shared set stored under ID 0 is used.
            if (dicWebPartLayout.Count < 1) //不存在则使用默认布局
            {
                dicWebPartLayout = brLayout.LoadDataList(0, "Braletro.WebSite.Blogger.Default");
            }

            #region 加载WebPart
            foreach (wpLayout layoutInfo in dicWebPartLayout)
            {
                // Only parts placed in the sidebar are loaded, into phSidebar; other places are
                // skipped.
                switch (layoutInfo.Place)
                {
                    case "sidebar":
                        webPart.LoadPageLayout(this, phSidebar, layoutInfo.Layout);
                        break;
                }
            }
            #endregion
        }
    }
}
