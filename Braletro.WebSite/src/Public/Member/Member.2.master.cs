/*
 * Master page for member pages: on load it takes the content page as the shared page base, shows
 * either the guest or the member panel by login state, binds the site navigation repeater to the
 * links of the category named in config, and records the elapsed request time. Each navigation row
 * then has its Url rewritten as its repeater item is created.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Common.Web;
using Braletro.Public.Web.PageBase;//公共页面基类

using Braletro.Public.BusinessRules;
using Braletro.Common.Exception;
using Caltenix.DataType;

using Caltenix.Web;
using Caltenix.Url;
using Braletro.Common.Helper;

namespace Braletro.WebSite.Public.Member
{
    public partial class Member : System.Web.UI.MasterPage
    {
        protected Braletro.Public.Web.PageBase.Public MyPage;
        protected string UseTime = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Every later step reads login state and config through MyPage, so any other page type
            // is reported and the load stops here.
            if (Page is Braletro.Public.Web.PageBase.Public)
            {
                MyPage = (Braletro.Public.Web.PageBase.Public)Page;                
            }
            else
            {
                Braletro.Common.Web.Handler.Error("页面访问", Request.Url.ToString(), string.Empty, new Other("页面必须继承至Ruiao.Public.Web.PageBase.Public才允许使用该母版页!"));
                return;
            }

            // Exactly one of the two panels stays visible.
            if (MyPage.IsLogin)
            {
                plGuest.Visible = false;
            }
            else
            {
                plMember.Visible = false;
            }

            //导航
            int MenuLinkID = Caltenix.DataType.Convert.ToInt32(MyPage.Config["MenuLinkID"],1,int.MaxValue,0);

            LinkCategory LinkCategory = new LinkCategory();
            Braletro.Public.Entity.pbLinkCategory MenuData = LinkCategory.LoadData(MenuLinkID);
            // When no category is loaded, the navigation repeater stays unbound and renders no
            // rows.
            if (MenuData != null)
            {
                Link LinkList = new Link();
                DataSet dsNavSite = LinkList.LoadDataSet(MenuLinkID, 0, MenuData.ListLimit);
                rpSiteNav.DataSource = dsNavSite;
                rpSiteNav.DataBind();
            }

            if (System.Web.HttpContext.Current.Items["StartTimer"] != null)
            {
                // Milliseconds since the StartTimer item, e.g. 1234.5 renders as "1,234.500";
                // stays empty when no timer was set.
                UseTime = ((System.DateTime.Now - (DateTime)System.Web.HttpContext.Current.Items["StartTimer"]).TotalMilliseconds).ToString("###,##0.000");
            }
        }

        /// <summary>
        /// Holds only the row of the most recently created item.
        /// </summary>
        DataRow drMenuLink;
        protected void rpSiteNav_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items have no DataItem.
            if (e.Item.DataItem!=null)
            {
                // The Url is rewritten in the bound row during ItemCreated, which runs before the
                // item's data-binding expressions are evaluated.
                drMenuLink = ((DataRowView)e.Item.DataItem).Row;
                //处理Url变量替换
                drMenuLink["Url"] = Braletro.Common.Helper.Text.VariableReplace(drMenuLink["Url"].ToString());
            }
        }
    }
}
