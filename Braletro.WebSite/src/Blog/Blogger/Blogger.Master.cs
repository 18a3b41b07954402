/*
 * Serves as the master page for blogger pages: it refuses any content page not derived from the
 * Blogger page base, binds the visible post-type plugins on first load, and formats the request's
 * elapsed time from a StartTimer value placed in HttpContext.Items.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Braletro.Blog.BusinessRules;

using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Web.ControlBase;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;

using Caltenix.DataType;

using Braletro.Public.Common;
using Braletro.Blog.Common;
using Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blog.Blogger
{
    public class BloggerMaster : System.Web.UI.MasterPage
    {
        /// <summary>
        /// Holds the content page cast to the Blogger base type, available to the master's markup
        /// after Page_Load.
        /// </summary>
        protected Braletro.Blog.Web.PageBase.Blogger MyPage;
        protected System.Web.UI.WebControls.ContentPlaceHolder phHead;
        protected System.Web.UI.WebControls.Repeater rpPlugins;
        protected System.Web.UI.WebControls.ContentPlaceHolder cphMain;
        protected string UseTime = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Page is Braletro.Blog.Web.PageBase.Blogger)
            {
                this.MyPage = (Braletro.Blog.Web.PageBase.Blogger)this.Page;
            }
            else
            {
                Handler.Error(
                    "页面访问",
                    Request.RawUrl,
                    string.Empty,
                    new Other("页面必须继承至Ruiao.Blog.Web.PageBase.Blogger才允许使用该母版页!"));
                return;
            }

            if (!IsPostBack)
            {
                Braletro.Public.BusinessRules.Plugins MyPlugins = new Braletro.Public.BusinessRules.Plugins();
                // Lists only Blog plugins in the Show state and of the Post type.
                rpPlugins.DataSource = MyPlugins.LoadDataSet("Blog", (short)Braletro.Blog.Common.Dictionary.Plugins.State.Show, (short)Braletro.Blog.Common.Dictionary.Plugins.Type.Post, (short)-1, -1, -1);
                rpPlugins.DataBind();
            }

            // UseTime stays empty when no StartTimer item was stored for this request.
            if (HttpContext.Current.Items["StartTimer"] != null)
            {
                // Elapsed milliseconds are formatted with group separators and three decimals:
                // 1234.5 becomes "1,234.500", and 0.25 becomes "0.250".
                UseTime = (DateTime.Now - (DateTime)HttpContext.Current.Items["StartTimer"]).TotalMilliseconds.ToString("###,##0.000");
            }
        }
    }
}
