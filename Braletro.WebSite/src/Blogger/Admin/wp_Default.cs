/*
 * Blogger admin page for the web-part layouts of the blog's default page. After a permission
 * check, it shows the blog's layout rows in a grid and fills two drop-downs: one with every module
 * and one with the places defined for that page. All three lists are bound only on the first
 * request, and postbacks do not rebind them.
 */
using System;
using System.Data;
using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules.WebPart;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Braletro.Public.Common;

namespace Braletro.WebSite.Blogger.Admin
{
    public class wp_Default : BloggerAdmin
    {
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.DropDownList ddlModule;
        protected System.Web.UI.WebControls.DropDownList ddlLayout;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.GridView GridView1;

        protected void Page_Load(object sender, EventArgs e)
        {
            MemberGroup mg = new MemberGroup();
            bool[] CheckResult = mg.PowerCheck(Member.MemberGroupID, 9);
            // When the first element of the check result is false, the error handler runs and the
            // return skips all binding.
            if (!CheckResult[0])
            {
                Handler.Error(MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(9));
                return;
            }

            if (!IsPostBack)
            {
                Layout brLayout = new Layout();
                DataSet ds = brLayout.LoadDataSet(MyBlogData.ID, "Braletro.WebSite.Blogger.Default");
                // A blog with no layout rows of its own falls back to the rows stored under ID 0.
                if (ds.Tables[0].Rows.Count < 1)
                {
                    ds = brLayout.LoadDataSet(0, "Braletro.WebSite.Blogger.Default");
                }
                GridView1.DataSource = ds;
                GridView1.DataBind();

                Braletro.Public.BusinessRules.WebPart.Module brModule = new Braletro.Public.BusinessRules.WebPart.Module();
                ddlModule.DataSource = brModule.LoadDataSet();
                // Each item shows the row's DisplayName column and carries the row's ID as its
                // value.
                ddlModule.DataTextField = "DisplayName";
                ddlModule.DataValueField = "ID";
                ddlModule.DataBind();

                Place brPlace = new Place();
                ddlLayout.DataSource = brPlace.LoadDataSet("Braletro.WebSite.Blogger.Default");
                ddlLayout.DataTextField = "DisplayName";
                ddlLayout.DataValueField = "ID";
                ddlLayout.DataBind();
            }
        }
    }
}
