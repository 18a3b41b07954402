/*
 * Lets an administrator view and save the content-filter word list kept under the "BadWord" config
 * key. Page_Load checks permission 61 and, on the first request only, fills the text box from
 * Config; btSave_Click writes the box back and shows success links.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Common;

namespace Braletro.WebSite.Public.Admin
{
    /// <summary>
    /// BadWordEdit 的摘要说明。
    /// </summary>
    public class BadWordEdit : Braletro.Public.Web.PageBase.PublicAdmin
    {
        protected System.Web.UI.WebControls.TextBox MyHtmlEditor;
        protected System.Web.UI.WebControls.Button btSave;
   
        protected void Page_Load(object sender, System.EventArgs e)
        {
            //初始化基本设置
            MyTitle = "内容过滤字符设置";

            //权限检查
            Braletro.Public.BusinessRules.MemberGroup brgroup = new Braletro.Public.BusinessRules.MemberGroup();
            bool[] PowerResult = brgroup.PowerCheck(AdminMember.MemberGroupID, 61);
            // Only the first element of the returned array is checked; when it is false, the error
            // is reported and the return skips loading the text.
            if (!PowerResult[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(61));
                return;
            }

            //绑定数据
            if (!IsPostBack)
            {
                // Filled only on the first request, so a posted edit is not overwritten before
                // btSave_Click reads it.
                MyHtmlEditor.Text = Config["BadWord"];
            }
        }

        protected void btSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                Braletro.Common.Config.Update("BadWord",MyHtmlEditor.Text);
                string[] TempUrlText = new string[] { "返回过滤字符设置", "返回公共框架管理首页"};
                // Targets line up by index with the captions above.
                string[] TempSelfUrl = new string[] { AppUrl + "/Admin/BadWordEdit" + ExtensionName, AppUrl+"/Admin/Default" + ExtensionName };
                Handler.Succeed(MyTitle + "成功!", TempUrlText, TempSelfUrl);
            }
            catch (Exception ex)
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, ex);
            }
        }
    }
}
