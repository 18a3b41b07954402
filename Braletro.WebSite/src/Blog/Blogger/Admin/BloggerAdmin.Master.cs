/*
 * On every load, this master page treats its content page as a Blogger page and checks that the
 * member's group holds blog power 2. If the check fails, it hands the request to the shared error
 * handler and stops. Otherwise it binds the plugin and post-type repeaters, and it puts the
 * elapsed request time into UseTime for the markup.
 */
using System;
using System.Web;
using Braletro.Common;
using Braletro.Blog.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Blog.Article.Common;

namespace Braletro.WebSite.Blog.Blogger.Admin
{
    public partial class BloggerAdminMaster : System.Web.UI.MasterPage
    {
        #region 变量
        /// <summary>
        /// Stays empty when no StartTimer item was stored for the request.
        /// </summary>
        protected string UseTime = "";

        /// <summary>
        /// Assigned by casting this.Page, so every content page using this master must derive from
        /// Blogger or the cast throws InvalidCastException.
        /// </summary>
        protected Braletro.Blog.Web.PageBase.Blogger MyPage;
        #endregion

        #region 事件
        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            //初始化参数
            MyPage = (Braletro.Blog.Web.PageBase.Blogger)this.Page;


            //检查用户权限
            MemberGroup brMemberGroup = new MemberGroup();
            // Only one power number is requested, and index 0 is read as its result.
            bool[] PowerValue = brMemberGroup.PowerCheck("Blog", MyPage.Member.MemberGroupID, new int[] { 2 });
            if (PowerValue[0] == false)
            {
                Braletro.Common.Web.Handler.Error(MyPage.MyTitle, Request.RawUrl, MyPage.RedirectUrl, new Braletro.Common.Exception.PowerCheck("Blog", 2));
                // Returning here leaves both repeaters unbound.
                return;
            }

            Braletro.Public.BusinessRules.Plugins brPlugins = new Braletro.Public.BusinessRules.Plugins();
            rpPlugins.DataSource = brPlugins.LoadDataSet("Blog", 1, -1, 1, -1, -1);
            rpPlugins.DataBind();


            //绑定日志类型
            rpPostType.DataSource = PostType.LoadDataSet();
            rpPostType.DataBind();


            //显示页面读取用时
            if (HttpContext.Current.Items["StartTimer"] != null)
            {
                // Prints exactly three decimals with at least one integer digit, so a start 1234.5
                // ms ago gives "1,234.500" and 0.25 ms gives "0.250".
                UseTime = (DateTime.Now - (DateTime)HttpContext.Current.Items["StartTimer"]).TotalMilliseconds.ToString("###,##0.000");
            }
        }
        #endregion
        #endregion
    }
}
