/*
 * This admin page lets a blog owner manage page layout once the member's group is confirmed to
 * hold blog power 9. On first load it fills a grid with layout rows for the blogger default page
 * and two drop-down lists with modules and places. Layout rows are looked up for the current blog
 * and fall back to those stored under ID 0 when the blog has none. Binding happens only outside
 * postbacks, so on postbacks the controls keep the values restored from view state.
 */
using System;
using System.Web.UI.WebControls;

using Braletro.Public.BusinessRules;
using Braletro.Public.BusinessRules.WebPart;

using Braletro.Blog.Web.PageBase;

using Caltenix.Web;
using System.Data;

namespace Braletro.WebSite.Blog.Blogger.Admin
{
    public partial class wp_Default : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        #region 事件

        protected void Page_Load(object sender, EventArgs e)
        {
            //检查用户权限
            MemberGroup brMemberGroup = new MemberGroup();
            bool[] PowerValue = brMemberGroup.PowerCheck("Blog", this.Member.MemberGroupID, new int[] { 9 });//模板管理
            if (PowerValue[0] == false)
            {
                Braletro.Common.Web.Handler.Error(MyTitle, Request.RawUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck("Blog", 9));
                // Returning here skips all binding below.
                return;
            }

            if (this.IsPostBack == false)
            {
                #region Layout
                Layout Layout = new Layout();

                DataSet LayoutDataSet = Layout.LoadDataSet(MyBlogData.ID, "Braletro.WebSite.Blog.Blogger.Default");
                // Tables[0] is read unchecked, so LoadDataSet must return at least one table.
                if (LayoutDataSet.Tables[0].Rows.Count < 1)
                {
                    // For example, a blog whose ID has no rows gets the rows stored under 0. If
                    // those are empty as well, the grid is bound with no rows.
                    LayoutDataSet = Layout.LoadDataSet(0, "Braletro.WebSite.Blog.Blogger.Default");
                }
                GridView1.DataSource = LayoutDataSet;
                GridView1.DataBind();
                #endregion

                #region 模块载入
                Braletro.Public.BusinessRules.WebPart.Module Module = new Braletro.Public.BusinessRules.WebPart.Module();
                ddlModule.DataSource = Module.LoadDataSet();
                // The list shows DisplayName and posts back ID, so the loaded data must contain
                // both columns or DataBind throws.
                ddlModule.DataTextField = "DisplayName";
                ddlModule.DataValueField = "ID";
                ddlModule.DataBind();
                #endregion

                #region 布局类型载入
                Place Place = new Place();
                // Uses the same page key as the layout lookup, so the places offered match the
                // page whose layout the grid shows.
                ddlLayout.DataSource = Place.LoadDataSet("Braletro.WebSite.Blog.Blogger.Default");
                ddlLayout.DataTextField = "DisplayName";
                ddlLayout.DataValueField = "ID";
                ddlLayout.DataBind();
                #endregion
            }
        }

        #endregion
    }
}
