/*
 * Serves as the master page for blog pages and depends on the hosting page being a
 * Braletro.Blog.Web.PageBase.Blog. If the page is not one, it reports an error and skips all other
 * setup. It then shows the member or guest panel, loads the logged-in member's blog, chooses the
 * search target page, and binds the site navigation links and the channel list. Each navigation
 * row's Url is rewritten as its repeater item is created. It also measures the elapsed request
 * time from a start value placed in HttpContext items.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Helper;

using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;

namespace Braletro.WebSite.Blog
{
	public class BlogMaster : System.Web.UI.MasterPage
	{
		protected Braletro.Blog.Web.PageBase.Blog MyPage;
        /// <summary>
        /// Stays null for guests, because it is only loaded when the visitor is logged in.
        /// </summary>
        protected Braletro.Blog.Entity.bgBlog MyBlogData;
        protected string SearchTarget;

        private DataRow drMenuLink;

        protected System.Web.UI.WebControls.ContentPlaceHolder cphHead;
        protected System.Web.UI.WebControls.Repeater rpSiteNav;
        protected System.Web.UI.WebControls.Panel plGuest;
        protected System.Web.UI.WebControls.Panel plMember;
        protected System.Web.UI.WebControls.Repeater rpChannel;
        protected Braletro.WebSite.Blog.UserControl.SideBar SideBar1;
        protected System.Web.UI.WebControls.ContentPlaceHolder cphMain;
  
		protected void Page_Load(object sender, EventArgs e)
		{
			
			// The cast is needed because later steps use IsLogin, Member, Config and CurrentUrl
			// from the blog page base.
			if (this.Page is Braletro.Blog.Web.PageBase.Blog)
			{
				MyPage = (Braletro.Blog.Web.PageBase.Blog)this.Page;
			}
			else
			{
				Braletro.Common.Web.Handler.Error("页面访问", this.Request.Url.ToString(), string.Empty, new Braletro.Common.Exception.Other("页面必须继承至Ruiao.Blog.Web.PageBase.Blog才允许使用该母版页!"));
				return ;
			}

			if (MyPage.IsLogin)
			{
				this.plGuest.Visible = false;
				MyBlogData = new Braletro.Blog.BusinessRules.Blog().LoadDataByMemberID(MyPage.Member.ID);
			}
			else
			{
				this.plMember.Visible = false;
			}

			// The search form targets ArticleList by default and switches to BlogList only when
			// the current URL already contains the BlogList page name.
			this.SearchTarget = "ArticleList"+MyPage.ExtensionName;
			if (MyPage.CurrentUrl.IndexOf("BlogList" + MyPage.ExtensionName) > -1)
			{
				this.SearchTarget = "BlogList" + MyPage.ExtensionName;
			}


			int LinkCategoryID = Caltenix.DataType.Convert.ToInt32(MyPage.Config["MenuLinkID"], 1, int.MaxValue, 0);//链接分类ID

			Braletro.Public.BusinessRules.LinkCategory linkcategory = new Braletro.Public.BusinessRules.LinkCategory();
			pbLinkCategory linkcategorydata = linkcategory.LoadData(LinkCategoryID);
			// If no link category is found for the configured ID, rpSiteNav is never bound and the
			// navigation stays empty.
			if(linkcategorydata!=null)
			{
				Braletro.Public.BusinessRules.Link mylink=new Braletro.Public.BusinessRules.Link();
				this.rpSiteNav.DataSource = mylink.LoadDataSet(LinkCategoryID, 0, linkcategorydata.ListLimit);
				this.rpSiteNav.DataBind();

			}

			Braletro.Public.BusinessRules.Channel MyChannel=new Braletro.Public.BusinessRules.Channel();
                        rpChannel.DataSource = MyChannel.LoadDataSet((short)1, (short)(-1), -1, -1);
                        rpChannel.DataBind();

			if (System.Web.HttpContext.Current.Items["StartTimer"] != null)
			{
				// Elapsed milliseconds are formatted with grouping and three decimals; for
				// example, 1234.5678 becomes "1,234.568" under a culture that uses commas.
				UseTime = (DateTime.Now - (DateTime)System.Web.HttpContext.Current.Items["StartTimer"]).TotalMilliseconds.ToString("###,##0.000");
			}
		}
		
		/// <summary>
		/// Stays empty when no "StartTimer" item was set for the request.
		/// </summary>
		protected string UseTime = "";
		
        protected void rpSiteNav_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null for items rebuilt from view state on postback and for template
            // items without data, so only data-bound rows are rewritten.
            if (e.Item.DataItem != null)
            {
                this.drMenuLink = ((DataRowView)e.Item.DataItem).Row;
                // ItemCreated runs before the item's own data binding, so binding expressions in
                // the item template see the replaced Url value.
                this.drMenuLink["Url"] = Text.VariableReplace(drMenuLink["Url"].ToString());
            }
        }

    }
}
