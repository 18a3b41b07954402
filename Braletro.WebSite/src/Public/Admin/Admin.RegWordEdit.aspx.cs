/*
 * Admin page for the registration filter-word setting. It checks right 61, loads the current
 * RegWord config value into a text box on the first request, and writes the box back to the config
 * on save. Each outcome is reported through Handler with return links.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Public.Web.PageBase;//公共页面基类
using Braletro.Common.Web;
using Braletro.Public.Entity;
using Braletro.Common.Helper;

using Caltenix.DataType;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;

using Caltenix.Web;
using Caltenix.Url;
using Braletro.Common.Helper;

namespace Braletro.WebSite.Public.Admin
{
    public partial class RegWordEdit : Braletro.Public.Web.PageBase.PublicAdmin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "注册过滤字符设置";

            #region 管理权限验证

            MemberGroup bMemberGroup = new MemberGroup();
            // One flag comes back per requested right, so index 0 is right 61; without that right
            // the page reports and stops.
            bool[] bRight = bMemberGroup.PowerCheck(AdminMember.MemberGroupID, new int[] { 61 });
            if (!bRight[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(61));
                return;
            }

            #endregion

            if (!IsPostBack)
            {
                // The text is loaded only on the first request, so a postback keeps what the admin
                // typed.
                MyHtmlEditor.Text = Config["RegWord"];
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The whole text is saved as entered. Anything Config.Update throws is caught
                // below and shown on the error page with a link back to this page.
                Braletro.Common.Config.Update("RegWord", MyHtmlEditor.Text);

                Handler.Succeed(MyTitle + "成功！", new string[] { "返回注册过滤字符设置", "返回公共框架管理首页" }, new string[] { AppUrl + "/Admin/RegWordEdit" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName });
                
            }
            catch (Exception ex)
            {
                Handler.Error(MyTitle, CurrentUrl, CurrentUrl, ex);
            }
        }
    }
}
