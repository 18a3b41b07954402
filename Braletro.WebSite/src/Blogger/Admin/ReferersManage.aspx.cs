/*
 * Lists the current blog's referer records in a paged repeater and deletes either the checked rows
 * or all of them. MyDataBind loads one page by row offset and, when asked, refreshes the pager's
 * total count. The first load reloads the count, while page changes reuse it. Both delete handlers
 * call the Referers business rules, then show a success page with return links or an error page
 * that points back here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.BusinessRules;
using Caltenix.DataType;
using Braletro.Common.Web;

namespace Braletro.WebSite.Blogger.Admin
{
    /// <summary>
    /// 引用管理
    /// </summary>
    public class ReferersManage : BloggerAdmin
    {
        #region 控件

        protected HtmlForm MainForm;
        protected Repeater rpReferers;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected Button btDelete;
        protected Button btClean;

        #endregion 控件

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "评论管理";

            if (!IsPostBack)
            {
                MyDataBind(true);
            }
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        /// <param name="ReloadRecordCount">是否重载记录数量</param>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Referers brReferers = new Referers();

            // The count query is skipped on page changes, since moving between pages does not
            // change the total.
            if (ReloadRecordCount)
            {
                Pager.RecordCount = brReferers.RecordCount(MyBlogData.ID);
            }

            // Pager pages start at 1, so the row offset is (page - 1) * size. For example, page 3
            // with 20 rows per page skips 40 rows and loads the next 20.
            rpReferers.DataSource = brReferers.LoadDataSet(MyBlogData.ID,
                (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);

            rpReferers.DataBind();

        }

        /// <summary>
        /// 分页事件
        /// </summary>
        /// <param name="src"></param>
        /// <param name="e"></param>
        protected void Pager_PageChanged(Object src, EventArgs e)
        {
            MyDataBind(false);
        }

        /// <summary>
        /// 删除一批引用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                string IDList = string.Empty;

                foreach (RepeaterItem ri in rpReferers.Items)
                {
                    // A row is used only when its cbxSelect checkbox and its lbID label both exist
                    // and the box is checked. The label's text supplies the record ID.
                    if ((ri.FindControl("cbxSelect") != null && ((CheckBox)ri.FindControl("cbxSelect")).Checked)
                        && ri.FindControl("lbID") != null)
                    {
                        IDList += ((Label)ri.FindControl("lbID")).Text + ",";
                    }
                }

                // Removes the trailing separator, so checked IDs 12 and 15 give "12,15" and Split
                // yields two strings. With nothing checked the list is empty and Split yields one
                // empty string.
                IDList = IDList.TrimEnd(',');

                int[] ID = Caltenix.DataType.Convert.ToInt32(IDList.Split(','), 1, int.MaxValue, 0);

                Referers brReferers = new Referers();
                brReferers.Delete(ID);

                Handler.Succeed("删除引用数据成功！",
                    new string[] { "返回引用管理", "返回控制面板", "返回博客首页" },
                    new string[] { 
                        MyBloggerUrl + "/Admin/ReferersManage" + ExtensionName 
                        ,MyBloggerUrl + "/Admin/Default" + ExtensionName
                        ,MyBloggerUrl + "/Default" + ExtensionName
                    });
            }
            catch (Exception ex)
            {
                Handler.Error("删除引用数据", CurrentUrl, CurrentUrl, ex);
            }
        }

        /// <summary>
        /// 清除所有引用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btClean_Click(object sender, EventArgs e)
        {
            try
            {
                Referers brReferers = new Referers();
                // Deletes by blog ID rather than by selection, so every referer of the current
                // blog is removed, not only those on the shown page.
                brReferers.DeleteAll(MyBlogData.ID);

                Handler.Succeed("清除所有引用数据成功！",
                    new string[] { "返回引用管理", "返回控制面板", "返回博客首页" },
                    new string[] { 
                        MyBloggerUrl + "/Admin/ReferersManage" + ExtensionName 
                        ,MyBloggerUrl + "/Admin/Default" + ExtensionName
                        ,MyBloggerUrl + "/Default" + ExtensionName
                    });
            }
            catch (Exception ex)
            {
                Handler.Error("清除引用数据", CurrentUrl, CurrentUrl, ex);
            }
        }
    }
}
