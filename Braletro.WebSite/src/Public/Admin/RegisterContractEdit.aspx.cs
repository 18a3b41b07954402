/*
 * Lets an administrator with the OtherManageSetting power edit the member registration terms in an
 * HTML editor. The first request loads the RegisterContract setting into the editor, and Save
 * writes the editor's text back through Braletro.Common.Config.Update, with the outcome reported
 * through Handler.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;

using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.WebSite.UserControl;

namespace Braletro.WebSite.Public.Admin
{
    public partial class RegisterContractEdit :PublicAdmin
    {
        #region HTML服务器标记
        protected HtmlEditor MyHtmlEditor;
        protected Button btSave;
        #endregion

        #region 页面事件处理
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "修改注册条款";
            if(!new MemberGroup().PowerCheck(AdminMember.MemberGroupID,new int[] {61})[0])
            {
                Handler.Error(MyTitle,CurrentUrl,RedirectUrl,new PowerCheck(61));
            }	
            // Loading only on the first request keeps the edited text in the editor until
            // btSave_Click reads it, since Page_Load runs first on the postback.
            if(!IsPostBack)
            {
                MyHtmlEditor.Text = Config["RegisterContract"];
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The editor's HTML is stored unchanged under the RegisterContract key; any
                // failure of the update lands in the catch below.
                Braletro.Common.Config.Update("RegisterContract",MyHtmlEditor.Text);
                string[] txt = new string[2];
                string[] link = new string[2];
                txt[0] = "返回注册条款修改";    link[0] = AppUrl + "/Admin/Member/RegisterContractEdit" + ExtensionName;
                txt[1] = "返回公共框架管理首页";    link[1] = AppUrl + "/Admin/Default" + ExtensionName;
                Handler.Succeed(MyTitle + "成功！",txt,link);
            }
            catch(System.Exception theException)
            {
                Handler.Error(MyTitle,CurrentUrl,CurrentUrl,theException);
            }
        }
        #endregion
    }
}
