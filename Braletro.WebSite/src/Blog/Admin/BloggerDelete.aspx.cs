/*
 * Lets an administrator delete a member's blog. Page_Load checks permission 87 and adds a browser
 * confirm prompt to the delete button. On the first load it also loads the blog named by the
 * BloggerID parameter into BloggerEntity for the markup, and reports an error when that blog does
 * not exist. The click handler deletes that blog and offers links back to the management pages.
 */
using System;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blog.Admin
{
    public partial class BloggerDelete : BlogAdmin
    {
        protected bgBlog BloggerEntity;
        protected System.Web.UI.WebControls.Button btDelete;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "删除会员博客";
            var bMemberGroup = new MemberGroup();
            if (!bMemberGroup.PowerCheck(AdminMember.MemberGroupID, new[] { 87 })[0])
            { Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(87)); }
            if (!IsPostBack)
            {
                // The confirm returns false when the user cancels, which stops the postback, so
                // nothing is deleted.
                btDelete.Attributes.Add("onclick", "return confirm('您确定要彻底删除该博客的一切数据吗？');");
                int bloggerID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BloggerID", string.Empty), 1, int.MaxValue, 0);
                var bll = new Braletro.Blog.BusinessRules.Blog();
                BloggerEntity = bll.LoadData(bloggerID);
                if (BloggerEntity == null)
                { Handler.Error("删除会员博客", CurrentUrl, CurrentUrl, new System.Exception("博客不存在")); }                
            }
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // BloggerEntity is loaded only on the first request, and page fields do not
                // survive a postback, so the ID is read again from the request parameters.
                int bloggerID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BloggerID", string.Empty), 1, int.MaxValue, 0);
                var bllBlogger = new Braletro.Blog.BusinessRules.Blog();
                bllBlogger.Delete(bloggerID);
                Handler.Succeed("删除会员博客成功！", new[] { "返回会员博客频管理", "返回博客管理首页" }, new[] { AppUrl + "/Admin/Blogger/BloggerManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName });
            }
            catch (System.Exception ex)
            { Handler.Error("删除会员博客", CurrentUrl, RedirectUrl, ex); }
        }
    }
}
