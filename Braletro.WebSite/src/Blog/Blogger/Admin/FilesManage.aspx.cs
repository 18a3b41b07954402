/*
 * Code-behind for the blog admin file-management page; its empty Page_Load adds nothing beyond
 * BloggerAdmin.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Common;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blog.Blogger.Admin
{
    public class FilesManage : BloggerAdmin
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
