/*
 * Master page for blogger pages that only proceeds when the content page derives from the blogger
 * page base, whose blog data, config and title it reads. It builds the browser title, binds the
 * plugin repeater on the first request and reports how long the request has taken so far from a
 * start time stored in HttpContext.Items.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Braletro.Common;
using Braletro.Common.Web;
using BusinessRules = Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blogger
{
	public class BloggerMaster : System.Web.UI.MasterPage
	{
		protected System.Web.UI.WebControls.ContentPlaceHolder phHead;
		protected System.Web.UI.WebControls.Repeater rpPlugins;
		protected System.Web.UI.WebControls.ContentPlaceHolder cphMain;
		protected Braletro.Blog.Web.PageBase.Blogger MyPage;
		protected string UseTime = "";
		protected string PageTitle = "";

        public BloggerMaster()  {}

		protected void Page_Load(object sender, EventArgs e)
		{
			if (this.Page is Braletro.Blog.Web.PageBase.Blogger)
			{
				MyPage = (Braletro.Blog.Web.PageBase.Blogger)this.Page;
			}
			else
			{
				Handler.Error("页面访问", Request.RawUrl, string.Empty, new Braletro.Common.Exception.Other("页面必须继承至Ruiao.Blog.Web.PageBase.Blogger才允许使用该母版页!"));
				// Returning here leaves MyPage null and PageTitle and UseTime as empty strings.
				return;
			}

			// For blog title "My Blog" and SystemName "X" this gives "My Blog - [X]"; a page title
			// "Post" then makes "Post - My Blog - [X]".
			PageTitle = MyPage.MyBlogData.Title + " - [" + MyPage.Config["SystemName"] + "]";
			if (!string.IsNullOrEmpty(MyPage.MyTitle))
			{
				PageTitle = MyPage.MyTitle + " - " + PageTitle;
			}

			// Plugins are loaded and bound only on non-postback requests.
			if (!IsPostBack)
			{
				BusinessRules.Plugins plBr = new BusinessRules.Plugins();
				rpPlugins.DataSource = plBr.LoadDataSet((short)1, (short)1, (short)-1, -1, -1);
				rpPlugins.DataBind();
			}

			if (HttpContext.Current.Items["StartTimer"] != null)
			{
				// The format groups thousands and keeps three decimals, so 1234.5678 ms becomes
				// "1,234.568"; without a StartTimer item UseTime stays empty.
				UseTime = (DateTime.Now - (DateTime)HttpContext.Current.Items["StartTimer"]).TotalMilliseconds.ToString("###,##0.000");
			}
		}
	}
}
