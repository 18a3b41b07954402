/*
 * Lists approved blog stars one page at a time. Page_Load sets the title and calls MyDataBind,
 * which gets the count and the current slice of enabled blog-star records from the BlogStar rules
 * and binds them to the repeater. As each repeater item is created, rpBlogStar_ItemCreated loads
 * that row's full blog into protected fields, which are overwritten for every item.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Blog.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Public.BusinessRules;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Caltenix.DataType;
using Caltenix.ControlHelper;
using Braletro.Common.Parameter;
using Braletro.Common.Helper;
using Wuqi.Webdiyer;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Blog
{
    public class BlogStar : Braletro.Blog.Web.PageBase.Blog
    {
        protected DataRow drBlogStarData;       // 博客之星列表数据
        protected Braletro.Blog.Entity.bgBlog BlogStar_Data;              // 博客之星博客数据
        protected HtmlForm MainForm;
        protected Repeater rpBlogStar;
        protected AspNetPager Pager;
        private Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            MyTitle = "浏览博客之星";
            MyDataBind();
        }

        /// <summary>
        /// 页数据展示
        /// </summary>
        protected void MyDataBind()
        {
            Braletro.Blog.BusinessRules.BlogStar bs = new Braletro.Blog.BusinessRules.BlogStar();

            // -1 未审核 1 审核后的数据记录
            Pager.RecordCount = bs.RecordCount((short)BlogStarState.Enable);

            // 如果能从URL获得分页索引号且与分页控件的不同则使用该索引号
            int PageIndex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);
            // A result of 0 means the URL gave no usable index, so the pager keeps its own page. A
            // value that matches the current page needs no change.
            if (PageIndex > 0 && PageIndex != Pager.CurrentPageIndex)
            {
                Pager.CurrentPageIndex = PageIndex;
            }

            // 博客之星列表数据
            rpBlogStar.DataSource = bs.LoadDataSet((short)BlogStarState.Enable,
              (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            // The bound rows start at (CurrentPageIndex - 1) * PageSize. For example, page 3 at 10
            // per page skips 20 records and reads the next 10.
            rpBlogStar.DataBind();
        }
        protected void rpBlogStar_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null for items rebuilt from view state on postback and for header,
            // footer and separator items, so a blog is loaded only for items bound from the data
            // source. ItemCreated runs before the item is data bound, so the fields hold this row
            // while the item binds.
            if (e.Item.DataItem != null)
            {
                drBlogStarData = ((DataRowView)e.Item.DataItem).Row;
                BlogStar_Data = brBlog.LoadData((int)drBlogStarData["BlogID"]);
            }
        }
    }
}
