/*
 * Upload user control that, on load, keeps a typed reference to its host page in MyPage.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Common.Helper;


namespace Braletro.WebSite.Blog.Blogger.Admin.UserControl
{
    public class Upload : System.Web.UI.UserControl
    {
        /// <summary>
        /// 页面基类
        /// </summary>
        protected Braletro.Blog.Web.PageBase.Blogger MyPage;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The cast runs only when the host derives from the Blogger base page; on any other
            // page MyPage stays null.
            if (Page is Braletro.Blog.Web.PageBase.Blogger)
            {
                MyPage = (Braletro.Blog.Web.PageBase.Blogger)Page;
            }
        }
    }
}
