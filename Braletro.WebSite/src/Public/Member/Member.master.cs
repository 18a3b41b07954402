/*
 * Master page for member pages. It requires its content page to derive from the Public page base
 * and reads login state and configuration through it. Depending on login state it hides either the
 * guest panel or the member panel. It binds the site navigation from the link category named by
 * the MenuLinkID setting, and it reports the elapsed request time when a StartTimer item exists.
 * rpSiteNav_ItemCreated rewrites each link's Url as items are created.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Helper;
using Braletro.Common.Web;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Public.Member
{
    public class MemberMaster : System.Web.UI.MasterPage
    {
        protected ContentPlaceHolder cphHead;
        protected Repeater rpSiteNav;
        protected Panel plGuest;
        protected Panel plMember;
        protected ContentPlaceHolder cphMain;
        protected Braletro.Public.Web.PageBase.Public MyPage;
        protected string UseTime = "";

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // MyPage is needed for IsLogin and Config below, so any other page type stops here
            // with an error.
            if (Page is Braletro.Public.Web.PageBase.Public)
            {
                MyPage = (Braletro.Public.Web.PageBase.Public)Page;
            }
            else
            {
                Handler.Error("页面访问", Request.Url.ToString(), string.Empty,
                    new Braletro.Common.Exception.Other("页面必须继承至Ruiao.Public.Web.PageBase.Public才允许使用该母版页!"));
                return;
            }
            // Exactly one of the two panels is hidden, according to IsLogin.
            if (MyPage.IsLogin)
            {
                plGuest.Visible = false;
            }
            else
            {
                plMember.Visible = false;   
            }

            // 加载相关链接
            int LinkCategoryID = Caltenix.DataType.Convert.ToInt32(MyPage.Config["MenuLinkID"], 1, int.MaxValue, 0);
            // LinkCategoryID comes from the MenuLinkID setting on the line above. When no category
            // loads, the navigation repeater is left unbound.
            Braletro.Public.BusinessRules.LinkCategory lc = new Braletro.Public.BusinessRules.LinkCategory();
            Braletro.Public.Entity.pbLinkCategory lc_Data = lc.LoadData(LinkCategoryID);
            if (lc_Data != null)
            {
                Braletro.Public.BusinessRules.Link lk = new Braletro.Public.BusinessRules.Link();
                // The category's ListLimit caps how many links are requested.
                rpSiteNav.DataSource = lk.LoadDataSet(LinkCategoryID, 0, (int)lc_Data.ListLimit);
                rpSiteNav.DataBind();
            }

            if (HttpContext.Current.Items["StartTimer"] != null)
            {
                // Milliseconds since StartTimer are formatted with grouping and three decimals, so
                // 1234.5678 shows as "1,234.568".
                UseTime = (DateTime.Now - (DateTime)HttpContext.Current.Items["StartTimer"]).TotalMilliseconds.ToString("###,##0.000");
            }
        }


        /// <summary>
        /// Shared across calls and overwritten for each created item. It holds only the row
        /// currently being processed.
        /// </summary>
        private DataRow drMenuLink;
        protected void rpSiteNav_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items have no DataItem and are skipped.
            if (e.Item.DataItem != null)
            {
                drMenuLink = ((DataRowView)e.Item.DataItem).Row;
                // The Url is rewritten in the underlying DataRow during ItemCreated, before the
                // item binds, so the template reads the replaced value.
                drMenuLink["Url"] = Braletro.Common.Helper.Text.VariableReplace(drMenuLink["Url"].ToString());
            }
        }
    }
}
