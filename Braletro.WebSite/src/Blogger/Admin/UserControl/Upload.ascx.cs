/*
 * Keeps a typed reference to the hosting page in MyPage when that page derives from the Blogger
 * page base; otherwise MyPage stays null.
 */
using System;
using System.Web.UI;

namespace Braletro.WebSite.Blogger.Admin.UserControl
{
    public class Upload : System.Web.UI.UserControl
    {
        #region 控件属性

        protected Braletro.Blog.Web.PageBase.Blogger MyPage;

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page is Braletro.Blog.Web.PageBase.Blogger)
            {
                MyPage = (Braletro.Blog.Web.PageBase.Blogger)Page;
            }
        }
    }
}
