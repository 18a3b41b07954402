/*
 * Admin page base: the constructor sets AdminPage before any page event runs.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
namespace Braletro.Blog.Web.PageBase
{
    public class BlogAdmin : Blog
    {
        public BlogAdmin()
        {
            this.AdminPage = true;
        }
    }
}
