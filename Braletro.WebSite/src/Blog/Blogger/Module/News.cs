/*
 * Sidebar module for the site notice that uses a default heading when no Title has been set.
 */
namespace Braletro.WebSite.Blog.Blogger.Module
{
    #region using namespaces

    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    #endregion

    /// <summary>
    /// 公告
    /// </summary>
    public class News : Braletro.Blog.Web.ControlBase.BloggerModule
    {
        #region 事件处理

        protected void Page_Load(object sender, EventArgs e)
        {
            // A null Title and an empty Title both get the default heading.
            if (string.IsNullOrEmpty(Title))
            {
                Title = "站内公告";
            }
        }
        #endregion
    }
}
