/*
 * A comment form for blog content. The hosting page sets the module type, ModuleID, ParentID and
 * ContentTitle before the form loads. Page_Load keeps the hosting page as MyPage when it is a
 * Blogger page, prefills the title, and, for member IDs above 1, prefills the author name and
 * email. The save handler checks posting permission unless the comment is anonymous, adds the
 * comment under the page's blog and ParentID, and reports either the error or a success with links
 * back.
 */
using System;
using Braletro.Blog.Web.ControlBase;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Blogger.Module
{
    public partial class CommentAdd : BloggerControl
    {
        protected Braletro.Blog.Web.PageBase.Blogger MyPage;
        protected System.Web.UI.WebControls.TextBox tbAuthorName;
        protected System.Web.UI.WebControls.CheckBox cbxIsAnonymous;
        protected System.Web.UI.WebControls.TextBox tbAuthorMail;
        protected System.Web.UI.WebControls.TextBox tbAuthorUrl;
        protected System.Web.UI.WebControls.TextBox tbTitle;
        protected System.Web.UI.WebControls.TextBox tbBody;
        protected System.Web.UI.WebControls.Button btSave;

        public string ModuleTypeName
        {
            get { return ModuleType.TypeName; }
            // The setter resolves the name to a ModuleType object, so the TypeName and DisplayName
            // used later come from that lookup, not from the string given.
            set { ModuleType = Braletro.Common.ModuleType.Get(value); }
        }

        public int ModuleID
        {
            get { return _ModuleID; }
            set { _ModuleID = value; }
        }

        public int ParentID
        {
            get { return _ParentID; }
            set { _ParentID = value; }
        }

        public string ContentTitle
        {
            get { return _ContentTitle; }
            set { _ContentTitle = value; }
        }

        /// <summary>
        /// Defaults to the article type, so a host that never sets ModuleTypeName still gets a
        /// usable ModuleType.
        /// </summary>
        private Braletro.Common.ModuleType ModuleType = Braletro.Common.ModuleType.Get("Braletro.Article");
        private int _ModuleID = 0;

        private int _ParentID = 0;
        private string _ContentTitle = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // MyPage stays null when the hosting page is not a Blogger page, and every later
            // member access goes through MyPage.
            if ((Page is Braletro.Blog.Web.PageBase.Blogger))
            {
                MyPage = (Braletro.Blog.Web.PageBase.Blogger)Page;
            }
            if (!IsPostBack)
            {
                // The title is prefilled only on the first load, so a postback keeps the user's
                // edits. ContentTitle must be set before this runs; otherwise only "Re:" appears.
                tbTitle.Text = "Re:" + ContentTitle;
                // Member IDs above 1 are handled as signed-in members: the name is locked to their
                // display name, and their email is suggested.
                if (MyPage.Member.ID > 1)
                {
                    tbAuthorName.Text = MyPage.Member.DisplayName;
                    tbAuthorName.Enabled = false;
                    tbAuthorMail.Text = MyPage.Member.Email;
                }
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            var commentBLL = new Comment();
            string authorName = tbAuthorName.Text;
            string authorMail = tbAuthorMail.Text;
            // A member above ID 1 whose name box comes back empty still gets the display name as
            // the author.
            if ((MyPage.Member.ID > 1) && string.IsNullOrEmpty(authorName)) { authorName = MyPage.Member.DisplayName; }
            try
            {
                // Permission 4 is checked only for non-anonymous comments; anonymous ones skip the
                // check and go straight to Add.
                if (!cbxIsAnonymous.Checked)
                {
                    var bMemberGroup = new MemberGroup();
                    if (!bMemberGroup.PowerCheck(MyPage.Member.MemberGroupID, new[] { 4 })[0])
                    {
                        Handler.Error(MyPage.MyTitle, MyPage.CurrentUrl, MyPage.RedirectUrl, new PowerCheck(4));
                        return;
                    }
                }
                // The comment is stored under the hosting page's blog ID, together with the
                // client's IP address from the request.
                commentBLL.Add(ModuleType.TypeName, MyPage.MyBlogData.ID, _ParentID, MyPage.Member.ID, cbxIsAnonymous.Checked, false, authorName, authorMail, tbAuthorUrl.Text, Request.UserHostAddress, tbTitle.Text, tbBody.Text);
            }
            catch (System.Exception ex)
            {
                Handler.Error("添加" + ModuleType.DisplayName + "评论", MyPage.CurrentUrl, MyPage.CurrentUrl, ex);
                return;
            }
            // This line is reached only when the permission check passed and Add did not throw,
            // because both failure paths return above.
            Handler.Succeed("添加" + ModuleType.DisplayName + "评论成功！", new[] { "返回当前" + ModuleType.DisplayName, "返回博客首页" }, new[] { MyPage.CurrentUrl, MyPage.MyBloggerUrl + "/Default" + MyPage.ExtensionName });
        }
    }
}
