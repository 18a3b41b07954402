/*
 * Admin page for editing the IPBlock configuration text. After permission 61 is confirmed, the
 * first request loads the stored value into a text box. The save button writes the box's text back
 * through Config.Update and shows a success page with links back to this page and to the admin
 * home page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.DataType;
using Braletro.Public;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Common;
using Braletro.Public.Web.PageBase;
using Braletro.Common.Web;
using Caltenix.Web;
using Braletro.Common.Exception;

namespace Braletro.WebSite.Public.Admin
{
    public class IPBlock : Braletro.Public.Web.PageBase.PublicAdmin
    {
        protected System.Web.UI.WebControls.TextBox MyHtmlEditor;
        protected System.Web.UI.WebControls.Button btSave;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "IP访问限制管理";

            //创建MemberGroup类并赋值
            MemberGroup mg = new MemberGroup();

            //设置权限检查
            bool[] power = mg.PowerCheck(AdminMember.MemberGroupID, 61);

            //如果没有权限则显示错误信息
            if (power[0] == false)
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(61));
                return;
            }

            // Loaded only on the first request, so a postback keeps the admin's edited text
            // instead of replacing it with the stored value.
            if (!this.IsPostBack)
            {
                MyHtmlEditor.Text = Config["IPBlock"];
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The text is stored exactly as typed; if the update throws, the catch below sends
                // the error to the handler with the current page as the way back.
                Braletro.Common.Config.Update("IPBlock", MyHtmlEditor.Text);

                string[] ReturnText = new string[] {"返回IP访问限制管理", "返回公共框架管理首页"};
                string[] ReturnUrl = new string[] {AppUrl + "/Admin/IPBlock" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName};

                Handler.Succeed(MyTitle + "成功！", ReturnText, ReturnUrl);
            }
            catch (Exception Exp)
            {
                Handler.Error(MyTitle, CurrentUrl, CurrentUrl, Exp);
            }
        }
    }
}
