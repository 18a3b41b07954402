/*
 * Master page for the blogger admin area. It requires the hosting page to be a Blogger page and
 * checks that the member's group holds the Validate power. It then binds the enabled plugins for
 * the Blogger location and the article type list to two repeaters. Finally it measures the
 * request's elapsed time for display.
 */
using System;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Common;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Blogger.Admin
{
    public class BloggerAdmin : System.Web.UI.MasterPage
    {
        protected System.Web.UI.WebControls.ContentPlaceHolder phHead;
        protected System.Web.UI.WebControls.Repeater rpPostType;
        protected System.Web.UI.WebControls.Repeater rpPlugins;
        protected System.Web.UI.WebControls.ContentPlaceHolder cphMainAdmin;
        protected string UseTime = "";
        protected Braletro.Blog.Web.PageBase.Blogger MyPage;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if a content page using this master does not
            // derive from Blogger.
            MyPage = (Braletro.Blog.Web.PageBase.Blogger)this.Page;
            Braletro.Public.Web.PageBase.RootPage _MyPage = MyPage;

            if (!(new MemberGroup()).PowerCheck(MyPage.Member.MemberGroupID, (int)PublicEnums.Power.Validate)[0])
            {
                Common.Web.Handler.Error(_MyPage.MyTitle, _MyPage.CurrentUrl, _MyPage.RedirectUrl, new Braletro.Common.Exception.PowerCheck((int)PublicEnums.Power.Validate));
                return;
            }

            Braletro.Public.BusinessRules.Plugins plugins = new Braletro.Public.BusinessRules.Plugins();
            rpPlugins.DataSource = plugins.LoadDataSet((short)PublicEnums.PluginLocation.Blogger, (short)-1, (short)PublicEnums.PluginState.启用, -1, -1);
            rpPlugins.DataBind();

            rpPostType.DataSource = Braletro.Article.Common.ArticleType.LoadDataSet();
            rpPostType.DataBind();
            // StartTimer must be stored as a DateTime earlier in the same request; without it
            // UseTime stays empty. For example, an elapsed time of 1234.5678 ms is formatted as
            // "1,234.568".
            if (System.Web.HttpContext.Current.Items["StartTimer"] != null)
            {
                UseTime = (DateTime.Now - (DateTime)System.Web.HttpContext.Current.Items["StartTimer"]).TotalMilliseconds.ToString("###,##0.000");
            }
        }
    }
}
