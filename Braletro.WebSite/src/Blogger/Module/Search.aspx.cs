/*
 * Sidebar search module whose code-behind only supplies a default title.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.DataType;
using Braletro.Blog.Common;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.ControlBase;
using Braletro.Common;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Blogger.Module
{
    public class Search : Braletro.Blog.Web.ControlBase.BloggerModule
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            // A title set before Page_Load, for example in the module's configuration or markup,
            // is kept. Only a null or empty Title gets the default.
            if (string.IsNullOrEmpty(Title))
            {
                Title = "搜索";
            }
        }
    }
}
