/*
 * Edits the stored "BloggerNotify" configuration value. Page_Load checks the first result of
 * MemberGroup.PowerCheck for the admin's group with argument 61, then on the first request fills
 * the HTML editor from Config. btSave_Click writes the editor text back through Config.Update. It
 * then reports success with two return links, or passes any exception to Handler.Error.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.WebSite.UserControl;

namespace Braletro.WebSite.Blog.Admin
{
    public class BloggerNotifyEdit : Braletro.Blog.Web.PageBase.BlogAdmin
    {
        protected HtmlEditor MyHtmlEditor;
        protected Button btSave;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "修改后台通知";

            MemberGroup memgrpBr = new MemberGroup();
            bool[] PowerChecks = memgrpBr.PowerCheck(AdminMember.MemberGroupID, 61);
            // Only the first element of the returned array decides access, and the return keeps
            // the editor from being filled when it fails.
            if (!PowerChecks[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(61));
                return;
            }

            // The editor is filled only on the first request, so a postback keeps the text the
            // user typed instead of reloading the stored value.
            if (!IsPostBack)
            {
                MyHtmlEditor.Text = Config["BloggerNotify"];
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Common.Config.Update("BloggerNotify", MyHtmlEditor.Text);

                // These are parallel arrays: LinkTitle[i] labels LinkUrl[i].
                string[] LinkTitle = new string[2];
                string[] LinkUrl = new string[2];

                LinkTitle[0] = "返回后台通知修改";
                LinkUrl[0] = AppUrl + "/Admin/Blogger/BloggerNotifyEdit" + ExtensionName;
                LinkTitle[1] = "返回博客管理首页";
                LinkUrl[1] = AppUrl + "/Admin/Default" + ExtensionName;

                Handler.Succeed("修改后台通知成功！", LinkTitle, LinkUrl);
            }
            catch (Exception ex)
            {
                Handler.Error("修改后台通知", CurrentUrl, RedirectUrl, ex);
            }
        }
    }
}
