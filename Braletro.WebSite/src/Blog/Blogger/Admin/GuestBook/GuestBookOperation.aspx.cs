/*
 * Lets a blogger confirm and then carry out an action on one or more guest book messages named by
 * a comma-separated GuestBookID parameter; delete is the only action handled. Page_Load checks
 * that the blog module exists, that the Action parameter is known and that the member's group
 * passes the power check. On first load it then lists the selected messages in the repeater.
 * btEnter_Click rereads the same parameters on postback, checks the messages again and performs
 * the action. Page_Load runs before the button handler, so ActionText and MyModuleType are already
 * set when the handler builds its messages and links.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Braletro.Blog;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;
using PBD = Braletro.Public.BusinessRules;
using Caltenix.Web;
using Caltenix.DataType;

namespace Braletro.WebSite.Blog.Blogger.Admin.GuestBook
{
    public partial class GuestBookOperation : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        /// <summary>
        /// Shadows the base class member. It is filled in Page_Load and later used to build the
        /// return link to the guest book manager.
        /// </summary>
        new protected ModuleType MyModuleType;
        protected Repeater rpGuestBook;
        public string ActionText;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyModuleType = ModuleType.Get("Braletro.Blog");
            if (MyModuleType == null)
            {
                Handler.Error("系统错误", Request.RawUrl, base.RedirectUrl, new Braletro.Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }

            // Lower-casing makes the match case-insensitive, so "Delete" or "DELETE" also selects
            // the delete branch.
            string Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();
            switch (Action)
            {
                case "delete":
                    this.ActionText = "删除";
                    break;
                default:
                    Handler.Error("留言处理", Request.RawUrl, Request.UrlReferrer == null ? base.RedirectUrl : Request.UrlReferrer.ToString(), new Exception("未知的操作请求！"));
                    return;
            }

            base.MyTitle = this.ActionText + "留言";

            // Only the first flag of the returned array decides access. If it is false, a
            // power-check error is reported and the page stops.
            bool[] Powers = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, 44);
            if (!Powers[0])
            {
                Handler.Error(base.MyTitle, Request.RawUrl, base.RedirectUrl, new Braletro.Common.Exception.PowerCheck(44));
                return;
            }

            if (!base.IsPostBack)
            {
                string sGuestBookID = Caltenix.Web.Request.ReadParamsString("GuestBookID", string.Empty);
                // The parameter is split on commas and converted with bounds 1 to int.MaxValue and
                // fallback 0. An empty result array is reported below as a bad ID list.
                int[] GuestBookID = Caltenix.DataType.Convert.ToInt32(sGuestBookID.Split(','), 1, int.MaxValue, 0);
                if (GuestBookID.Length < 1)
                {
                    Handler.Error("留言" + this.ActionText, Request.RawUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("留言ID错误！"));
                    return;
                }

                PBD::GuestBook GuestBook = new PBD::GuestBook();
                // Messages that do not belong to the current blog are rejected before anything is
                // listed.
                if (!IsMyBlogGuestBook(GuestBookID))
                {
                    Handler.Error("留言" + this.ActionText, Request.RawUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("留言ID错误！"));
                    return;
                }
                this.rpGuestBook.DataSource = GuestBook.LoadDataSet(GuestBookID);
                this.rpGuestBook.DataBind();
            }
        }

        protected void btEnter_Click(object sender, EventArgs e)
        {
            try
            {
                string sGuestBookID = Caltenix.Web.Request.ReadParamsString("GuestBookID", string.Empty);
                int[] GuestBookID = Caltenix.DataType.Convert.ToInt32(sGuestBookID.Split(','), 1, int.MaxValue, 0);
                string Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();

                PBD::GuestBook GuestBook = new PBD::GuestBook();
                // The ownership check is repeated because the postback carries its own GuestBookID
                // parameter, which need not match what was listed on first load.
                if (!IsMyBlogGuestBook(GuestBookID))
                    throw new Exception("留言ID错误！");
                switch (Action)
                {
                    case "delete":
                        GuestBook.Delete(GuestBookID);
                        break;
                    default:
                        Handler.Error("留言" + this.ActionText, Request.RawUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("未知的操作请求！"));
                        return;
                }

                // Text and Url are parallel arrays: entry i of Text labels link i of Url.
                string[] Text = { "返回留言管理", "返回控制面板", "返回博客首页" };
                string[] Url = { base.MyBloggerUrl + "/Admin/GuestBook/GuestBookManage" + base.ExtensionName + "?ModuleTypeName=" + MyModuleType.TypeName, base.MyBloggerUrl + "/Admin/Default" + base.ExtensionName, base.MyBloggerUrl + "/Default" + base.ExtensionName };
                Handler.Succeed("留言" + this.ActionText + "成功！", Text, Url);
            }
            catch (Exception exp)
            {
                // Any failure, including the ownership exception above, is reported with the
                // current URL as the return target.
                Handler.Error("留言" + this.ActionText, Request.RawUrl, Request.RawUrl, exp);
            }
        }
    }
}
