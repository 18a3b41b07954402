/*
 * Lets an administrator edit the content-filter word list stored under the BadWord config key.
 * Page_Load checks permission 61 for the admin's member group and fills the editor from config on
 * first load. btSave_Click writes the editor text back, then shows a success page with two return
 * links, or an error page if anything in it throws.
 */
using System;

using Braletro.Public.Web.PageBase;
using Braletro.Common;

namespace Braletro.WebSite.Public.Admin
{
    public partial class BadWordEdit : PublicAdmin
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "内容过滤字符设置";

            // 权限验证

            Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
            bool[] powerArray = brMemberGroup.PowerCheck(this.AdminMember.MemberGroupID, new int[] { 61 });

            if (!powerArray[0])
                Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(61));
            else
            {
                // Filling only when not a postback keeps the text the user typed from being
                // overwritten before btSave_Click reads it.
                if (!IsPostBack)
                {
                    this.MyHtmlEditor.Text = this.Config["BadWord"];
                }
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Common.Config.Update("BadWord", this.MyHtmlEditor.Text);

                string[] linkNames = new string[2];
                string[] linkCommands = new string[2];

                linkNames[0] = "返回过滤字符设置";
                linkCommands[0] = this.AppUrl + "/Admin/BadWordEdit" + this.ExtensionName;

                linkNames[1] = "返回公共框架管理首页";
                linkCommands[1] = this.AppUrl + "/Admin/Default" + this.ExtensionName;

                Braletro.Common.Web.Handler.Succeed(this.MyTitle + "成功!", linkNames, linkCommands);
            }
            catch(Exception ex)
            {
                Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, ex);
            }
        }
    }
}
