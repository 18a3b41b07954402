/*
 * An admin page for editing the RegWord configuration value. Page_Load requires permission 61 for
 * the admin's member group and, on the first request, puts the stored value into the text box.
 * btSave_Click writes the box's text back through Config.Update, then shows a success page with
 * links to this page and to the admin home; any exception goes to the error handler instead.
 */
using System;
using System.Web.UI.WebControls;
using Caltenix.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Web.PageBase;
using Braletro.Common.Web;
using Braletro.Common.Exception;

namespace Braletro.WebSite.Public.Admin
{
    public class RegWordEdit : PublicAdmin
    {
        protected TextBox MyHtmlEditor;
        protected Button btSave;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "注册过滤字符设置";

            bool[] PowerList;

            MemberGroup bMemberGroup = new MemberGroup();
            // Only one id is passed, so the code reads index 0 of the result as the answer for
            // permission 61.
            PowerList = bMemberGroup.PowerCheck(this.AdminMember.MemberGroupID, new int[] { 61 });

            if (!PowerList[0])
            {
                //无权限
                Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new PowerCheck(61));

                return;
            }

            if (!IsPostBack)
            {
                // The box is filled only on the first request, so a save postback submits the
                // admin's edited text rather than the stored value.
                this.MyHtmlEditor.Text = this.Config["RegWord"];
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
              Braletro.Common.Config.Update("RegWord", MyHtmlEditor.Text);

              //输出
              string[] Link1 = { "返回注册过滤字符设置", "返回公共框架管理首页" };
              // Link2 pairs with Link1 by position: the first text goes with this edit page, the
              // second with the admin default page.
              string[] Link2 = { this.AppUrl + "/Admin/RegWordEdit" + ExtensionName, this.AppUrl + "/Admin/Default" + ExtensionName };

              Handler.Succeed(this.MyTitle + "成功！", Link1, Link2);
            }
            catch (Exception ex)
            {
              //错误日志
              Handler.Error(this.MyTitle, this.CurrentUrl, this.CurrentUrl, ex);
            }
        }
    }
}
