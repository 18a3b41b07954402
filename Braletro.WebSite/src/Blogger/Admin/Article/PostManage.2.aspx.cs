/*
 * Lists the current blog's articles with filters and paging. On the first request, Page_Load
 * checks the member group with argument 16, fills the type, category, month and state lists, and
 * preselects items from matching request parameters. MyDataBind turns the selected filters into a
 * category id, type, state, keyword and a begin/end time range. It recounts records when asked and
 * loads one page into the repeater. As each row is created, rpArticleList_ItemCreated fills the
 * shared fields with that row's link path, file name and category name.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Common.Exception;
using Braletro.Article.Common;
using Braletro.Article.BusinessRules;
using Caltenix.Web;
using Caltenix.DataType;

namespace Braletro.WebSite.Blogger.Admin.Article
{
    public class PostManage : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        /// <summary>
        /// These per-row fields are overwritten by rpArticleList_ItemCreated for each item, so they
        /// only hold the row currently being created.
        /// </summary>
        protected DataRow drArticleData;
        protected string PostPath;
        protected string PostFile;
        protected string PostType;
        protected string CategoryName;
        protected DateTime PostTime;
        /// <summary>
        /// A single Category instance serves the lookup for every row.
        /// </summary>
        private Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();
        private pbCategory MyCategory;

        protected HtmlForm MainForm;
        protected DropDownList ddlPostType;
        protected DropDownList ddlCategory;
        protected DropDownList ddlDate;
        protected DropDownList ddlPostState;
        protected TextBox tbKeyword;
        protected Button btSelectData;
        protected Repeater rpArticleList;
        protected Wuqi.Webdiyer.AspNetPager Pager;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "日志管理";

            Braletro.Public.BusinessRules.MemberGroup memgrpBr = new Braletro.Public.BusinessRules.MemberGroup();
            bool[] PowerChecks = memgrpBr.PowerCheck(Member.MemberGroupID, 16);
            if (!PowerChecks[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(16));
                return;
            }

            if (!IsPostBack)
            {
                ddlPostType.DataSource = ArticleType.LoadDataSet();
                ddlPostType.DataTextField = "DisplayName";
                ddlPostType.DataValueField = "Name";
                ddlPostType.DataBind();
                // The entry is inserted after DataBind so the empty "all types" value sits first,
                // and that empty string is what MyDataBind passes as PostType.
                ddlPostType.Items.Insert(0, new ListItem("所有类型", ""));

                // This local shadows the PostType field, and a parameter value is selected only
                // when the list already contains it.
                string PostType = Caltenix.Web.Request.ReadParamsString("PostType",string.Empty);
                if (ddlPostType.Items.FindByValue(PostType) != null)
                    ddlPostType.Items.FindByValue(PostType).Selected = true;

                Braletro.Public.BusinessRules.Category categoryBr = new Braletro.Public.BusinessRules.Category();
                ddlCategory.DataSource = categoryBr.LoadDataSet("Braletro.Article", MyBlogData.ID, -1, -1, -1);
                ddlCategory.DataTextField = "DisplayName";
                ddlCategory.DataValueField = "ID";
                ddlCategory.DataBind();
                // The value -1 ("all") matches the fallback MyDataBind uses when parsing the
                // category, and 0 selects uncategorised posts.
                ddlCategory.Items.Insert(0, new ListItem("所有分类", "-1"));
                ddlCategory.Items.Insert(1, new ListItem("未分类", "0"));

                string CategoryID = Caltenix.Web.Request.ReadParamsString("CategoryID",string.Empty);
                if (ddlCategory.Items.FindByValue(CategoryID) != null)
                {
                    // The default selection is cleared first because a DropDownList with two
                    // selected items throws when it renders.
                    ddlCategory.SelectedItem.Selected = false;
                    
                    ddlCategory.Items.FindByValue(CategoryID).Selected = true;
                }

                ddlDate.Items.Insert(0, new ListItem("所有时间", ""));
                // One item is added per month from the blog's creation year through December of
                // the current year. For example, years Y to Y+2 give 36 items with unpadded values
                // such as "Y-3".
                for (int i = MyBlogData.AddTime.Year; i <= DateTime.Now.Year; i++)
                {
                    for (int j = 1; j <= 12; j++)
                    {
                        ddlDate.Items.Add(new ListItem(i + "年" + j + "月", i + "-" + j));
                    }
                }

                ddlPostState.DataSource = Braletro.Article.Common.Dictionary.PostState.Get();
                ddlPostState.DataTextField = "value";
                ddlPostState.DataValueField = "key";
                ddlPostState.DataBind();
                ddlPostState.Items.Insert(0, new ListItem("所有状态", "-1"));
                string PostState = Caltenix.Web.Request.ReadParamsString("PostState", string.Empty);
                if (ddlPostState.Items.FindByValue(PostState) != null)
                {
                    ddlPostState.SelectedItem.Selected = false;
                    ddlPostState.Items.FindByValue(PostState).Selected = true;
                }

                // The first bind also computes the record count for the pager.
                MyDataBind(true);
            }
        }

        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // New filters change the result set, so paging restarts at page 1 and the count is
            // recomputed.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            int CategoryID = Caltenix.DataType.Convert.ToInt32(ddlCategory.SelectedValue, -1, int.MaxValue,-1);
            string PostType = ddlPostType.SelectedValue;
            short PostState = Caltenix.DataType.Convert.ToInt16(ddlPostState.SelectedValue, -1, short.MaxValue, -1);
            string PostTime = ddlDate.SelectedValue;
            // MinValue and MaxValue leave the time range unbounded when "all time" is selected or
            // the value does not split into two parts.
            DateTime psBeginTime = DateTime.MinValue;
            DateTime psEndTime = DateTime.MaxValue;
            if (!string.IsNullOrEmpty(PostTime))
            {
                try
                {
                    string[] TimeCollect = PostTime.Split('-');
                    if (TimeCollect.Length == 2)
                    {
                        int iYear = Caltenix.DataType.Convert.ToInt32(TimeCollect[0], 1, int.MaxValue, -1);
                        int iMonth = Caltenix.DataType.Convert.ToInt32(TimeCollect[1], 1, 12, -1);
                        // DaysInMonth supplies the last day of the month, so month 4 gives 30 and
                        // the range ends at Y-4-30 23:59:59. A month that fails conversion (-1)
                        // makes DaysInMonth throw, which the catch reports.
                        int iDay = DateTime.DaysInMonth(iYear, iMonth);
                        if (iMonth < 10)
                        {
                            // Only the start string zero-pads the month. DateTime.Parse accepts
                            // both the padded and the unpadded form.
                            psBeginTime = DateTime.Parse(iYear + "-0" + iMonth + "-" + "01" + " 00:00:00");
                            psEndTime = DateTime.Parse(iYear + "-" + iMonth + "-" + iDay + " 23:59:59");
                        }
                        else
                        {
                            psBeginTime = DateTime.Parse(iYear + "-" + iMonth + "-" + "01" + " 00:00:00");
                            psEndTime = DateTime.Parse(iYear + "-" + iMonth + "-" + iDay + " 23:59:59");
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Returning here leaves the repeater unbound for this request.
                    Handler.Error("日志管理", CurrentUrl, CurrentUrl, new Exception("时间筛选参数格式不正确！", ex));
                    return;
                }
            }
            
            Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();

            // Page changes pass false and reuse Pager.RecordCount, because only the page offset
            // differs.
            if (ReloadRecordCount)
            {
                Pager.RecordCount = brArticle.RecordCount(-1, MyBlogData.ID, CategoryID, PostType, PostState,false,psBeginTime,psEndTime, string.Empty, tbKeyword.Text);
            }

            // Pages are 1-based, so page 3 with size 20 skips 40 rows and takes 20.
            rpArticleList.DataSource = brArticle.LoadDataSet(-1, MyBlogData.ID, CategoryID, PostType, PostState, false, psBeginTime, psEndTime, string.Empty, tbKeyword.Text, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);

            rpArticleList.DataBind();
        }

        protected void rpArticleList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null when items are recreated from view state on postback, so the fields
            // are only set during an actual data bind.
            if (e.Item.DataItem != null)
            {
                drArticleData = ((System.Data.DataRowView)e.Item.DataItem).Row;
                PostTime = (DateTime)drArticleData["PostTime"];
                PostFile = drArticleData["Name"].ToString();
                PostType = drArticleData["PostType"].ToString();
                PostPath = MyBloggerUrl + "/" + PostType;
                // Posts without a Name use their ID as the file under a yyyy/MM/dd folder. For
                // example, ID 57 of type T becomes MyBloggerUrl/T/yyyy/MM/dd/57 plus
                // ExtensionName.
                if (PostFile == string.Empty)
                {
                    PostFile = drArticleData["ID"].ToString();
                    PostPath += "/" + PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd");
                }
                PostFile += ExtensionName;

                // Each row costs a separate category load, and the cast requires CategoryID to be
                // a non-null int.
                MyCategory = brCategory.LoadData((int)drArticleData["CategoryID"]);
                if (MyCategory != null)
                    CategoryName = MyCategory.DisplayName;
                else
                    CategoryName = "无分类";
            }
        }

        protected void Pager_PageChanged(object src, EventArgs e)
        {
            // The record count is kept because only the page changed, not the filters.
            MyDataBind(false);
        }
    }
}
