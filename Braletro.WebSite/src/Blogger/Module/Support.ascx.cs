/*
 * Blogger page module whose only logic gives it a default title.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Web.ControlBase;
using Braletro.Blog.Web.Skin;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Article.BusinessRules;
using Braletro.Article.Entity;

namespace Braletro.WebSite.Blogger.Module
{
    public class Support : BloggerModule
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Falls back to "Support" only when the title is null or empty, so a title set before
            // Page_Load is kept.
            if (string.IsNullOrEmpty(Title))
            {
                Title = "Support";
            }
        }
    }
}
