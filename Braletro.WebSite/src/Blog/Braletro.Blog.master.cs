/*
 * Master page shared by blog pages. It requires the content page to derive from
 * Braletro.Blog.Web.PageBase.Blog and keeps it in MyPage, which every later step reads for login
 * state, the member, URLs and Config. It shows either the guest or the member panel and picks the
 * search target page. It binds the site navigation repeater from a configured link category and
 * the channel repeater, then measures how long the request has taken. rpSiteNav_ItemCreated
 * rewrites each navigation row's Url as the repeater builds it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Braletro.Blog.Web.PageBase;
using Caltenix.DataType;
using Braletro.Common.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Common.Layout;
using Braletro.Common.Exception;
using Braletro.Common.Web;

namespace Braletro.WebSite.Blog
{
    public partial class Blog : System.Web.UI.MasterPage
    {
        /// <summary>
        /// 页面对象
        /// </summary>
        protected Braletro.Blog.Web.PageBase.Blog MyPage;
        /// <summary>
        /// 所在的博客信息
        /// </summary>
        protected bgBlog MyBlogData;
        /// <summary>
        /// 菜单链接实体
        /// </summary>
        DataRow drMenuLink;
        /// <summary>
        /// 搜索目标页面
        /// </summary>
        protected string SearchTarget;
        /// <summary>
        /// 页面所用时间
        /// </summary>
        protected string UseTime = "";
        #region 页面加载事件过程
        /// <summary>
        /// 页面加载事件过程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Page is Braletro.Blog.Web.PageBase.Blog)
            {
                //必须继承至基类BasePage
                MyPage = (Braletro.Blog.Web.PageBase.Blog)this.Page;
            }
            else
            {
                Handler.Error("页面访问", Request.Url.ToString(), string.Empty, new Other("页面必须继承至Ruiao.Blog.Web.PageBase.Blog才允许使用该母版页!"));
                // Every later statement reads MyPage, so a page of another type has to stop here
                // once the error is reported.
                return;
            }
            
            if (MyPage.IsLogin)
            {
                this.plGuest.Visible = false;
                // MyBlogData is filled only for a logged-in member; for guests it stays null.
                MyBlogData = new Braletro.Blog.BusinessRules.Blog().LoadDataByMemberID(MyPage.Member.ID);
            }
            else
            {
                this.plMember.Visible = false;
            }
            // Example: with ExtensionName ".aspx" the target is "ArticleList.aspx", and it
            // switches to "BlogList.aspx" when the current URL contains that name.
            SearchTarget = "ArticleList" + MyPage.ExtensionName;
            if (MyPage.CurrentUrl.IndexOf("BlogList" + MyPage.ExtensionName) > -1)
            {
                SearchTarget = "BlogList" + MyPage.ExtensionName;
            }
            #region 站点地图链接
            int menulinkcategoryid = Caltenix.DataType.Convert.ToInt32(MyPage.Config["MenuLinkID"], 1, int.MaxValue, 0);
            Public.BusinessRules.LinkCategory bllLinkCatesgory = new Braletro.Public.BusinessRules.LinkCategory();
            Braletro.Public.Entity.pbLinkCategory lcmeunlink = bllLinkCatesgory.LoadData(menulinkcategoryid);
            // When no category is found for the configured ID, the site navigation repeater is
            // left unbound.
            if (lcmeunlink != null)
            {
                Public.BusinessRules.Link bllLink = new Braletro.Public.BusinessRules.Link();
                // The category's ListLimit is passed along with its ID after a cast to int.
                DataSet dsLink = bllLink.LoadDataSet(menulinkcategoryid, 0, (int)lcmeunlink.ListLimit);
                this.rpSiteNav.DataSource = dsLink;
                this.rpSiteNav.DataBind();
            }
            #endregion
            #region 栏目菜单
            Public.BusinessRules.Channel bllchannel = new Public.BusinessRules.Channel();
            this.rpChannel.DataSource = bllchannel.LoadDataSet((short)1, (short)(-1), -1, -1);
            this.rpChannel.DataBind();
            #endregion

            // StartTimer must have been stored as a DateTime earlier in the request; when it is
            // absent, UseTime stays empty. Example: 1234.5 elapsed milliseconds format as
            // "1,234.500".
            if (HttpContext.Current.Items["StartTimer"] != null)
            {
                UseTime = (System.DateTime.Now - (DateTime)HttpContext.Current.Items["StartTimer"]).TotalMilliseconds.ToString("###,##0.000");
            }
        }
        #endregion

        #region 菜单链接绑定至窗口
        /// <summary>
        /// 菜单链接绑定至窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void rpSiteNav_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // ItemCreated also fires when items are rebuilt from view state on a postback, and
            // DataItem is then null, so there is no row to rewrite.
            if (e.Item.DataItem != null)
            {
                // The change is made to the row inside the bound DataSet. Because ItemCreated runs
                // before the item's data-binding expressions, the template sees the replaced Url.
                // drMenuLink only ever holds the latest row.
                drMenuLink = ((DataRowView)e.Item.DataItem).Row;
                drMenuLink["Url"] = Braletro.Common.Helper.Text.VariableReplace(drMenuLink["Url"].ToString());
            }
        }
        #endregion
    }
}
