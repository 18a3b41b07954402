/*
 * Lets an administrator view and replace the IP access block setting as one block of text.
 * Page_Load checks permission 61 for the admin's member group, and on first load copies
 * Config["IPBlock"] into the text box. btSave_Click writes the text box back through
 * Common.Config.Update and then shows the success page with two return links, or the error page on
 * an exception.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Braletro.Public.Web.PageBase;
using Braletro.Common.Web;
using Caltenix.Web;

namespace Braletro.WebSite.Public.Admin
{
	public class IPBlock : Braletro.Public.Web.PageBase.PublicAdmin
    {
        protected TextBox MyHtmlEditor;
        protected Button btSave;

        // IPBlock加载时触发事件
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "IP访问限制管理";

            //////////////////////////////////////////////////////////
            // 权限验证: 有权限继续,无权限提示出错
            if (!brMemberGroup.PowerCheck(AdminMember.MemberGroupID, 61)[0])
            {
                // Page_Load runs on postback as well and before click handlers, so this check is
                // also made for every save request.
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Common.Exception.PowerCheck(61));
                return;
            }

            //////////////////////////////////////////////////////////
            // 首次加载页面时执行: 读取IP访问限制设置,并且绑定到MyHtmlEditor
            if (!IsPostBack)
            {
                // 读取设置并绑定
                MyHtmlEditor.Text = Config["IPBlock"];
            }
        }

        // 保存 按钮 点击时触发事件
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // 更新系统属性
                Common.Config.Update("IPBlock", MyHtmlEditor.Text);

                // 前台提示操作已经成功
                string[] arText = { "返回IP访问限制管理", "返回公共框架管理首页" };
                // The arrays are paired by index, so each link text goes with the URL at the same
                // position.
                string[] arUrl = { AppUrl + "/Admin/IPBlock" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName };
                Handler.Succeed(MyTitle + "成功！", arText, arUrl);
            }
            catch (Exception exc)
            {
                Handler.Error(MyTitle, CurrentUrl, CurrentUrl, exc);
            }
        }
    }
}
