/*
 * Shows a paged, filterable list of a blog's comments for the module named by the ModuleTypeName
 * parameter, and sends selected comments to CommentOperation for approval or deletion. Page_Load
 * resolves the module, checks the member's power bit, and binds the first page. MyDataBind reads
 * the state dropdown and author box as filters. The search button and the pager both rebind
 * through MyDataBind. Operation gathers the checked row IDs and redirects with the action and the
 * module's TypeName.
 */
using System;

namespace Braletro.WebSite.Blogger.Admin.Comment
{
    public class CommentManage : Blog.Web.PageBase.BloggerAdmin
    {
        /// <summary>
        /// 模块类型对象
        /// </summary>
        protected Common.ModuleType MyModuleType;

        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.DropDownList ddlCommentState;
        protected System.Web.UI.WebControls.TextBox tbAuthorName;
        protected System.Web.UI.WebControls.Button btSelectData;
        protected System.Web.UI.WebControls.Repeater rpComment;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected System.Web.UI.WebControls.Button btDelete;
        protected System.Web.UI.WebControls.Button btCheckup;

        /// <summary>
        /// The module lookup and power check run on every request, postbacks included, so a failed
        /// check stops button handlers too.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            MyModuleType = Common.ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
            if (MyModuleType == null)
            {
                Common.Web.Handler.Error("系统错误", CurrentUrl, RedirectUrl, new Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }
            MyTitle = "评论管理";

            #region 检查用户权限
            Braletro.Public.BusinessRules.MemberGroup mgMemberGroup = new Public.BusinessRules.MemberGroup();
            bool[] PowerCheck;
            // PowerCheck returns one flag per requested bit, so index 0 is the result for
            // Comment_PowerBit.
            PowerCheck = mgMemberGroup.PowerCheck(Member.MemberGroupID, new int[] { MyModuleType.Comment_PowerBit });
            if (!PowerCheck[0])
            {
                Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Common.Exception.PowerCheck(MyModuleType.Comment_PowerBit));
                return;
            }
            #endregion 检查用户权限

            if (!IsPostBack)
            {
                string CommentStateValue = Caltenix.Web.Request.ReadParamsString("CommentState", string.Empty);
                // A CommentState value in the query string preselects the dropdown only when it
                // matches an existing item.
                if (ddlCommentState.Items.FindByValue(CommentStateValue) != null)
                {
                    // The current selection is cleared first, because a DropDownList throws when
                    // more than one item is selected.
                    ddlCommentState.SelectedItem.Selected = false;
                    ddlCommentState.Items.FindByValue(CommentStateValue).Selected = true;
                }
                MyDataBind(true);
            }
        }

        /// <summary>
        /// Pass true when the filters may have changed so the pager total is recounted; pass false
        /// when only the page changed.
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Public.BusinessRules.Comment cmComment = new Public.BusinessRules.Comment();
            // The selected state is parsed with bounds -1 and Int16.MaxValue and a fallback of -1,
            // and the result is sent to both queries.
            short CommentState = Caltenix.DataType.Convert.ToInt16(ddlCommentState.SelectedValue, -1, Int16.MaxValue, -1);
            if (ReloadRecordCount)
            {
                Pager.RecordCount = cmComment.RecordCount(MyModuleType.TypeName, MyBlogData.ID, -1, CommentState, tbAuthorName.Text);
            }
            // The row offset is (page - 1) * PageSize; for example, page 3 with size 20 skips 40
            // rows.
            rpComment.DataSource = cmComment.LoadDataSet(MyModuleType.TypeName, MyBlogData.ID, -1, CommentState, tbAuthorName.Text, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpComment.DataBind();
        }

        protected void btSelectData_Click(object sender, System.EventArgs e)
        {
            // The search goes back to page 1, since the new filter may return fewer pages.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        protected void Pager_PageChanged(object src, System.EventArgs e)
        {
            MyDataBind(false);
        }

        protected void btCheckup_Click(object sender, System.EventArgs e)
        {
            Operation("checkup");
        }

        protected void btDelete_Click(object sender, System.EventArgs e)
        {
            Operation("delete");
        }

        protected void Operation(string Action)
        {
            #region 获取评论ID
            string CommentIDs = string.Empty;
            foreach (System.Web.UI.WebControls.RepeaterItem ri in rpComment.Items)
            {
                // Rows without the checkbox or ID label are skipped, not cast.
                if (ri.FindControl("cbxSelect") != null && ((System.Web.UI.WebControls.CheckBox)ri.FindControl("cbxSelect")).Checked && ri.FindControl("lbID") != null)
                {
                    CommentIDs += ((System.Web.UI.WebControls.Label)ri.FindControl("lbID")).Text + ",";
                }
            }
            // The trailing comma is dropped; checking IDs 5 and 9 gives "5,9", and with nothing
            // checked the list is empty.
            CommentIDs = CommentIDs.TrimEnd(',');
            #endregion 获取评论ID

            Response.Redirect(MyBloggerUrl + "/Admin/Comment/CommentOperation" + ExtensionName + "?Action=" + Action + "&ModuleTypeName=" + MyModuleType.TypeName + "&CommentID=" + CommentIDs);
        }
    }
}
