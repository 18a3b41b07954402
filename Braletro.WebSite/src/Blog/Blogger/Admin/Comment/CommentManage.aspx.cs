/*
 * Lists the current blog's comments for one module type, with a state filter, an author filter and
 * paging, and sends checked comments to a separate operation page. Page_Load resolves the module
 * type and checks power 7 on every request. On the first request it preselects the state from the
 * CommentState request value, then binds page one with a fresh record count. The filter button
 * goes back to page one and recounts, while paging rebinds without recounting. The checkup and
 * delete buttons collect the ids of checked rows and redirect with the action name.
 */
using System;
using System.Web.UI.WebControls;

using Braletro.Common;

using Braletro.Public.BusinessRules;

using Braletro.Blog.Web.PageBase;

using Caltenix.DataType;
using Caltenix.Web;
using System.Web;

namespace Braletro.WebSite.Blog.Blogger.Admin.Comment
{
    public partial class CommentManage : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        #region 变量
        protected ModuleType MyModuleType;
        #endregion


        #region 事件
        protected void Page_Load(object sender, EventArgs e)
        {
            //检查传入的模块类型名称是否合法 并取得模块类型对象
            MyModuleType = ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
            if (MyModuleType == null)
            {
                Braletro.Common.Web.Handler.Error("系统错误", Request.RawUrl, this.RedirectUrl, new Braletro.Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }
            this.MyTitle = "评论管理";

            //检查用户权限
            MemberGroup brMemberGroup = new MemberGroup();
            bool[] PowerValue = brMemberGroup.PowerCheck("Blog", this.Member.MemberGroupID, new int[] { 7 });//评论管理
            if (PowerValue[0] == false)
            {
                Braletro.Common.Web.Handler.Error(MyTitle, Request.RawUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck("Blog", 7));
                return;
            }


            if (this.IsPostBack == false)
            {
                string MyParamsValue = Caltenix.Web.Request.ReadParamsString("CommentState", string.Empty);
                // Only a value that matches an existing item is applied; the current selection is
                // cleared first because a DropDownList allows just one selected item.
                if (ddlCommentState.Items.FindByValue(MyParamsValue) != null)
                {
                    ddlCommentState.SelectedItem.Selected = false;
                    ddlCommentState.Items.FindByValue(MyParamsValue).Selected = true;
                }

                MyDataBind(true);
            }
        }
        #endregion

        #region 方法
        #region MyDataBind
        /// <summary>
        /// 数据绑定
        /// </summary>
        /// <param name="ReloadRecordCount"></param>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Public.BusinessRules.Comment CommentBR = new Braletro.Public.BusinessRules.Comment();
            // Read with range -1 to short.MaxValue and default -1, then passed as the state filter
            // to both the count and the page query.
            short MyCommentState = Caltenix.DataType.Convert.ToInt16(ddlCommentState.SelectedValue, -1, short.MaxValue, -1);
            // The total is recomputed only when the filters may have changed; page changes keep
            // the pager's existing count.
            if (ReloadRecordCount)
            {
                Pager.RecordCount = CommentBR.RecordCount(MyModuleType.TypeName, this.MyBlogData.ID, -1, MyCommentState, tbAuthorName.Text);
            }
            // The row offset comes from the 1-based page index: page 3 with PageSize 20 skips 40
            // rows and loads 20.
            rpComment.DataSource = CommentBR.LoadDataSet(MyModuleType.TypeName, this.MyBlogData.ID, -1, MyCommentState, tbAuthorName.Text, (Pager.CurrentPageIndex - 1) * Pager.PageSize,Pager.PageSize);
            rpComment.DataBind();
        }
        #endregion

        #region btSelectData_Click
        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // A new filter can yield fewer pages, so the view returns to page 1 before recounting.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }
        #endregion

        #region btCheckup_Click
        protected void btCheckup_Click(object sender, EventArgs e)
        {
            Operation("checkup");
        }
        #endregion

        #region btDelete_Click
        protected void btDelete_Click(object sender, EventArgs e)
        {
            Operation("delete");
        }
        #endregion

        #region Operation
        /// <summary>
        /// Builds a comma list of ids from the checked rows and hands it to CommentOperation with
        /// the action: rows with ids 3 and 8 checked give CommentID=3,8, and no checked row gives
        /// an empty CommentID.
        /// </summary>
        protected void Operation(string Action)
        {
            string PostValue = string.Empty;

            foreach (RepeaterItem Item in rpComment.Items)
            {
                #region 读取选定的项
                // Rows missing the checkbox or the id label are skipped; the id is read from the
                // label's text.
                if (Item.FindControl("cbxSelect") != null && ((CheckBox)Item.FindControl("cbxSelect")).Checked)
                {
                    if (Item.FindControl("lbID") != null)
                    {
                        PostValue += ((Label)Item.FindControl("lbID")).Text + ",";
                    }
                }
                #endregion
            }
            // Drops the separator left after the last id.
            PostValue = PostValue.TrimEnd(',');

            Response.Redirect(MyBloggerUrl + "/Admin/Comment/CommentOperation" + ExtensionName + "?Action=" + Action + "&ModuleTypeName=" + MyModuleType.TypeName + "&CommentID=" + PostValue);
        }
        #endregion

        #region Pager_PageChanged
        protected void Pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            // Rebinds only on a real page change, reusing the record count from the last full
            // bind.
            if (Pager.CurrentPageIndex != e.NewPageIndex)
            {
                Pager.CurrentPageIndex = e.NewPageIndex;
                this.MyDataBind(false);
            }
        }
        #endregion
        #endregion
    }
}
