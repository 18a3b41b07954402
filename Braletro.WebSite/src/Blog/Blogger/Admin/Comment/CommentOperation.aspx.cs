/*
 * Deletes or approves a set of blog comments picked by ID in the request. Page_Load resolves the
 * module type and maps the Action parameter to a label. It checks the member's
 * comment-administration power on every request, and on first load binds the selected comments to
 * a repeater for review. The confirm button's handler rereads the same parameters and runs the
 * operation. That handler depends on ActionText and MyModuleType, which are set in Page_Load.
 */
using System;
using System.Web;

using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Blog.Web.PageBase;
using BLL=Braletro.Public.BusinessRules;

using Caltenix;

namespace Braletro.WebSite.Blog.Blogger.Admin.Comment
{
    public class CommentOperation : BloggerAdmin
    {
        protected System.Web.UI.WebControls.Repeater rpComment;
        protected System.Web.UI.WebControls.Button btEnter;

        /// <summary>
        /// Label for the chosen action, used in the page title and in both handlers' messages.
        /// </summary>
        public string ActionText;
        protected ModuleType MyModuleType;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Resolved up front because the click handler builds its return link from
            // MyModuleType.TypeName.
            MyModuleType = ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
            if (MyModuleType == null)
            {
                Handler.Error("系统错误", Request.RawUrl, RedirectUrl, new Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }

            // Lower-cased so any casing of delete or checkup matches; other values are rejected.
            string action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();
            if (action == "delete")
            {
                ActionText = "删除";
            }
            else if (action == "checkup")
            {
                ActionText = "审核";
            }
            else
            {
                Handler.Error("评论处理", Request.RawUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("未知的操作请求！"));
                return;
            }
            MyTitle = ActionText + "评论";

            //权限检查
            BLL.MemberGroup mycheck=new BLL.MemberGroup();
            // Only one power is requested, so element 0 holds its result. This check sits outside
            // the IsPostBack test, so it also guards the postback that performs the action.
            bool[] boolPower = mycheck.PowerCheck("Blog", Member.MemberGroupID, new int[] { MemberGroupPower.CommentAdminister });
            if (boolPower[0] == false)
            {
                Handler.Error(MyTitle, Request.RawUrl, RedirectUrl, new PowerCheck("Blog", MemberGroupPower.CommentAdminister));
                return;
            }

            if (!IsPostBack)
            {
                string commentIDs = Caltenix.Web.Request.ReadParamsString("CommentID", string.Empty);
                int[] intIDs = Caltenix.DataType.Convert.ToInt32(commentIDs.Split(','), 1, int.MaxValue, 0);
                // An ID list that yields no entries after conversion is rejected before anything
                // is loaded.
                if (intIDs.Length < 1)
                {
                    Handler.Error("评论" + ActionText, Request.RawUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("评论ID错误！"));
                    return;
                }

                Braletro.Public.BusinessRules.Comment oprComment = new Braletro.Public.BusinessRules.Comment();
                // The IDs must pass IsMyBlogComments before any comment is loaded for display.
                if (!IsMyBlogComments(intIDs))
                {
                    Handler.Error("评论" + ActionText, Request.RawUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("评论ID错误！"));
                    return;
                }
                this.rpComment.DataSource = oprComment.LoadDataSet(intIDs);
                this.rpComment.DataBind();
            }
        }

        protected void btEnter_Click(object sender, EventArgs e)
        {
            try
            {
                string commentIDs = Caltenix.Web.Request.ReadParamsString("CommentID", string.Empty);
                // The IDs are read again from the request rather than taken from the bound list,
                // so the IsMyBlogComments check below applies to the postback too.
                int[] intIDs = Caltenix.DataType.Convert.ToInt32(commentIDs.Split(','), 1, int.MaxValue, 0);
                string action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();
                Braletro.Public.BusinessRules.Comment oprComment = new Braletro.Public.BusinessRules.Comment();
                if (!IsMyBlogComments(intIDs))
                {
                    throw new Exception("评论ID错误！");
                }
                if (action == "delete")
                {
                    oprComment.Delete(intIDs);
                }
                else if (action == "checkup")
                {
                    oprComment.Checkup(intIDs);
                }
                else
                {
                    Handler.Error("评论" + ActionText, Request.RawUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("未知的操作请求！"));
                    return;
                }

                // Parallel arrays: the text at each index labels the URL at the same index. The
                // links lead to this module's comment management, the control panel and the blog
                // home.
                string[] actionText = new string[3];
                string[] actionUrl = new string[3];
                actionText[0] = "返回评论管理";
                actionUrl[0] = MyBloggerUrl + "/Admin/Comment/CommentManage" + ExtensionName + "?ModuleTypeName=" + MyModuleType.TypeName;
                actionText[1] = "返回控制面板";
                actionUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                actionText[2] = "返回博客首页";
                actionUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
                Handler.Succeed("评论" + ActionText + "成功！", actionText, actionUrl);
            }
            catch (System.Exception ex)
            {
                // Any exception lands here, including the failed ID check and errors from Delete
                // or Checkup, with the current URL as the return target.
                Handler.Error("评论" + ActionText, Request.RawUrl, Request.RawUrl, ex);
                return;
            }
        }
    }
}
