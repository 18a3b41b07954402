/*
 * Lists blog-star records for administrators, filtered by review state and paged with an
 * AspNetPager. Page_Load checks power 88. On the first request it sets the page size, fills the
 * filter list and binds with a fresh record count. The filter button resets to page 1 and
 * recounts, while a page change rebinds without recounting. rpBloggerList_ItemCreated loads the
 * matching blog entity for each bound row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Braletro.Blog.Web.PageBase;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Blog.Entity;


namespace Braletro.WebSite.Blog.Admin
{
    public partial class BlogStarManage : BlogAdmin
    {
        #region 声明全局变量
        protected DataRow MyDataRow;
        protected bgBlog MyBlogEntity;
        protected DropDownList ddlIsValid;
        protected Button btSelectData;
        protected Repeater rpBloggerList;
        protected Wuqi.Webdiyer.AspNetPager Pager;

        protected Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 检查权限部分
            MyTitle = "博客之星管理";
            bool[] UserPower = (new Braletro.Public.BusinessRules.MemberGroup()).PowerCheck(AdminMember.MemberGroupID, new int[] { 88 });
            if (UserPower[0] == false)
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(88));
            }
            #endregion

            #region 页面主要内容
            if (!IsPostBack)
            {
                Pager.PageSize = Braletro.Common.AppSetting.AdminDataPageSize;

                // -1 stands for no filter; 1 and 2 are the reviewed and unreviewed states passed
                // on to BlogStar.
                ddlIsValid.Items.Add(new ListItem("全部", "-1"));
                ddlIsValid.Items.Add(new ListItem("已审核", "1"));
                ddlIsValid.Items.Add(new ListItem("未审核", "2"));

                MyDataBind(true);
            }
            #endregion
        }

        protected void rpBloggerList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is set only while the repeater is binding data, so items rebuilt on a
            // postback skip this block.
            if (e.Item.DataItem != null)
            {
                MyDataRow = ((DataRowView)e.Item.DataItem).Row;
                // Both page fields are overwritten for every item and hold the row just created;
                // each row costs one LoadData call.
                MyBlogEntity = brBlog.LoadData((int)MyDataRow["BlogID"]);
            }
        }

        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // A new filter can have fewer pages, so the index goes back to the first page before
            // recounting.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        protected void Pager_PageChanged(Object src, EventArgs e)
        {
            MyDataBind(false);
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            // The all item's value -1 lies below the lower bound of 1, and -1 is also the last
            // argument given.
            short IsValid = Caltenix.DataType.Convert.ToInt16(ddlIsValid.SelectedValue, (short)1, short.MaxValue, (short)-1);

            Braletro.Blog.BusinessRules.BlogStar brBlogStar = new Braletro.Blog.BusinessRules.BlogStar();
            // Counting is skipped on page changes, where the filter is unchanged and the
            // RecordCount already set is reused.
            if (ReloadRecordCount == true)
            {
                Pager.RecordCount = brBlogStar.RecordCount(IsValid);
            }
            // CurrentPageIndex starts at 1, so the row offset is (index - 1) * PageSize; page 3
            // with a page size of 20 starts at row 40.
            rpBloggerList.DataSource = brBlogStar.LoadDataSet(IsValid, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpBloggerList.DataBind();
        }
    }
}
