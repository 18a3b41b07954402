/*
 * Lets an admin delete one blog-star application, chosen by the BlogStarID request parameter.
 * Page_Load checks the admin's member group against power code 90 on every request. On the first,
 * non-postback load it also fills BlogStarEntity and the related blog MyBlogEntity, and reports an
 * error when no record matches. The delete button asks the browser for confirmation. Its click
 * handler reads the ID from the request again, calls BlogStar.Delete and shows links back to the
 * blog-star management page and the admin home.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Public.Web.PageBase;
using Braletro.Blog.Web.PageBase;
using Caltenix.Web;
using Caltenix.DataType;

using Braletro.Common;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;

using Convert = Caltenix.DataType.Convert;
using Exception = System.Exception;

namespace Braletro.WebSite.Blog.Admin
{
    public class BlogStarDelete :BlogAdmin
    {
        /// <summary>
        /// Set only on the first, non-postback load, so on the delete postback these fields stay
        /// null.
        /// </summary>
        protected bgBlogStar BlogStarEntity;
        protected bgBlog MyBlogEntity;
        protected Button btDelete;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "删除博客之星";

            // Only the first element of the returned array decides access here.
            bool[] check = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(AdminMember.MemberGroupID, 90);
            if (!check[0])
            {
                Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(90));
                return;
            }

            if (!IsPostBack)
            {
                // Returning the result of confirm from onclick cancels the postback, and so the
                // delete, when the user clicks Cancel.
                btDelete.Attributes.Add("onclick", "return confirm('您确定要删除该博客之星的申请吗？');");

                int blogStarID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BlogStarID", string.Empty), 1, Int32.MaxValue, 0);
                BlogStar bs = new BlogStar();
                BlogStarEntity = bs.LoadData(blogStarID);
                if (BlogStarEntity == null)
                {
                    Web.Handler.Error("编辑博客之星", CurrentUrl, CurrentUrl, new Exception("数据不存在"));
                    return;
                }

                MyBlogEntity = new Braletro.Blog.BusinessRules.Blog().LoadData(BlogStarEntity.BlogID);
            }
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Read from the request again because the entities loaded in Page_Load are not
                // carried across the postback.
                int blogStarID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BlogStarID", string.Empty), 1, Int32.MaxValue, 0);

                BlogStar bs = new BlogStar();
                bs.Delete(blogStarID);

                Web.Handler.Succeed("删除博客之星成功！", new string[] { "返回博客之星管理", "返回博客管理首页" }, new string[] { AppUrl + "/Admin/Blogger/BlogStarManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName });
            }
            catch (Exception er) { Web.Handler.Error("删除博客之星", CurrentUrl, RedirectUrl, er); }
        }
    }
}
