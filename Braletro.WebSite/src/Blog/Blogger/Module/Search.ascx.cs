/*
 * Search module that gives itself a default title when it loads.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Braletro.Blog.Web.ControlBase;

namespace Braletro.WebSite.Blog.Blogger.Module
{
    /// <summary>
    /// 搜索
    /// </summary>
    public class Search : BloggerModule
    {
        /// <summary>
        /// 加载时执行
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A null or empty Title is replaced with the default, and any title already set is
            // kept.
            if (string.IsNullOrEmpty(Title))
            {
                Title = "搜索";
            }
        }
    }
}
