/*
 * Lists the current blog's guestbook entries in a pager, filtered by state and author name, and
 * lets the blogger select entries for deletion. Page_Load resolves the module type on every
 * request, since MyDataBind needs it on postbacks too, and on first load presets the state filter
 * from the query string. MyDataBind reloads the total count only when a new filter is applied, and
 * fetches one page by offset. Operation gathers the checked IDs and hands them to a separate
 * operation page by redirect.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Braletro.Blog.Web.PageBase;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;

using Caltenix.Web;
using Caltenix.DataType;
using Wuqi.Webdiyer;


namespace Braletro.WebSite.Blog.Blogger.Admin.GuestBook
{
    public class GuestBookManage : BloggerAdmin
    {
        //使用的模块类型
        protected Braletro.Common.ModuleType MyModuleType;
        protected System.Web.UI.WebControls.DropDownList ddlState;
        protected System.Web.UI.WebControls.TextBox tbAuthorName;
        protected System.Web.UI.WebControls.Button btSelectData;
        protected System.Web.UI.WebControls.Repeater rpGuestBook;
        protected AspNetPager Pager;
        protected System.Web.UI.WebControls.Button btDelete;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyModuleType = Braletro.Common.ModuleType.Get("Braletro.Blog");
            if (MyModuleType == null)
            {
                Handler.Error("系统错误",
                    Request.RawUrl,
                    RedirectUrl,
                    new Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }
            this.MyTitle = "留言管理";

            if (!IsPostBack)
            {
                // A State query parameter preselects the filter only when it matches an existing
                // option; the selected item is cleared first so the list keeps a single selection.
                string State = Caltenix.Web.Request.ReadParamsString("State", string.Empty);
                if (ddlState.Items.FindByValue(State) != null)
                {
                    ddlState.SelectedItem.Selected = false;
                    ddlState.Items.FindByValue(State).Selected = true;
                }

                MyDataBind(true);
            }
        }

        /// <summary>
        /// Passing false skips the count query and reuses the pager's existing RecordCount, which
        /// is enough when only the page changes and the filter stays the same.
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Public.BusinessRules.GuestBook MyGuestBook = new Braletro.Public.BusinessRules.GuestBook();
            // The state filter falls back to -1 when the selected value cannot be used.
            short State = Caltenix.DataType.Convert.ToInt16(ddlState.SelectedValue, (short)-1, short.MaxValue, (short)-1);
            //分页器设置
            if (ReloadRecordCount)
            {
                this.Pager.RecordCount = MyGuestBook.RecordCount(
                    MyModuleType.TypeName,
                    MyBlogData.ID,
                    -1,
                    State,
                    tbAuthorName.Text);
            }

            // The offset is derived from the one-based page index: page 3 with PageSize 20 starts
            // at (3 − 1) × 20 = 40.
            this.rpGuestBook.DataSource = MyGuestBook.LoadDataSet(
                MyModuleType.TypeName,
               MyBlogData.ID,
                -1,
                State,
                tbAuthorName.Text,
                (Pager.CurrentPageIndex - 1) * Pager.PageSize,
                Pager.PageSize);
            this.rpGuestBook.DataBind();
        }

        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // A new filter can shrink the result, so paging restarts at page 1 and the count is
            // reloaded.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        protected void Pager_PageChanged(object src, PageChangedEventArgs e)
        {
            // Rebinding happens only when the requested page differs from the current one,
            // avoiding a redundant query.
            if (this.Pager.CurrentPageIndex != e.NewPageIndex)
            {
                this.Pager.CurrentPageIndex = e.NewPageIndex;
                MyDataBind(false);
            }
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            Operation("delete");
        }
        /// <summary>
        /// 留言操作
        /// </summary>
        /// <param name="Action"></param>
        protected void Operation(string Action)
        {
            string GuestBookID = string.Empty;
            // Rows without the checkbox or ID label are skipped; with rows 5 and 9 checked the
            // string becomes "5,9," and the trim leaves "5,9".
            foreach (RepeaterItem Item in rpGuestBook.Items)
            {
                if (Item.FindControl("cbxSelect") != null
                    && ((CheckBox)Item.FindControl("cbxSelect")).Checked
                    && Item.FindControl("lbID") != null)
                {
                    GuestBookID += ((Label)Item.FindControl("lbID")).Text + ",";
                }
            }
            GuestBookID = GuestBookID.TrimEnd(',');

            // Redirects even when nothing is checked, in which case GuestBookID is passed empty.
            Response.Redirect(
                MyBloggerUrl
                + "/Admin/GuestBook/GuestBookOperation" + ExtensionName
                + "?Action=" + Action
                + "&GuestBookID=" + GuestBookID);
        }
    }
}
