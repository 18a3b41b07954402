/*
 * Base for user controls hosted on Blogger pages: at init it stores the hosting page, typed, in
 * MyPage so that derived controls can read from it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Braletro.Public.Web.ControlBase;

namespace Braletro.Blog.Web.ControlBase
{
    public class BloggerControl : RootControl
    {
        protected Braletro.Blog.Web.PageBase.Blogger MyPage;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (this.Page is Braletro.Blog.Web.PageBase.Blogger)
            {
                MyPage = (Braletro.Blog.Web.PageBase.Blogger)this.Page;
            }
            else
            {
                // MyPage stays null and processing goes on; only a message is written to the
                // response.
                this.Response.Write("模块载入失败，该模块只允许Blogger页面使用！");
            }
        }
    }
}
