/*
 * Edits the registration terms, which are stored under the "RegisterContract" configuration key,
 * through an HTML editor after checking the admin's group against power code 61. The editor is
 * filled from configuration on the first load only, so on a postback it keeps what the admin
 * typed. The save handler writes that text back with Config.Update and shows links back to this
 * page and to the admin home.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Public.Web.PageBase;
using Caltenix.Web;

using Braletro.Common;
using Braletro.Public.BusinessRules;

using Braletro.WebSite.UserControl;

using Exception = System.Exception;

namespace Braletro.WebSite.Public.Admin
{
    public class RegisterContractEdit : PublicAdmin
    {
        protected HtmlEditor MyHtmlEditor;
        protected Button btSave;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "修改注册条款";

            bool[] check = new MemberGroup().PowerCheck(AdminMember.MemberGroupID, 61);
            if (!check[0])
            {
                Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(61));
                return;
            }

            if (!IsPostBack)
            {
                MyHtmlEditor.Text = Config["RegisterContract"];
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from the update is caught below and reported with CurrentUrl as
                // both target links.
                Config.Update("RegisterContract", MyHtmlEditor.Text);
                
                Web.Handler.Succeed(MyTitle + "成功！", new string[] { "返回注册条款修改", "返回公共框架管理首页" }, new string[] { AppUrl + "/Admin/Member/RegisterContractEdit" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName });
            }
            catch (Exception er) { Web.Handler.Error(MyTitle, CurrentUrl, CurrentUrl, er); }
        }
    }
}
