/*
 * Admin page for uploaded files. After a permission check, it lists files filtered by parent,
 * category and member IDs typed into text boxes, with paging. The search button restarts at page 1
 * and recounts, while page changes rebind without recounting. The delete button gathers the
 * checked rows and hands their IDs to a separate operation page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Common;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Public.Admin
{
    public class FilesManage : PublicAdmin
    {
        protected System.Web.UI.WebControls.DropDownList ddlSysType;
        protected System.Web.UI.WebControls.TextBox tbParentID;
        protected System.Web.UI.WebControls.TextBox tbCategoryID;
        protected System.Web.UI.WebControls.TextBox tbMemberID;
        protected System.Web.UI.WebControls.Button btSelectData;
        protected System.Web.UI.WebControls.Repeater rpFilesList;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected System.Web.UI.WebControls.Button Button1;

        /// <summary>
        /// Shared by every row lookup in rpMemberList_ItemCreated.
        /// </summary>
        protected Member brMember = new Member();

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "上传文件管理";

            MemberGroup mg = new MemberGroup();
            bool[] CheckResult = mg.PowerCheck(AdminMember.MemberGroupID, (int)enumPowerCheck.FilesManage);
            if (!CheckResult[0])
            {
                Handler.Error(MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck((int)enumPowerCheck.FilesManage));
                return;
            }

            if (!this.IsPostBack)
            {
                // The page size comes from the admin setting and is set only on the first request.
                Pager.PageSize = AppSetting.AdminDataPageSize;

                MyDataBind(true);
            }
        }


        protected void btSelectData_Click(object sender, System.EventArgs e)
        {
            this.Pager.CurrentPageIndex = 1;
            this.MyDataBind(true);
        }

        protected void Pager_PageChanged(Object src, EventArgs e)
        {
            // RecordCount is not recomputed here, so the total is whatever the pager still holds
            // from the last count.
            this.MyDataBind(false);
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            // Filters are read from the text boxes on every bind, so paging uses whatever the
            // boxes currently contain rather than the values from the last search.
            int ParentID = Caltenix.DataType.Convert.ToInt32(tbParentID.Text, 1, int.MaxValue, -1);
            int CategoryID = Caltenix.DataType.Convert.ToInt32(tbCategoryID.Text, 1, int.MaxValue, -1);
            int MemberID = Caltenix.DataType.Convert.ToInt32(tbMemberID.Text, 1, int.MaxValue, -1);

            Files brFiles = new Files();
            if (ReloadRecordCount)
            {
                Pager.RecordCount = brFiles.RecordCount(ParentID, CategoryID, MemberID);
            }
                rpFilesList.DataSource = brFiles.LoadDataSet(ParentID, CategoryID, MemberID, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
                rpFilesList.DataBind();
        }


        protected Braletro.Public.Entity.pbMember MyMember;
        protected System.Data.DataRow drMyData;
        /// <summary>
        /// Runs for each repeater item and stores the row and its member in fields for that item's
        /// markup. The member is looked up once per row, and a missing member becomes an empty
        /// pbMember so there is still an object to read.
        /// </summary>
        protected void rpMemberList_ItemCreated(Object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drMyData = ((System.Data.DataRowView)e.Item.DataItem).Row;
                MyMember = brMember.LoadData((int)drMyData["MemberID"]);
                if (MyMember == null)
                {
                    MyMember = new pbMember();
                }
            }
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            string FilesIDs = string.Empty;
            foreach (RepeaterItem ri in rpFilesList.Items)
            {
                // A row counts only when both the checkbox and the ID label exist and the box is
                // checked.
                if (ri.FindControl("cbxSelect") != null && ((CheckBox)ri.FindControl("cbxSelect")).Checked && ri.FindControl("lbID") != null)
                {
                    FilesIDs += ((Label)ri.FindControl("lbID")).Text + ",";
                }
            }
            // Drops the trailing comma, so "3,7," becomes "3,7". With nothing checked, FilesID is
            // empty.
            FilesIDs = FilesIDs.TrimEnd(new char[] { ',' });
            this.Response.Redirect("/Admin/Files/FilesOperation" + this.ExtensionName + "?Action=" + "Delete" + "&FilesID=" + FilesIDs);
        }
    }
}
