/*
 * Blog user control that lets a visitor comment on a blog article. On load it finds the parent
 * item, by default an article looked up from the PostID or PostName request parameter, and keeps
 * its ID and title. On the first render it also prefills the form. The save handler passes the
 * form fields, the client address and that parent ID to the shared comment rules, then shows a
 * success page with two return links. Page_Load must run before btSave_Click, since it sets MyPage
 * and _ParentID, which the handler uses.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Public.Web.PageBase;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Article.BusinessRules;
using Braletro.Blog.Article.Entity;

using Caltenix;

namespace Braletro.WebSite.Blog.Blogger.Module
{
    public class CommentAdd : System.Web.UI.UserControl
    {
        protected TextBox tbAuthorName;
        protected CheckBox cbxIsAnonymous;
        protected TextBox tbAuthorMail;
        protected TextBox tbAuthorUrl;
        protected TextBox tbTitle;
        protected TextBox tbBody;
        protected Button Button1;

        private string _ContentTitle = string.Empty;
        /// <summary>
        /// Defaults to the blog article module. The ModuleTypeName setter replaces it, and only
        /// this default type triggers the article lookup in Page_Load.
        /// </summary>
        private Braletro.Common.ModuleType ModuleType = Braletro.Common.ModuleType.Get("Braletro.Blog.Article");

        private int _ParentID;
        public string ParentID
        {
            get { return _ParentID.ToString(); }
            set { _ParentID = Caltenix.DataType.Convert.ToInt32(value, 1, int.MaxValue, 0); }
        }

        public string ContentTitle
        {
            get { return _ContentTitle; }
            set { _ContentTitle = value; }
        }

        public string ModuleTypeName
        {
            get { return ModuleType.TypeName; }
            set { ModuleType = Braletro.Common.ModuleType.Get(value); }
        }
        protected Braletro.Blog.Web.PageBase.Blogger MyPage;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Page is Braletro.Blog.Web.PageBase.Blogger)
            {
                MyPage = (Braletro.Blog.Web.PageBase.Blogger)this.Page;
            }
            if (ModuleType.TypeName == "Braletro.Blog.Article")
            {
                // PostID wins over PostName: the name lookup runs only when the ID is 0, and it is
                // scoped to the current blog's ID after URL-decoding.
                int oprID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PostID", string.Empty), 1, int.MaxValue, 0);
                string oprName = Caltenix.Web.Request.ReadParamsString("PostName", string.Empty);

                bgArticle da = null;
                Braletro.Blog.Article.BusinessRules.Article oprArticle = new Braletro.Blog.Article.BusinessRules.Article();
                if (oprID != 0)
                {
                    da = oprArticle.LoadData(oprID);
                }
                else if (oprName != string.Empty)
                {
                    da = oprArticle.LoadData(MyPage.MyBlogData.ID, Server.UrlDecode(oprName));
                }
                // Neither parameter found an article, so return before the ID and title below are
                // read from a null article.
                if (da == null)
                {
                    Handler.Error("日志查看", Request.RawUrl, MyPage.MyBloggerUrl, new System.Exception("对不起，要浏览的日志不存在！"));
                    return;
                }
                // These overwrite any ParentID or ContentTitle set through the properties.
                _ParentID = da.ID;
                _ContentTitle = da.Title;
            }

            if (IsPostBack == false)
            {
                // Set only on the first request so posted edits survive; a title "Hello" becomes
                // "Re:Hello".
                this.tbTitle.Text = "Re:" + ContentTitle;
                // Member IDs above 1 get name and email from the member record, and the name box
                // is locked.
                if(MyPage.Member.ID>1)
                {
                    this.tbAuthorName.Text = MyPage.Member.DisplayName;
                    this.tbAuthorName.Enabled = false;
                    this.tbAuthorMail.Text = MyPage.Member.Email;
                }
            }
        }
        protected void btSave_Click(object sender, EventArgs e)
        {
            Braletro.Public.BusinessRules.Comment oprComment = new Braletro.Public.BusinessRules.Comment();
            string strAuthorName = this.tbAuthorName.Text;
            string strAuthorMail = this.tbAuthorMail.Text;
            // Falls back to the member's display name when the name box comes back empty for such
            // a member.
            if (MyPage.Member.ID > 1 && string.IsNullOrEmpty(strAuthorName))
            {
                strAuthorName = MyPage.Member.DisplayName;
            }
            try
            {
                oprComment.Add(ModuleType.TypeName,MyPage.MyBlogData.ID, _ParentID, MyPage.Member.ID, cbxIsAnonymous.Checked, false,
                    strAuthorName, strAuthorMail,tbAuthorUrl.Text, Request.UserHostAddress,
                    tbTitle.Text, tbBody.Text);
            }
            catch (System.Exception ex)
            {
                // Returning here skips the success page when Add throws.
                Handler.Error("添加" + ModuleType.DisplayName + "评论", Request.RawUrl, Request.RawUrl, ex);
                return;
            }

            // Parallel arrays: index 0 returns to this page, index 1 to the blog home, e.g.
            // "/blog/abc" with ".aspx" gives "/blog/abc/Default.aspx".
            string[] actionText = new string[2];
            string[] actionUrl = new string[2];
            actionText[0] = "返回当前" + ModuleType.DisplayName;
            actionUrl[0] = Request.RawUrl;
            actionText[1] = "返回博客首页";
            actionUrl[1] = MyPage.MyBloggerUrl + "/Default" + MyPage.ExtensionName;

            Handler.Succeed("添加" + ModuleType.DisplayName + "评论成功！", actionText, actionUrl);
        }
    }
}
