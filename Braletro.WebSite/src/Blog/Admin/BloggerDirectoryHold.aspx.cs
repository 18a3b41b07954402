/*
 * Lets an administrator view and edit the "HoldDirectory" configuration value as plain text.
 * Page_Load first requires the admin's member group to hold power 61; if it does not, it reports a
 * PowerCheck error and returns. The save handler writes the text box back to the config entry and
 * shows a success page with links, or passes any exception to Handler.Error.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Entity;
using Braletro.Common.Web;

using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Common.Exception;


namespace Braletro.WebSite.Blog.Admin
{
	public class BloggerDirectoryHold : Braletro.Blog.Web.PageBase.BlogAdmin
	{
        protected System.Web.UI.WebControls.TextBox MyHtmlEditor;
        protected System.Web.UI.WebControls.Button btSave;

        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "博客保留目录设置";

            Braletro.Public.BusinessRules.MemberGroup MyMemberGroup = new MemberGroup();

            int MemberGroupID = AdminMember.MemberGroupID;		//获取当前会员所属组

            // Only the first element of the returned flags decides access here.
            bool[] PowerCheck = MyMemberGroup.PowerCheck(MemberGroupID, 61);
            if (!PowerCheck[0])
            {
                Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(61));
                return;
            }

            // The text box is filled only on the first request, so on postback the admin's edits
            // survive for btSave_Click to read.
            if (!IsPostBack)
            {
                this.MyHtmlEditor.Text = this.Config["HoldDirectory"];
            }

        }
        #endregion Page_Load

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Common.Config.Update("HoldDirectory", this.MyHtmlEditor.Text);

                string[] Operatext = { "返回博客目录保留设置", "返回后台管理首页" };
                // Each link pairs by index with the label in Operatext: the first returns to this
                // page, the second to the admin home.
                string[] Operaling = { base.AppUrl + "/Admin/Blogger/BloggerDirectoryHold" + base.ExtensionName, base.AppUrl + "/Admin/Default" + base.ExtensionName };

                Handler.Succeed(this.MyTitle + "成功！", Operatext, Operaling);

            }
            catch (Exception ex)
            {
                Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, ex);
                return;
            }
        }

    }
}
