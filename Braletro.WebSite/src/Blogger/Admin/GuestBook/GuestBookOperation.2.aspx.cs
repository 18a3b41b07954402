/*
 * An admin page that confirms and then deletes guestbook entries. Page_Load checks that the blog
 * module exists, accepts only Action=delete, and requires the member group to pass power check 44.
 * On the first request it binds the entries named in GuestBookID to the repeater for confirmation.
 * On postback, btEnter_Click reads the same request parameters again, checks that the IDs belong
 * to this blog, deletes them and shows a success page with three return links. MyModuleType and
 * ActionText are set in Page_Load and read later by the click handler.
 */
using System;

namespace Braletro.WebSite.Blogger.Admin.GuestBook
{
    public class GuestBookOperation : Blog.Web.PageBase.BloggerAdmin
    {
        #region 变量声明
        /// <summary>
        /// 模块类型对象
        /// </summary>
        protected Common.ModuleType MyModuleType;

        /// <summary>
        /// 操作行为文本
        /// </summary>
        public string ActionText;
        #endregion 变量声明

        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.Repeater rpGuestBook;
        protected System.Web.UI.WebControls.Button btEnter;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            MyModuleType = Common.ModuleType.Get("Braletro.Blog");
            if (MyModuleType == null)
            {
                Common.Web.Handler.Error("系统错误", CurrentUrl, RedirectUrl, new Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }
            // The value is lowercased, so "Delete" also matches; a missing parameter becomes an
            // empty string and falls to the error branch.
            string strAction = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();
            if (strAction == "delete")
            {
                ActionText = "删除";
            }
            else
            {
                Common.Web.Handler.Error("留言处理", CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("未知的操作请求！"));
                return;
            }
            MyTitle = ActionText + "留言";

            #region 检查用户权限
            Braletro.Public.BusinessRules.MemberGroup mgMemberGroup = new Public.BusinessRules.MemberGroup();
            bool[] PowerCheck;
            // The result holds one flag per requested code, so index 0 is the answer for the
            // single code 44.
            PowerCheck = mgMemberGroup.PowerCheck(Member.MemberGroupID, new int[] { 44 });
            if (!PowerCheck[0])
            {
                Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Common.Exception.PowerCheck(44));
                return;
            }
            #endregion 检查用户权限

            // The entries are loaded and bound only on the initial request, not when the confirm
            // button posts back.
            if (!IsPostBack)
            {
                string strIDs = Caltenix.Web.Request.ReadParamsString("GuestBookID", string.Empty);
                // Each comma-separated piece is converted within the bounds 1 to int.MaxValue; for
                // example, "3,7" splits into "3" and "7". An empty result is rejected below.
                int[] IntIDs = Caltenix.DataType.Convert.ToInt32(strIDs.Split(','), 1, int.MaxValue, 0);
                if (IntIDs.Length < 1)
                {
                    Common.Web.Handler.Error("留言" + ActionText, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("留言ID错误！"));
                    return;
                }
                Braletro.Public.BusinessRules.GuestBook bgGuestBook = new Public.BusinessRules.GuestBook();
                // The whole ID set must pass IsMyBlogGuestBook before any entry is shown.
                if (!IsMyBlogGuestBook(IntIDs))
                {
                    Common.Web.Handler.Error("留言" + ActionText, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("留言ID错误！"));
                    return;
                }
                rpGuestBook.DataSource = bgGuestBook.LoadDataSet(IntIDs);
                rpGuestBook.DataBind();
            }
        }

        protected void btEnter_Click(object sender, System.EventArgs e)
        {
            try
            {
                #region 获取用户提交的数据
                // The IDs come from the request again rather than from the bound rows, so the
                // postback must still carry GuestBookID and Action.
                string strIDs = Caltenix.Web.Request.ReadParamsString("GuestBookID", string.Empty);
                int[] IntIDs = Caltenix.DataType.Convert.ToInt32(strIDs.Split(','), 1, int.MaxValue, 0);
                string strAction = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();
                #endregion 获取用户提交的数据

                Braletro.Public.BusinessRules.GuestBook bgGuestBook = new Public.BusinessRules.GuestBook();
                // Ownership is checked again because the posted IDs can differ from those shown;
                // the exception is reported by the catch block below.
                if (!IsMyBlogGuestBook(IntIDs))
                    throw new Exception("留言ID错误！");
                if (strAction == "delete")
                {
                    bgGuestBook.Delete(IntIDs);
                }
                else
                {
                    // ActionText was set by Page_Load, which runs before this click handler in the
                    // page lifecycle.
                    Common.Web.Handler.Error("留言" + ActionText, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("未知的操作请求！"));
                    return;
                }

                #region 通知用户操作成功
                // The two arrays are read in parallel, so each text at index i labels the URL at
                // the same index.
                string[] ButtonText = new string[3];
                string[] ButtonUrl = new string[3];
                ButtonText[0] = "返回留言管理";
                ButtonUrl[0] = MyBloggerUrl + "/Admin/GuestBook/GuestBookManage" + ExtensionName + "?ModuleTypeName=" + MyModuleType.TypeName;
                ButtonText[1] = "返回控制面板";
                ButtonUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                ButtonText[2] = "返回博客首页";
                ButtonUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
                Common.Web.Handler.Succeed("留言" + ActionText + "成功！", ButtonText, ButtonUrl);
                #endregion 通知用户操作成功
            }
            catch (Exception excep)
            {
                // The error page uses CurrentUrl both as the current and the return address, so
                // the user is sent back to this page.
                Common.Web.Handler.Error("留言" + ActionText, CurrentUrl, CurrentUrl, excep);
                return;
            }
        }
    }
}
