/*
 * Master page for blog pages: on load it requires the content page to derive from the blog page
 * base class, then builds the window title from that page's blog data, binds the plugin repeater
 * on the first request and reports how long the request has taken. PageTitle and UseTime start as
 * empty strings and are filled only by Page_Load, so the markup sees empty values if the page-type
 * check stops loading early.
 */
namespace Braletro.WebSite.Blogger
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Braletro.Public.BusinessRules;
	using Braletro.Blog.Web.PageBase;
	using Braletro.Common.Web;

	/// <summary>
	/// Blogger 的摘要说明
	/// </summary>
	public class Blogger : MasterPage
	{
		#region 控件
		protected ContentPlaceHolder phHead;
		protected Repeater rpPlugins;
		protected ContentPlaceHolder cphMain;
		#endregion

		#region 属性
		/// <summary>
		/// 用时统计
		/// </summary>
		protected  string UseTime="";
		/// <summary>
		/// 页面标题
		/// </summary>
		protected string PageTitle="";
		/// <summary>
		///当前页面对象
		/// </summary>
		protected Braletro.Blog.Web.PageBase.Blogger MyPage;
		#endregion

		#region 加载

		protected void Page_Load(object sender, System.EventArgs e)
        {
            #region 获取当前页面对象

            if (this.Page is Braletro.Blog.Web.PageBase.Blogger)
            {
                this.MyPage = (Braletro.Blog.Web.PageBase.Blogger)this.Page;
            }
            else
            {
                // Any other page type is reported through Handler.Error and loading stops here,
                // because every later step reads MyPage.
                Handler.Error("页面访问", this.Request.RawUrl, string.Empty, new Braletro.Common.Exception.Other("页面必须继承至Ruiao.Blog.Web.PageBase.Blogger才允许使用该母版页!"));

                return;
            }
            #endregion

            #region 获取页面标题
            this.PageTitle = this.MyPage.MyBlogData.Title + " - [" + (string)this.MyPage.Config["SystemName"]  + "]";

            if (!string.IsNullOrEmpty(this.MyPage.MyTitle))
            {
                // A page's own title goes in front of the blog title; for example, MyTitle "Post",
                // blog title "Home" and SystemName "Site" give "Post - Home - [Site]".
                this.PageTitle = this.MyPage.MyTitle + " - " + this.PageTitle;
            }
            #endregion

            #region 首页读取数据

            // The plugin list is loaded and bound only on the first request and is not rebound on
            // postbacks.
            if (!this.IsPostBack)
            {
                #region 读取模块内容
                Braletro.Public.BusinessRules.Plugins br1 = new Braletro.Public.BusinessRules.Plugins();
                this.rpPlugins.DataSource = br1.LoadDataSet((short)Braletro.Public.BusinessRules.Plugins.EnumPluginsStatus.启用其前台模块,
                                                                (short)1, (short)-1, -1, -1);
                this.rpPlugins.DataBind();
                #endregion
            }
            #endregion

            //是否启用了计时,如启用读取并显示
            if (System.Web.HttpContext.Current.Items["StartTimer"] != null)
            {
                // Runs only when an earlier step stored a DateTime under StartTimer; the elapsed
                // milliseconds get digit grouping and three decimals, so 1234.5678 becomes
                // "1,234.568".
                this.UseTime = (DateTime.Now - (DateTime)System.Web.HttpContext.Current.Items["StartTimer"]).TotalMilliseconds.ToString("###,##0.000");
            }
        }
        #endregion
	}
}
