/*
 * Lets a member with the blogger-edit power change the back-office notice stored in the
 * "BloggerNotify" configuration entry. Page_Load checks the power on every request but fills the
 * HTML editor only on first load. btSave_Click writes the text back and shows a success page
 * linking to this editor and the admin home.
 */
using System;
using System.Web.UI.WebControls;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Common;
using Braletro.Public.BusinessRules;
namespace Braletro.WebSite.Blog.Admin
{
    public class BloggerNotifyEdit : BlogAdmin
    {
        protected Braletro.WebSite.UserControl.HtmlEditor MyHtmlEditor;
        protected Button btSave;
        protected void Page_Load( object sender, EventArgs e )
        {
            MyTitle = "修改后台通知";
            if ( new Braletro.Public.BusinessRules.MemberGroup().PowerCheck( Member.MemberGroupID, Power.SystemBloggerEdit )[ 0 ] == false )
            {
                Handler.Error( MyTitle, CurrentUrl, RedirectUrl, new PowerCheck( Power.SystemBloggerEdit ) );
            }
            if ( !IsPostBack )
            {

                // This runs only on first load; otherwise the reload would overwrite the user's
                // edits before the click handler reads them.
                MyHtmlEditor.Text = this.Config[ "BloggerNotify" ];
            }

        }
        protected void btSave_Click( object sender, EventArgs e )
        {
            try
            {
                Braletro.Common.Config.Update( "BloggerNotify", MyHtmlEditor.Text );
                string[] strText = new string[] { "返回后台通知修改", "返回博客管理首页" };
                string[] strUrl = new string[] { AppUrl + "/Admin/Blogger/BloggerNotifyEdit" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName };
                Handler.Succeed( "修改后台通知成功！", strText, strUrl );
            }
            catch ( Exception ex )
            {
                // Any failure in the update or the success page is reported here.
                Handler.Error( "修改后台通知", CurrentUrl, RedirectUrl, ex );
            }
        }
    }
}
