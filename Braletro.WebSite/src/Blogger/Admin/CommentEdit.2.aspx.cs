/*
 * Shows one comment. Page_Load resolves the module type from the ModuleTypeName parameter and
 * checks the member group against that module's Comment_PowerBit. It then parses CommentID and
 * loads the comment into CommentData. Every failing step goes to Handler.Error, and each one
 * except the last returns at once.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Common.Exception;

namespace Braletro.WebSite.Blogger.Admin
{
    public class CommentEdit : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected ModuleType MyModuleType;
        protected Braletro.Public.Entity.pbComment CommentData;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The module type is resolved first because the permission check below depends on its
            // Comment_PowerBit.
            MyModuleType = ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
            if (MyModuleType == null)
            {
                Handler.Error("系统错误", base.CurrentUrl, base.RedirectUrl, new Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }

            MyTitle = "评论查看";

            Braletro.Public.BusinessRules.MemberGroup memgrpBr = new Braletro.Public.BusinessRules.MemberGroup();
            bool[] PowerChecks = memgrpBr.PowerCheck(Member.MemberGroupID, MyModuleType.Comment_PowerBit);
            if (!PowerChecks[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(MyModuleType.Comment_PowerBit));
                return;
            }

            // The range starts at 1 and the fallback is 0, so the check below treats 0 as an
            // unusable id.
            int CommentID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CommentID", string.Empty), 1, int.MaxValue, 0);
            if (CommentID == 0)
            {
                // The error target is the referring page when the browser sent one, otherwise
                // RedirectUrl.
                Handler.Error(MyTitle, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("评论ID有误"));
                return;
            }

            Braletro.Public.BusinessRules.Comment br = new Braletro.Public.BusinessRules.Comment();
            CommentData = br.LoadData(CommentID);

            if (CommentData == null)
            {
                // No return is needed because this is the last step, and CommentData stays null.
                Handler.Error(MyTitle, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("评论数据不存在"));
            }
        }
    }
}
