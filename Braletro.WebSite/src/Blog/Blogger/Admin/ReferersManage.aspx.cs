/*
 * Admin page that lists the current blog's referer records one page at a time and deletes either
 * the checked rows or all of them. MyDataBind reads a page of rows using the pager's current index
 * and size. Page_Load binds with a fresh record count only on the first request, and paging
 * rebinds rows without recounting. Both delete handlers finish on a success page with return
 * links, or on an error page that returns here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Common;
using Braletro.Common.Web;
using Caltenix.Web;
using Caltenix.DataType;
using RBD = Braletro.Blog.BusinessRules;

namespace Braletro.WebSite.Blog.Blogger.Admin
{
    public partial class ReferersManage : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected Repeater rpReferers;

        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "评论管理";
            if (!base.IsPostBack)
            {
                MyDataBind(true);
            }
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            RBD::Referers brReferers = new RBD::Referers();

            if (ReloadRecordCount)
            {
                // The total is recounted only when asked; paging passes false because changing
                // pages does not change the number of records.
                this.Pager.RecordCount = brReferers.RecordCount(base.MyBlogData.ID);
            }

            // CurrentPageIndex is 1-based, so with PageSize 20, page 3 starts at offset (3-1)*20 =
            // 40 and reads 20 rows.
            this.rpReferers.DataSource = brReferers.LoadDataSet(base.MyBlogData.ID, (this.Pager.CurrentPageIndex - 1) * this.Pager.PageSize, this.Pager.PageSize);
            this.rpReferers.DataBind();
        }

        protected void Pager_PageChanged(Object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            // If the requested page is already current, nothing is rebound.
            if (this.Pager.CurrentPageIndex != e.NewPageIndex)
            {
                this.Pager.CurrentPageIndex = e.NewPageIndex;
                MyDataBind(false);
            }
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                string DataKeyValue = string.Empty;
                // Each checked row adds the text of its lbID label plus a comma; rows missing
                // either control are skipped.
                foreach (RepeaterItem item in this.rpReferers.Items)
                {
                    if ((item.FindControl("cbxSelect") != null) && ((CheckBox)item.FindControl("cbxSelect")).Checked)
                    {
                        if (item.FindControl("lbID") != null)
                            DataKeyValue = DataKeyValue + ((Label)item.FindControl("lbID")).Text + ",";
                    }
                }

                // For example, "5,9," becomes "5,9" and splits to ["5","9"]; with nothing checked,
                // the empty string splits to a single empty element.
                DataKeyValue = DataKeyValue.TrimEnd(',');
                string[] BeDeleteID = DataKeyValue.Split(',');
                int[] IDArray = Caltenix.DataType.Convert.ToInt32(BeDeleteID, 1, int.MaxValue, 0);

                RBD::Referers Refers = new RBD::Referers();
                // All selected IDs go in one call, and no blog ID is passed with them.
                Refers.Delete(IDArray);

                string[] Text = { "返回引用管理", "返回控制面板", "返回博客首页" };
                string[] Url = { base.MyBloggerUrl + "/Admin/ReferersManage" + base.ExtensionName, base.MyBloggerUrl + "/Admin/Default" + base.ExtensionName, base.MyBloggerUrl + "/Default" + base.ExtensionName };
                Handler.Succeed("删除引用数据成功！", Text, Url);
            }
            catch (Exception exp)
            {
                Handler.Error("删除引用数据", Request.RawUrl, Request.RawUrl, exp);
            }
        }

        protected void btClean_Click(object sender, EventArgs e)
        {
            try
            {
                RBD::Referers Refers = new RBD::Referers();
                // This removes every referer record of the current blog, whatever is checked.
                Refers.DeleteAll(base.MyBlogData.ID);

                string[] Text = { "返回引用管理", "返回控制面板", "返回博客首页" };
                string[] Url = { base.MyBloggerUrl + "/Admin/ReferersManage" + base.ExtensionName, base.MyBloggerUrl + "/Admin/Default" + base.ExtensionName, base.MyBloggerUrl + "/Default" + base.ExtensionName };
                Handler.Succeed("清除所有引用数据成功！", Text, Url);
            }
            catch (Exception exp)
            {
                Handler.Error("清除引用数据", Request.RawUrl, Request.RawUrl, exp);
            }
        }
    }
}
