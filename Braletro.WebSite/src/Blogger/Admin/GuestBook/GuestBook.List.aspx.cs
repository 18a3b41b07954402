/*
 * Lists the guestbook entries of the current blogger's blog for an admin, with a state filter, an
 * author-name filter and paging, and sends the checked entries to a separate operation page.
 * Page_Load first checks that the module exists and that the member holds right 42; on failure it
 * reports through Handler and stops. MyDataBind runs both the count and the page query with the
 * same filters, so the pager total matches the rows shown. The search button goes back to page 1
 * and recounts, while a page change reuses the stored count.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Blog.Web.PageBase;//公共页面基类
using Braletro.Common.Web;
using Wuqi.Webdiyer;

using Caltenix.DataType;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Braletro.Common;

using Caltenix.Web;
using Caltenix.Url;
using Braletro.Common.Helper;

namespace Braletro.WebSite.Blogger.Admin.GuestBook
{
    public partial class GuestBookManage : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        /// <summary>
        /// The module record is looked up by name on every request; its TypeName scopes both
        /// queries to this module's entries.
        /// </summary>
        protected ModuleType MyModuleType; //模块类型
        protected void Page_Load(object sender, EventArgs e)
        {
            //模块类型
            MyModuleType = ModuleType.Get("Braletro.Blog");
            if (MyModuleType == null)
            {
                Handler.Error("系统错误", CurrentUrl, RedirectUrl, new Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }

            MyTitle = "留言管理";

            #region 管理权限验证

            MemberGroup bMemberGroup=new MemberGroup();
            // PowerCheck returns one flag per requested right, in the same order, so index 0 is
            // right 42.
            bool[] bRight = bMemberGroup.PowerCheck(Member.MemberGroupID,new int[]{42});
            if (!bRight[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(42));
                return;
            }

            #endregion

            if (!IsPostBack)
            {
                //处理要加载的留言状态                
                string State = Caltenix.Web.Request.ReadParamsString("State",string.Empty);
                // Preselects the state from the request only when the dropdown has that value;
                // otherwise the default stays. The current item is deselected first because a
                // DropDownList with two selected items throws when it renders.
                if (ddlState.Items.FindByValue(State) != null)
                {
                    ddlState.SelectedItem.Selected = false;
                    ddlState.Items.FindByValue(State).Selected =true;//根据打开的页面进行最终定位
                }

                MyDataBind(true);
            }
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Public.BusinessRules.GuestBook bGuestBook = new Braletro.Public.BusinessRules.GuestBook();
            short State = Caltenix.DataType.Convert.ToInt16(ddlState.SelectedValue, -1, 32767, -1);
            if (ReloadRecordCount)
            {
                // The total is only recounted when the filters may have changed; the pager uses it
                // to work out the number of pages.
                Pager.RecordCount = bGuestBook.RecordCount(MyModuleType.TypeName,MyBlogData.ID,-1, State, tbAuthorName.Text);
            }
            // The row offset comes from the 1-based page index: page 3 with PageSize 20 skips
            // (3-1)*20 = 40 rows and takes 20.
            rpGuestBook.DataSource = bGuestBook.LoadDataSet(MyModuleType.TypeName, MyBlogData.ID, -1, State, tbAuthorName.Text, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpGuestBook.DataBind();
        }

        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // A new filter can shrink the result, so paging restarts at page 1 before the recount.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        protected void Pager_PageChanged(object src, EventArgs e)
        {
            // The filters are unchanged, so the stored RecordCount is kept and only the page's
            // rows are reloaded.
            MyDataBind(false);
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            Operation("delete");
        }

        /// <summary>
        /// 操作
        /// </summary>
        /// <param name="Action">标准操作类型</param>
        protected void Operation(string Action)
        {
            string GuestBookID = string.Empty;
            // Builds a comma list of the IDs of checked rows; a row without the checkbox or the ID
            // label is skipped.
            foreach (RepeaterItem ri in rpGuestBook.Items)
            {
                if (ri.FindControl("cbxSelect") != null && ((CheckBox)ri.FindControl("cbxSelect")).Checked && ri.FindControl("lbID") != null)
                {
                    GuestBookID = GuestBookID + ((Label)ri.FindControl("lbID")).Text + ",";
                }
            }

            // Drops the trailing comma: IDs 5 and 9 give "5,9," and then "5,9". With nothing
            // checked the list is empty, but the redirect still happens.
            GuestBookID = GuestBookID.TrimEnd(',');
            // Response.Redirect ends the response by default, so nothing after this call runs.
            Response.Redirect(MyBloggerUrl + "/Admin/GuestBook/GuestBookOperation" + ExtensionName + "?Action=" + Action + "&GuestBookID=" + GuestBookID);
        }
    }
}
