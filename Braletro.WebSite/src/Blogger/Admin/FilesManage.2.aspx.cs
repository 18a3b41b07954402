/*
 * Declares a blogger admin page whose load handler is empty, so this code-behind adds nothing
 * beyond what the BloggerAdmin base class provides.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Caltenix.DataType;
using Caltenix.DataFormat;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;

using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;


using Braletro.Article.BusinessRules;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blogger.Admin
{
    public class FilesManage : BloggerAdmin
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
