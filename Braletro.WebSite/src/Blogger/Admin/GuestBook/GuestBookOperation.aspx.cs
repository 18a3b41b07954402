/*
 * Confirms and then carries out deletion of guestbook entries that belong to the current blog.
 * Page_Load accepts only the delete action and checks group power 44. On first load it also parses
 * the comma-separated GuestBookID parameter, verifies ownership with IsMyBlogGuestBook and lists
 * the entries in rpGuestBook. On postback, btEnter parses the same parameters again, repeats the
 * ownership check, deletes the entries and shows a success page with return links. ActionText is
 * set in Page_Load before any IsPostBack branch and supplies the verb for titles and messages in
 * both steps.
 */
using System;
using cn = Caltenix.Web.Request;
using dt = Caltenix.DataType.Convert;
using Braletro.Common.Entity;
using Braletro.Common.Web;

namespace Braletro.WebSite.Blogger.Admin.GuestBook
{
    /// <summary>
    /// GuestBookOperation 的摘要说明。
    /// </summary>
    public partial class GuestBookOperation : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        #region 控件属性

        //页面参数
        protected Common.ModuleType MyModuleType;
        /// <summary>
        /// Public, and set by Page_Load's action switch on every request so btEnter's messages can
        /// reuse it.
        /// </summary>
        public string ActionText;

        #endregion

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The module name is fixed here, not taken from the request.
            MyModuleType = Common.ModuleType.Get("Braletro.Blog");
            if (MyModuleType == null)
            {
                Handler.Error
                    (
                        "系统错误",
                        CurrentUrl,
                        RedirectUrl,
                        new Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!")
                    );
            }
            else
            {
                // A missing Action reads as empty and falls to the default branch. ToLower makes
                // the match case-insensitive, so "Delete" is accepted.
                string Action = cn.ReadParamsString("Action", string.Empty).ToLower();

                switch (Action)
                {
                    case "delete":
                        ActionText = "删除";
                        break;

                    default:
                        // Errors send the user back to the referring page when there is one,
                        // otherwise to RedirectUrl. The return skips the power check and the
                        // binding.
                        Handler.Error("留言处理", CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("未知的操作请求！"));
                        return;
                }

                MyTitle = ActionText + "留言";

                // Only the first flag of the result grants access.
                bool[] Powers = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, 44);
                if (!Powers[0])
                {
                    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Common.Exception.PowerCheck(44));
                }
                else
                {
                    if (!IsPostBack)
                    {
                        string strID = cn.ReadParamsString("GuestBookID", string.Empty);
                        // Splits a list such as "3,7" into strings and converts them to ints using
                        // the bounds given here; an empty result is rejected just below.
                        int[] GetID = dt.ToInt32(strID.Split(','), 1, int.MaxValue, 0);
                        if (GetID.Length < 1)
                            Handler.Error("留言" + ActionText, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("留言ID错误！"));
                        else
                        {
                            Braletro.Public.BusinessRules.GuestBook Bll = new Braletro.Public.BusinessRules.GuestBook();
                            // The entries are checked against the current blog before any are
                            // displayed, so IDs from another blog stop the page.
                            if (!IsMyBlogGuestBook(GetID))
                            {
                                Handler.Error("留言" + ActionText, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("留言ID错误！"));
                                return;
                            }
                            rpGuestBook.DataSource = Bll.LoadDataSet(GetID);
                            rpGuestBook.DataBind();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the IDs from the request again rather than from the repeater. The ownership check
        /// is repeated because the postback is a separate request.
        /// </summary>
        protected void btEnter_Click(object sender, System.EventArgs e)
        {
            try
            {
                string strID = cn.ReadParamsString("GuestBookID", string.Empty);
                int[] GetID = dt.ToInt32(strID.Split(','), 1, int.MaxValue, 0);

                string Action = cn.ReadParamsString("Action", string.Empty).ToLower();
                    Braletro.Public.BusinessRules.GuestBook Bll = new Braletro.Public.BusinessRules.GuestBook();
                    if (!IsMyBlogGuestBook(GetID))
                        throw new Exception("留言ID错误！");

                    switch (Action)
                    {
                        case "delete":
                            Bll.Delete(GetID);
                            break;

                        // An unknown action is reported here and the return skips the success
                        // page.
                        default:
                            Handler.Error("留言" + ActionText, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("未知的操作请求！"));
                            return;
                    }

                // The arrays are parallel: LinkText[i] labels LinkUrl[i].
                string[] LinkText = new string[3], LinkUrl = new string[3];
                LinkText[0] = "返回留言管理";
                LinkUrl[0] = MyBloggerUrl + "/Admin/GuestBook/GuestBookManage" + ExtensionName + "?ModuleTypeName=" + MyModuleType.TypeName;
                LinkText[1] = "返回控制面板";
                LinkUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                LinkText[2] = "返回博客首页";
                LinkUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;

                Handler.Succeed("留言" + ActionText + "成功！", LinkText, LinkUrl);
            }
            catch (Exception ex)
            {
                // Any failure in the block ends here, including a failed delete; both URLs passed
                // are CurrentUrl.
                Handler.Error("留言" + ActionText, CurrentUrl, CurrentUrl, ex);
            }
        }
    }
}
