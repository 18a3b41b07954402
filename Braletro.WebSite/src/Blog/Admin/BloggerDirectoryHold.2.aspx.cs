/*
 * Lets an administrator view and change the "HoldDirectory" site setting through one text box.
 * Page_Load checks the member's group against permission 61 and, on the first request only, fills
 * the box from the page's Config; btSave_Click writes the box's text back with
 * Common.Config.Update and shows a success page with two return links.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Common.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Helper;
using Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blog.Admin
{
    public partial class BloggerDirectoryHold : BlogAdmin
    {
        #region 页面加载事件过程
        /// <summary>
        /// 功能：页面加载事件过程，在这里可以全局处理一些事务
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "博客保留目录设置";
            MemberGroup bllMemberGroup = new MemberGroup();
            int iGroupID = base.Member.MemberGroupID;
            // Only the first element of the returned array decides access.
            bool[] bFlag = bllMemberGroup.PowerCheck(iGroupID, 61);
            if (!bFlag[0])
            {
                //没有访问权限
                Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, new PowerCheck(61));
                // Stops loading, so the setting is never read into the box for a member without
                // the permission.
                return;
            }
            // Page_Load runs before the button's click handler, so refilling the box on a postback
            // would replace the edited text before btSave_Click saves it.
            if (!IsPostBack)
            {
                MyHtmlEditor.Text = Config["HoldDirectory"];
            }
        }
        #endregion

        #region 保存事件
        /// <summary>
        /// 功能：保存
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Common.Config.Update("HoldDirectory", MyHtmlEditor.Text);
                // sTitle[i] and sUrl[i] together form one link, so both arrays must keep the same
                // length and order.
                string[] sTitle = new string[2];
                string[] sUrl = new string[2];
                sTitle[0] = "返回博客目录保留设置";
                sUrl[0] = base.AppUrl + "/Admin/Blogger/BloggerDirectoryHold" + base.ExtensionName;
                sTitle[1] = "返回后台管理首页";
                sUrl[1] = base.AppUrl + "/Admin/Default" + base.ExtensionName;
                Handler.Succeed(base.MyTitle + "成功！", sTitle, sUrl);
            }
            catch (Exception ex)
            {
                Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, ex);
            }
        }
        #endregion
    }
}
