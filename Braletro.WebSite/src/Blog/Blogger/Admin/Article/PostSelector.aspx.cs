/*
 * On first load, checks that the member's group holds the post-management power for the Blog
 * module and only then binds the post types to dlPostType. A failed check goes to the error
 * handler and skips the binding, and postbacks do nothing here.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Braletro.Public.BusinessRules;

using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Blog.Article.Common;

namespace Braletro.WebSite.Blog.Blogger.Admin.Article
{
    public class PostSelector : BloggerAdmin
    {
        protected System.Web.UI.WebControls.DataList dlPostType;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                base.MyTitle = "撰写新日志";
                MemberGroup MyMemberGroup = new MemberGroup();
                // Only the first flag of the returned array is read as the allow or deny answer.
                bool[] ActionResults = MyMemberGroup.PowerCheck(new ModuleType("Blog").TypeName, Member.MemberGroupID, (int)Blog.ActionUrl.PostManage);
                if (!ActionResults[0])
                {
                    Handler.Error(MyTitle, Request.RawUrl, RedirectUrl, new PowerCheck("Blog", (int)Blog.ActionUrl.PostManage));
                    return;
                }
                dlPostType.DataSource = PostType.LoadDataSet();
                dlPostType.DataBind();
            }
        }
    }
}
