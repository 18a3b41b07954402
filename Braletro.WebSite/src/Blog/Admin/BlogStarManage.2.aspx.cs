/*
 * Lists blog-star entries for administrators, filtered by review status and shown one page at a
 * time. Page_Load checks the Blog_Blog_Setting permission, fills the status list and binds the
 * first page. The query button restarts at page 1 and the pager moves between pages, and both go
 * through MyDataBind, which recounts records only when asked. As each row is bound, the repeater's
 * ItemCreated handler loads the matching blog into shared page fields.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Bestcomy.Web.Controls;
using Wuqi.Webdiyer;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.BusinessRules;

namespace Braletro.WebSite.Blog.Admin
{
    /// <summary>
    /// 博客之星管理
    /// </summary>
    public class BlogStarManage : Braletro.Blog.Web.PageBase.BlogAdmin
    {
        protected DropDownList ddlIsValid;
        protected Button btSelectData;
        protected Repeater rpBloggerList;
        protected AspNetPager Pager;

        /// <summary>
        /// One business object is shared by all repeater items, so each ItemCreated call reuses it.
        /// </summary>
        protected Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
        /// <summary>
        /// MyDataRow and MyBlogEntity are overwritten for each bound item, so they describe only
        /// the item currently being created.
        /// </summary>
        protected DataRow MyDataRow;
        protected Braletro.Blog.Entity.bgBlog MyBlogEntity;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "博客之星管理";
            bool[] PConfirm = new MemberGroup().PowerCheck(AdminMember.MemberGroupID, new int[] { (int)(PowerType.Blog_Blog_Setting) });
            if (!PConfirm[0])
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck((int)(PowerType.Blog_Blog_Setting)));
                return;
            }
            if (!IsPostBack)
            {
                Pager.PageSize = AppSetting.AdminDataPageSize;
                // Each item's value string is what MyDataBind converts into the IsValid filter.
                ddlIsValid.Items.Add(new ListItem("全部", "-1"));
                ddlIsValid.Items.Add(new ListItem("已审核", "1"));
                ddlIsValid.Items.Add(new ListItem("未审核", "2"));
                MyDataBind(true);
            }
        }

        /// <summary>
        /// 轮发器项创建事件
        /// </summary>
        protected void rpBloggerList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null for header, footer and separator items and for items rebuilt from
            // view state on postback, so the blog is loaded only while data is actually being
            // bound.
            if (e.Item.DataItem != null)
            {
                MyDataRow = ((DataRowView)e.Item.DataItem).Row;
                // This makes one LoadData call per listed row, and the direct cast requires the
                // BlogID column to hold an int.
                MyBlogEntity = brBlog.LoadData((int)MyDataRow["BlogID"]);
            }
        }

        /// <summary>
        /// 查询按纽单击事件
        /// </summary>
        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // A new filter can change how many pages exist, so the view returns to page 1 and the
            // record count is recomputed.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        /// <summary>
        /// 分页控件事件
        /// </summary>
        protected void Pager_PageChanged(object src, EventArgs e)
        {
            // Only the page has changed, so the record count already stored in the pager is kept.
            MyDataBind(false);
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        /// <param name="ReloadRecordCount">是否要重新读取记录数</param>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            // The filter is read from the drop-down on every bind, so paging keeps whichever
            // status is currently selected.
            short IsValid = Caltenix.DataType.Convert.ToInt16(ddlIsValid.SelectedValue, 1, short.MaxValue, -1);
            Braletro.Blog.BusinessRules.BlogStar brBlogStar = new Braletro.Blog.BusinessRules.BlogStar();
            //当所有条件未改变的情况下只取记录集合  
            if (ReloadRecordCount)
            {
                Pager.RecordCount = brBlogStar.RecordCount(IsValid);
            }
            //数据绑定  
            rpBloggerList.DataSource = brBlogStar.LoadDataSet(IsValid, (Pager.CurrentPageIndex - 1) * Pager.PageSize,
                Pager.PageSize);
            // The data source skips (CurrentPageIndex - 1) * PageSize rows on the 1-based pager,
            // so page 3 with a page size of 20 starts after row 40.
            rpBloggerList.DataBind();
        }
    }
}
