/*
 * Builds the first step of writing a new post. On the first request only, it checks the member's
 * group for power 17 and stops with an error if that check fails. Otherwise it binds the list of
 * article types to dlPostType so the blogger can pick one.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Public;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Blog.Common;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Article.Common;

namespace Braletro.WebSite.Blogger.Admin.Article
{
    public partial class PostSelector : BloggerAdmin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                MyTitle = "撰写新日志";

                //-----------------------权限检测-----------------------
                MemberGroup BaMemberGroup = new MemberGroup();
                // Only the first element of the returned array decides whether access is granted.
                bool[] PowerCheckResult = BaMemberGroup.PowerCheck(Member.MemberGroupID, 17);
                if (!PowerCheckResult[0])
                {
                    // Returning here leaves dlPostType unbound, so no article types are listed.
                    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(17));
                    return;
                }
                //-----------------------------------------------------

                dlPostType.DataSource = ArticleType.LoadDataSet();
                dlPostType.DataBind();
            }
        }
    }
}
