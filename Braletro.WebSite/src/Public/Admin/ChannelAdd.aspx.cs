/*
 * Admin page for creating a channel. Page_Load checks the admin group's blog-channel-management
 * power, and the save button passes the form fields to the channel rules. On success the handler
 * shows a message with links back to channel management and to the admin home. Any exception from
 * adding is routed to the error handler along with the current and redirect URLs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;

namespace Braletro.WebSite.Public.Admin
{
    public class ChannelAdd : PublicAdmin
    {
        #region 临时变量

        protected TextBox tbName;
        protected TextBox tbDisplayName;
        protected TextBox tbDescription;
        protected CheckBox cbxVisible;
        protected CheckBox cbxIsAggregated;
        protected Button btSave;

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "添加频道";

            // Only the first element of the PowerCheck result decides access.
            if (!new MemberGroup().PowerCheck(AdminMember.MemberGroupID, (int)Braletro.Public.Entity.EnumMemberPowerList.博客频道管理)[0])//权限判断
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck((int)Braletro.Public.Entity.EnumMemberPowerList.博客频道管理));
            }
        }



        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Channel brChannel = new Channel();
                brChannel.Add(tbName.Text, tbDisplayName.Text, tbDescription.Text, cbxVisible.Checked, cbxIsAggregated.Checked);
                string[] strAdminText = { "返回博客频道管理", "返回博客管理首页" };
                // The two arrays are parallel, so each text labels the URL at the same index; both
                // URLs are built from AppUrl plus ExtensionName.
                string[] strAdminUrl = { AppUrl + "/Admin/Channel/ChannelManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName };
                Handler.Succeed("添加博客频道成功！", strAdminText, strAdminUrl);
            }
            catch (Exception exp)
            {
                Handler.Error("添加博客频道", CurrentUrl, RedirectUrl, exp);
            }
        }
    }
}
