/*
 * Statistics module for blogger pages that only supplies a default title.
 */
#region 调用命名空间
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.IO;
using Wuqi.Webdiyer;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Public.Web.ControlBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Blog.Web.ControlBase;
using Braletro.Blog.Entity;
#endregion

namespace Braletro.WebSite.Blogger.Module
{
    public class Statistics : BloggerModule
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // A title already set on the module is kept; only a null or empty one gets the default
            // text.
            if (string.IsNullOrEmpty(Title))
            {
                Title = "站内统计";
            }
        }
    }
}
