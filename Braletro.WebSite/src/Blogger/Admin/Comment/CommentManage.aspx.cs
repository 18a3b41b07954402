/*
 * Lists a blog's comments for one module type, filtered by state and author name and paged, and
 * sends the checked comments to a separate operation page. Page_Load resolves the module from the
 * ModuleTypeName parameter and checks the member's group power before the first bind. After that,
 * the search button, the pager and the action buttons call MyDataBind or Operation on postback.
 * MyModuleType, set on every load, is shared by all of them.
 */
using System;
using System.Web.UI.WebControls;
using cn = Caltenix.Web.Request;
using dt = Caltenix.DataType.Convert;
using Braletro.Common.Entity;
using Braletro.Common.Web;

namespace Braletro.WebSite.Blogger.Admin.Comment
{
    /// <summary>
    /// 评论管理 的摘要说明。
    /// </summary>
    public partial class CommentManage : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        #region 控件属性

        /// <summary>
        /// Set at the start of every Page_Load and read by MyDataBind and Operation to build
        /// queries and the redirect URL.
        /// </summary>
        protected Common.ModuleType MyModuleType;

        #endregion

        protected void Page_Load(object sender, System.EventArgs e)
        {
            MyModuleType = Common.ModuleType.Get(cn.ReadParamsString("ModuleTypeName"));
            if (MyModuleType == null)
            {
                Handler.Error
                    (
                        "系统错误",
                        CurrentUrl,
                        RedirectUrl,
                        new Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!")
                    );
            }
            else
            {
                MyTitle = "评论管理";
                // Only the first flag of the returned array decides access here.
                bool[] Powers = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, MyModuleType.Comment_PowerBit);
                if (!Powers[0])
                {
                    Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Common.Exception.PowerCheck(MyModuleType.Comment_PowerBit));
                }
                else
                {
                    if (!IsPostBack)
                    {
                        string ddlCommentStateValue = cn.ReadParamsString("CommentState", string.Empty);
                        // The state from the query is preselected only when it matches an existing
                        // item. The current selection is cleared first because a DropDownList
                        // throws when more than one item is selected.
                        if (ddlCommentState.Items.FindByValue(ddlCommentStateValue) != null)
                        {
                            ddlCommentState.SelectedItem.Selected = false;
                            ddlCommentState.Items.FindByValue(ddlCommentStateValue).Selected = true;
                        }

                        // Passing true loads the total record count so the pager knows how many
                        // pages exist.
                        MyDataBind(true);
                    }
                }
            }
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Public.BusinessRules.Comment Bll = new Braletro.Public.BusinessRules.Comment();
            short CommentState = dt.ToInt16(ddlCommentState.SelectedValue, -1, short.MaxValue, -1);

            // The count query runs only when the filters change; plain paging reuses the count the
            // pager already holds.
            if (ReloadRecordCount)
                Pager.RecordCount = Bll.RecordCount(MyModuleType.TypeName, MyBlogData.ID, -1, CommentState, tbAuthorName.Text);

            // The row offset is (CurrentPageIndex - 1) * PageSize, so page 3 with 20 per page
            // starts at row 40.
            rpComment.DataSource =
                Bll.LoadDataSet(MyModuleType.TypeName, MyBlogData.ID, -1, CommentState, tbAuthorName.Text, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpComment.DataBind();
        }

        protected void btSelectData_Click(object sender, System.EventArgs e)
        {
            // New filters may yield fewer pages, so the view restarts at page 1 and the count is
            // reloaded.
            Pager.CurrentPageIndex = 1;

            MyDataBind(true);
        }

        protected void Pager_PageChanged(object src, EventArgs e)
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

        /// <summary>
        /// Joins the IDs of checked rows into a comma list and redirects to CommentOperation, which
        /// carries out the action. Rows lacking either control are skipped. For IDs 5 and 9 the
        /// loop builds "5,9," and TrimEnd leaves "5,9"; with nothing checked, CommentID stays
        /// empty.
        /// </summary>
        protected void Operation(string Action)
        {
            string CommentID = string.Empty;

            foreach (RepeaterItem Item in rpComment.Items)
            {
                if (Item.FindControl("cbxSelect") != null && ((CheckBox)Item.FindControl("cbxSelect")).Checked && Item.FindControl("lbID") != null)
                {
                    CommentID = CommentID + ((Label)Item.FindControl("lbID")).Text + ",";
                }
            }
            CommentID = CommentID.TrimEnd(',');

            Response.Redirect
                (
                    MyBloggerUrl + "/Admin/Comment/CommentOperation" + ExtensionName + "?Action=" + Action
                            + "&ModuleTypeName=" + MyModuleType.TypeName + "&CommentID="
                            + CommentID
                );
        }
    }
}
