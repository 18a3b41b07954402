/*
 * Shows the current blog's guestbook entries in a paged list, filtered by state and author name,
 * for members holding power 42. Page_Load first resolves the "Braletro.Blog" module and checks the
 * power, then binds on the first request. MyDataBind runs one count query only when the filter
 * changes, and a page query on every bind. Selected entries are collected into a comma-separated
 * id list and handed to the GuestBookOperation page, which carries out the action.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Public.BusinessRules;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Public.Web.PageBase;
using Wuqi.Webdiyer;
using Braletro.Common;

namespace Braletro.WebSite.Blogger.Admin.GuestBook
{
    public class GuestBookManage : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        /// <summary>
        /// Set in Page_Load. Its TypeName scopes every guestbook query, so MyDataBind must not run
        /// before it is resolved.
        /// </summary>
        protected ModuleType MyModuleType;

        protected HtmlForm MainForm;
        protected DropDownList ddlState;
        protected TextBox tbAuthorName;
        protected Button btSelectData;
        protected Repeater rpGuestBook;
        protected AspNetPager Pager;
        protected Button btDelete;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            MyModuleType = ModuleType.Get("Braletro.Blog");
            if (MyModuleType == null)
            {
                Handler.Error("系统错误", CurrentUrl, RedirectUrl, new Braletro.Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }

            MyTitle = "留言管理";
            // Only the first flag of the returned array decides access here.
            bool[] HasPower = new MemberGroup().PowerCheck(base.Member.MemberGroupID, 42);
            if (!HasPower[0])
            {
                Handler.Error(MyTitle,
                    CurrentUrl,
                    RedirectUrl,
                    new Braletro.Common.Exception.PowerCheck(42));
                return;
            }
            if (!IsPostBack)
            {
                string State = Caltenix.Web.Request.ReadParamsString("State", string.Empty);
                // A State query value preselects the filter only when it matches an existing item.
                // Unknown values leave the default selection.
                if (ddlState.Items.FindByValue(State) != null)
                {
                    ddlState.SelectedItem.Selected = false;
                    ddlState.Items.FindByValue(State).Selected = true;
                }

                MyDataBind(true);
            }
        }
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Public.BusinessRules.GuestBook gu = new Braletro.Public.BusinessRules.GuestBook();
            short GuestBookState = Caltenix.DataType.Convert.ToInt16(ddlState.SelectedValue, -1, short.MaxValue,
                -1);

            // The total is recomputed only when filters change. Page changes reuse the pager's
            // existing RecordCount.
            if (ReloadRecordCount)
            {
                Pager.RecordCount = gu.RecordCount(MyModuleType.TypeName, MyBlogData.ID, -1, GuestBookState,
                    tbAuthorName.Text);
            }

            // The pager index is 1-based, so page 3 with PageSize 10 skips 20 rows and loads 10.
            rpGuestBook.DataSource = gu.LoadDataSet(MyModuleType.TypeName, MyBlogData.ID, -1, GuestBookState,
                tbAuthorName.Text, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpGuestBook.DataBind();
        }
        protected void btSelectData_Click(object sender, System.EventArgs e)
        {
            // A new filter can yield fewer pages, so the view returns to the first page before
            // recounting.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }
        protected void Pager_PageChanged(object src, System.EventArgs e)
        {
            MyDataBind(false);
        }
        protected void btDelete_Click(object sender, System.EventArgs e)
        {
            Operation("delete");
        }
        protected void Operation(string Action)
        {
            string GuestBookIDs = string.Empty;
            // Rows are skipped unless they have both a checked cbxSelect and an lbID label. Ids
            // 12, 15 and 18 become "12,15,18," before the trim. With nothing selected, an empty
            // GuestBookID is sent.
            foreach (RepeaterItem ri in rpGuestBook.Items)
            {
                if (ri.FindControl("cbxSelect") != null && ((CheckBox)ri.FindControl("cbxSelect")).Checked &&
                    ri.FindControl("lbID") != null)
                {
                    GuestBookIDs += ((Label)ri.FindControl("lbID")).Text + ",";
                }
            }
            GuestBookIDs = GuestBookIDs.TrimEnd(',');

            Response.Redirect(MyBloggerUrl + "/Admin/GuestBook/GuestBookOperation" + this.ExtensionName +
                "?Action=" + Action + "&GuestBookID=" + GuestBookIDs);
        }
    }
}
