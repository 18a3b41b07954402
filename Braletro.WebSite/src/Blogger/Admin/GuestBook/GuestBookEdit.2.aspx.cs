/*
 * Lets a blogger edit one guest book message. Page_Load first requires the module to exist and the
 * member's group to hold power 43. On the first request it also fills the title, body and private
 * box from the message named by the GuestBookID parameter. btSave_Click reads that parameter
 * again, checks that the message belongs to the current blog, and saves state, title and body. It
 * then shows a success page with three links. Both handlers reject a message whose ModuleID
 * differs from the current blog ID.
 */
using System;
using Caltenix;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.Controls;

namespace Braletro.WebSite.Blogger.Admin.GuestBook
{
    /// <summary>
    /// GuestBookEdit 留言修改
    /// </summary>
    public class GuestBookEdit : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        /// <summary>
        /// 留言模块实体
        /// </summary>
        protected ModuleType MyModuleType;
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.TextBox tbTitle;
        protected System.Web.UI.WebControls.CheckBox cbxPrivate;
        protected System.Web.UI.WebControls.TextBox tbBody;
        protected System.Web.UI.WebControls.Button btSave;
        /// <summary>
        /// 初始化 Page_Load 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The module is looked up before anything else; when it is missing, the page reports
            // an error and returns.
            this.MyModuleType = ModuleType.Get("Braletro.Blog");
            if (this.MyModuleType == null)
            {
                Handler.Error("系统错误"
                    , this.CurrentUrl
                    , this.RedirectUrl
                    , new Braletro.Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }
            this.MyTitle = "编辑留言";
            Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
            int Gid = this.Member.MemberGroupID;
            // Only power ID 43 is requested, so the result is read at index 0.
            bool[] PowerCheck = brMemberGroup.PowerCheck(Gid, new int[] { 43 });
            if (!PowerCheck[0])
            {
                Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(43));
                return;
            }

            // The form is filled only on the first request, so text posted back by the user is not
            // overwritten before btSave_Click reads it.
            if (!IsPostBack)
            {
                int GuestBookID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GuestBookID", string.Empty), 1, int.MaxValue, 0);
                // A result of 0 is treated as an invalid ID, and the error's return link is the
                // referrer when one exists.
                if (GuestBookID == 0)
                {
                    Handler.Error("编辑留言", this.CurrentUrl, this.Request.UrlReferrer != null ? this.Request.UrlReferrer.ToString() : this.RedirectUrl, new Exception("编辑的留言ID有误"));
                    return;
                }

                Braletro.Public.BusinessRules.GuestBook brGuestBook = new Braletro.Public.BusinessRules.GuestBook();
                pbGuestBook gbGuestBook = brGuestBook.LoadData(GuestBookID);
                // Loading alone is not enough: the message must also belong to this blog,
                // otherwise a message of another blog could be opened by changing the ID.
                if (gbGuestBook == null || gbGuestBook.ModuleID != this.MyBlogData.ID)
                {
                    Handler.Error("编辑文章", this.CurrentUrl, this.Request.UrlReferrer != null ? this.Request.UrlReferrer.ToString() : this.RedirectUrl, new Exception("编辑的留言数据不存在"));
                    return;
                }
                this.tbTitle.Text = gbGuestBook.Title;
                this.tbBody.Text = gbGuestBook.Body;
                // State 2 is shown as private, matching the save handler, which writes 2 when the
                // box is checked and 1 otherwise.
                if (gbGuestBook.State == 2)
                {
                    this.cbxPrivate.Checked = true;
                }
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The ID is read from the request again rather than kept in page state, so
                // GuestBookID must still be present when the form posts back.
                int EID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GuestBookID", string.Empty), 1, int.MaxValue, 0);
                short State = 1;
                if (cbxPrivate.Checked)
                {
                    State = 2;
                }
                Braletro.Public.BusinessRules.GuestBook brGuestBook = new Braletro.Public.BusinessRules.GuestBook();
                pbGuestBook gbGuestBook = brGuestBook.LoadData(EID);
                // Ownership is checked again because the ID comes from the request on this second
                // call too.
                if (gbGuestBook == null || gbGuestBook.ModuleID != this.MyBlogData.ID)
                    throw new Exception("编辑的留言数据不存在");
                brGuestBook.Update(EID, State, this.tbTitle.Text, this.tbBody.Text);
                // NameList and UrlList are parallel arrays, so entry i of one pairs with entry i
                // of the other on the success page.
                string[] NameList = new string[3];
                string[] UrlList = new string[3];
                NameList[0] = "返回留言管理";
                UrlList[0] = this.MyBloggerUrl + "/Admin/GuestBook/GuestBookManage" + this.ExtensionName;
                NameList[1] = "返回控制面板";
                UrlList[1] = this.MyBloggerUrl + "/Admin/Default" + this.ExtensionName;
                NameList[2] = "返回博客首页";
                UrlList[2] = this.MyBloggerUrl + "/Default" + this.ExtensionName;
                Braletro.Common.Web.Handler.Succeed(MyTitle + "成功！", NameList, UrlList);
            }
            catch (System.Exception exc)
            {
                // Every failure lands here, including the ownership exception thrown above, and
                // the current URL is given as the return target.
                Handler.Error(this.MyTitle, this.CurrentUrl, this.CurrentUrl, exc);
            }
        }
    }
}
