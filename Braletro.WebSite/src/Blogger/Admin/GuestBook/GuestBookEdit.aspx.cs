/*
 * Lets a blog owner edit a guestbook entry. On every request Page_Load first requires the
 * "Braletro.Blog" module and permission 43 for the member's group. On the first load it also fills
 * the title, body and private checkbox from the stored entry. ASP.NET runs Page_Load before
 * btSave_Click, so a save request has passed those checks by the time btSave_Click runs.
 * btSave_Click loads the entry again, checks again that it belongs to this blog, and writes the
 * state, title and body.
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

namespace Braletro.WebSite.Blogger.Admin.GuestBook
{
    public partial class GuestBookEdit : BloggerAdmin
    {
        protected ModuleType MyModuleType;
        protected void Page_Load(object sender, EventArgs e)
        {
            MyModuleType = ModuleType.Get("Braletro.Blog");
            if (MyModuleType == null)
            {
                Handler.Error("系统错误", CurrentUrl, RedirectUrl, new Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }

            MyTitle = "编辑留言";

            //-----------------------权限检测-----------------------
            MemberGroup BaMemberGroup = new MemberGroup();
            // Only the first element of the returned array decides access here.
            bool[] PowerCheckResult = BaMemberGroup.PowerCheck(Member.MemberGroupID, 43);
            if (!PowerCheckResult[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(43));
                return;
            }
            //----------------------------------------------------------

            if (!IsPostBack)
            {
                int GuestBookID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GuestBookID", string.Empty), 1, int.MaxValue, 0);
                // An ID of 0 is treated as an invalid or missing entry ID.
                if (GuestBookID == 0)
                {
                    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Exception("编辑的留言ID有误"));
                    return;
                }

                //-------------载入留言内容----------------
                Braletro.Public.BusinessRules.GuestBook brGuestBook = new Braletro.Public.BusinessRules.GuestBook();
                pbGuestBook GuestBookData = brGuestBook.LoadData(GuestBookID);

                // Entries of another blog are reported as not existing rather than shown.
                if (GuestBookData == null || GuestBookData.ModuleID != MyBlogData.ID)
                {
                    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Exception("编辑的留言数据，不存在"));
                    return;
                }

                tbTitle.Text = GuestBookData.Title;
                tbBody.Text = GuestBookData.Body;
                // Only state 2 checks the box. Because saving writes 2 when checked and 1
                // otherwise, an entry with any other state loads unchecked and is saved as 1.
                if (GuestBookData.State == 2)
                {
                    cbxPrivate.Checked = true;
                }
                //--------------------------------------------
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                //------------读取页面值------------
                int GuestBookID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GuestBookID", string.Empty), 1, int.MaxValue, 0);

                short State = 1;
                if (cbxPrivate.Checked) { State = 2; }

                Braletro.Public.BusinessRules.GuestBook brGuestBook = new Braletro.Public.BusinessRules.GuestBook();
                // The ownership check is repeated on save because the ID is read from the request
                // again.
                pbGuestBook GuestBookData = brGuestBook.LoadData(GuestBookID);
                if (GuestBookData == null || GuestBookData.ModuleID != MyBlogData.ID)
                    throw new Exception("编辑的留言数据，不存在");
                brGuestBook.Update(GuestBookID, State, tbTitle.Text, tbBody.Text);

                string[] GuideText = new string[3];
                string[] GuideUrl = new string[3];
                GuideText[0] = "返回留言管理";
                GuideUrl[0] = MyBloggerUrl + "/Admin/GuestBook/GuestBookManage" + ExtensionName;
                GuideText[1] = "返回控制面板";
                GuideUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                GuideText[2] = "返回博客首页";
                GuideUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;

                Handler.Succeed(MyTitle + "成功！", GuideText, GuideUrl);

            }
            catch (Exception ex)
            {
                // Errors are reported with the current page as the return link, so the user can
                // retry the edit.
                Handler.Error(MyTitle, CurrentUrl, CurrentUrl, ex);
            }
        }
    }
}
