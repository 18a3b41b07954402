/*
 * Edits one guest book entry belonging to the current blog. Page_Load checks that the
 * Braletro.Blog module exists and that the member holds Blog power 5. On the first request it
 * loads the entry named by GuestBookID, rejects it when it is missing or its ModuleID is not this
 * blog's ID, and fills the form. btSave_Click reads the ID from the request again and repeats the
 * ownership check. It then stores the title, body and a state of 1 or 2 from the private checkbox.
 * Success shows three return links, and any exception goes to Handler.Error.
 */
using System;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Blog.Blogger.Admin.GuestBook {
    public partial class GuestBookEdit : Braletro.Blog.Web.PageBase.BloggerAdmin {
        protected Braletro.Common.ModuleType MyModuleType;

        protected void Page_Load(object sender, EventArgs e) {
            MyModuleType = Braletro.Common.ModuleType.Get("Braletro.Blog");
            if (MyModuleType == null) {
                Handler.Error("系统错误", Request.RawUrl, RedirectUrl, new Braletro.Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }
            MyTitle = "编辑留言";

            //安全检测
            bool[] powers = new MemberGroup().PowerCheck("Blog", Member.MemberGroupID, new int[] { 5 });
            if (!powers[0]) {
                Handler.Error(MyTitle, Request.RawUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck("Blog", 5));
                return;
            }

            if (!IsPostBack) {
                //载入编辑的内容
                int guestBookID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GuestBookID", string.Empty), 1, int.MaxValue, 0);
                if (guestBookID == 0) {
                    Handler.Error("编辑留言", Request.RawUrl, Request.UrlReferrer == null ? RedirectUrl : Request.UrlReferrer.ToString(), new Exception("编辑的留言ID有误"));
                    return;
                }

                Braletro.Public.BusinessRules.GuestBook gbGuestBook = new Braletro.Public.BusinessRules.GuestBook();
                pbGuestBook GuestBookData = gbGuestBook.LoadData(guestBookID);
                // Matching ModuleID against the blog's ID limits editing to entries of this blog.
                if (GuestBookData == null || GuestBookData.ModuleID != MyBlogData.ID) {
                    //留言数据不存在
                    Handler.Error("编辑文章", Request.RawUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("编辑的留言数据不存在"));
                    return;
                }

                //填充得到的数据
                this.tbTitle.Text = GuestBookData.Title;
                this.tbBody.Text = GuestBookData.Body;
                // Only state 2 checks the box, so any other state shows as public.
                if (GuestBookData.State == 2) { this.cbxPrivate.Checked = true; }
            }
        }

        protected void btSave_Click(object sender, EventArgs e) {
            try {
                // The ID is taken from the request again on postback, because the loaded entry is
                // not kept between requests.
                int guestBookID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GuestBookID", string.Empty), 1, int.MaxValue, 0);

                //状态值
                short stateValue = 1;
                // Saving always writes state 1 or 2, replacing whatever state the entry had.
                if (this.cbxPrivate.Checked) { stateValue = 2; }

                //进行更新
                Braletro.Public.BusinessRules.GuestBook brGuestBook = new Braletro.Public.BusinessRules.GuestBook();
                pbGuestBook GuestBookData = brGuestBook.LoadData(guestBookID);
                // The throw below lands in the catch, so a foreign or missing entry is never
                // updated.
                if (GuestBookData == null || GuestBookData.ModuleID != MyBlogData.ID)
                    throw new Exception("编辑的留言数据不存在");
                brGuestBook.Update(guestBookID, stateValue, tbTitle.Text, tbBody.Text);

                // linkTitle and linkUrl are matched by index.
                string[] linkTitle = { "返回留言管理", "返回控制面板", "返回博客首页" };
                string[] linkUrl = { MyBloggerUrl + "/Admin/GuestBook/GuestBookManage" + ExtensionName, MyBloggerUrl + "/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName };
                Handler.Succeed(MyTitle + "成功！", linkTitle, linkUrl);
            } catch (Exception err) {
                Handler.Error(MyTitle, Request.RawUrl, Request.RawUrl, err);
            }
        }
    }
}
