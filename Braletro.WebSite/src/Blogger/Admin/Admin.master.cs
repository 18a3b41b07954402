/*
 * Master page for the blogger back office. On each load it requires the member's group to hold the
 * admin-entry power, then binds the plugin menu and the article type list. It also reports how
 * long the request has taken so far. It casts the content page to the blogger page base and reads
 * its Member, MyTitle and URLs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Braletro;
using Braletro.Common;
using Braletro.Public.BusinessRules;
using Braletro.Public.Web.PageBase;
using Braletro.Blog;
using Braletro.Blog.Web.PageBase;
using Braletro.Article.Common;
using Caltenix.Web;
using Braletro.Common.Exception;
using BusinessRules = Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blogger.Admin
{
    public class BloggerAdminMaster : System.Web.UI.MasterPage
    {
        protected ContentPlaceHolder phHead;
        protected Repeater rpPostType;
        protected Repeater rpPlugins;
        protected ContentPlaceHolder cphMainAdmin;

        protected string UseTime = "";

        protected Braletro.Blog.Web.PageBase.Blogger MyPage;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The cast throws if a content page using this master does not derive from the blogger
            // page base.
            MyPage = (Braletro.Blog.Web.PageBase.Blogger)this.Page;

            //权限检查开始
            bool[] PowerCheckReturn = new MemberGroup().PowerCheck(MyPage.Member.MemberGroupID, new int[1] { PowerList.AllowEnterAdminManage });
            if (!PowerCheckReturn[0])
            {
                Common.Web.Handler.Error(MyPage.MyTitle, MyPage.CurrentUrl, MyPage.RedirectUrl,
                    new Common.Exception.PowerCheck(PowerList.AllowEnterAdminManage));
                return;
            }
            //权限检查结束

            BusinessRules.Plugins bol = new BusinessRules.Plugins();
            rpPlugins.DataSource = bol.LoadDataSet((short)1, (short)-1, (short)1, -1, -1);
            rpPlugins.DataBind();

            //文章类别
            rpPostType.DataSource = Braletro.Article.Common.ArticleType.LoadDataSet();
            rpPostType.DataBind();

            //显示加载时间
            if (HttpContext.Current.Items["StartTimer"] != null)
            {
                // UseTime stays empty unless something earlier in the request stored StartTimer.
                // The format puts thousands separators and three decimals, e.g. 1234.5 ms shows as
                // 1,234.500.
                UseTime = (DateTime.Now - (DateTime)HttpContext.Current.Items["StartTimer"]).TotalMilliseconds.ToString("###,##0.000");
            }
        }
    }
}
