/*
 * Lets an administrator who holds permission 69 create a channel from its name, display name,
 * description and two flags. On success a result page links back to channel management and the
 * admin home page. On failure the error handler gets the exception.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;

using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Public.Admin
{
    public partial class ChannelAdd : PublicAdmin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "添加频道";

            //检测管理权限
            MemberGroup brGroup = new MemberGroup();
            // Only the first entry of the returned array decides access.
            bool[] HasPower = brGroup.PowerCheck(AdminMember.MemberGroupID, 69);
            if (!HasPower[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(69));
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Channel Rules = new Channel();

                // Takes the text boxes and checkboxes as they are submitted; any exception thrown
                // here or later goes to the catch below.
                Rules.Add(tbName.Text, tbDisplayName.Text, tbDescription.Text, cbxVisible.Checked, cbxIsAggregated.Checked);

                String[] ToPagesName = new String[2];
                String[] ToPagesUrl = new String[2];
                ToPagesName[0] = "返回博客频道管理";
                ToPagesUrl[0] = AppUrl + "/Admin/Channel/ChannelManage" + ExtensionName;
                ToPagesName[1] = "返回博客管理首页";
                ToPagesUrl[1] = AppUrl + "/Admin/Default" + ExtensionName;
                Handler.Succeed("添加博客频道成功！", ToPagesName, ToPagesUrl);
            }
            catch (Exception MyException)
            {
                Handler.Error("添加博客频道", CurrentUrl, RedirectUrl, MyException);
            }
        }
    }
}
