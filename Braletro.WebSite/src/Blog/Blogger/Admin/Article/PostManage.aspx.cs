/*
 * Lists the current blogger's articles with filters for post type, category, month, state and
 * keyword. On the first request Page_Load fills the four dropdowns, preselects any matching
 * request parameters, then binds. MyDataBind turns the dropdowns into query arguments, including a
 * start and end time for the chosen month. It asks Article for a record count and one page of
 * rows. ItemCreated then works out each row's link path, file name and category name into shared
 * protected fields. Search resets to page 1 and recounts, while paging rebinds without recounting.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Blog.Article.BusinessRules;
using Braletro.Blog.Article.Common.Dictionary;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Common;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Blog.Blogger.Admin.Article {
    public partial class PostManage : Braletro.Blog.Web.PageBase.BloggerAdmin {
        /// <summary>
        /// 当前页显示数据与设置
        /// </summary>
        protected string PostPath = string.Empty, PostFile = string.Empty, PostType = string.Empty, CategoryName = string.Empty;
        /// <summary>
        /// These and the string fields above are overwritten for each repeater item in
        /// rpArticleList_ItemCreated, so they only hold the item being built.
        /// </summary>
        protected DateTime PostTime;
        protected DataRow drArticleData;

        /// <summary>
        /// 局部使用变量
        /// </summary>
        Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();
        /// <summary>
        /// Reused across items and reassigned on every row that has data.
        /// </summary>
        pbCategory MyCategory;

        /// <summary>
        /// 页面加载事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            MyTitle = "日志管理";

            //安全检测
            bool[] powers = new MemberGroup().PowerCheck("Blog", Member.MemberGroupID, new int[] { 5 });
            if (!powers[0]) {
                Handler.Error(MyTitle, Request.RawUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck("Blog", 5));
                // Stops here so a member without power 5 gets no lists and no data.
                return;
            }

            // The lists are filled only on the first request; postbacks keep the user's current
            // choices instead of rebuilding the lists.
            if (!IsPostBack) {
                #region 填充搜索类型
                //填充发博形式项
                this.ddlPostType.DataSource = Braletro.Blog.Article.Common.PostType.LoadDataSet();
                this.ddlPostType.DataTextField = "DisplayName";
                this.ddlPostType.DataValueField = "Name";
                this.ddlPostType.DataBind();
                // The empty value is passed straight through as postType in MyDataBind when no
                // type is chosen.
                ddlPostType.Items.Insert(0, new ListItem("所有类型", ""));

                //检测是否存在ParamsPostType参数
                string PostTypeName = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);
                // A parameter that matches no item leaves the first item selected.
                if (ddlPostType.Items.FindByValue(PostTypeName) != null) {
                    ddlPostType.Items.FindByValue(PostTypeName).Selected = true;
                }

                //填充分类项
                Braletro.Public.BusinessRules.Category brCategory = new Braletro.Public.BusinessRules.Category();
                // The trailing -1 arguments are passed as given; the rows come from the category
                // table for this module name and blog ID.
                this.ddlCategory.DataSource = brCategory.LoadDataSet(
                        "Braletro.Blog.Article", MyBlogData.ID, -1, -1, -1
                    );
                this.ddlCategory.DataTextField = "DisplayName";
                this.ddlCategory.DataValueField = "ID";
                this.ddlCategory.DataBind();
                // MyDataBind reads "-1" as all categories and "0" as uncategorized, since its
                // conversion allows -1 up to Int32.MaxValue and falls back to -1.
                this.ddlCategory.Items.Insert(0, new ListItem("所有分类", "-1"));
                this.ddlCategory.Items.Insert(1, new ListItem("未分类", "0"));

                //检测是否存在ParamsCategoryID参数
                string categoryID = Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty);
                if (this.ddlCategory.Items.FindByValue(categoryID) != null) {
                    // The current selection is cleared first because a DropDownList throws when
                    // more than one item is selected.
                    this.ddlCategory.SelectedItem.Selected = false;
                    this.ddlCategory.Items.FindByValue(categoryID).Selected = true;
                }

                //填充年月项
                this.ddlDate.Items.Insert(0, new ListItem("所有时间", ""));
                // One item is added per month from the blog's creation year through December of
                // the current year. A blog created two years before the current year gets 36
                // items. Values are unpadded, like "year-3".
                for (int i = MyBlogData.AddTime.Year; i <= DateTime.Now.Year; i++) {
                    for (int j = 1; j <= 12; j++) {
                        this.ddlDate.Items.Add(new ListItem(i + "年" + j + "月", i + "-" + j));
                    }
                }
                #endregion

                //填充状态
                this.ddlPostState.DataSource = PostState.Get();
                this.ddlPostState.DataTextField = "value";
                this.ddlPostState.DataValueField = "key";
                this.ddlPostState.DataBind();
                ddlPostState.Items.Insert(0, new ListItem("所有状态", "-1"));

                //检测是否存在ParamsState参数
                string postState = Caltenix.Web.Request.ReadParamsString("PostState", string.Empty);
                // The same clear-then-select step as for the category, since binding already
                // selected the first item.
                if (this.ddlPostState.Items.FindByValue(postState) != null) {
                    this.ddlPostState.SelectedItem.Selected = false;
                    this.ddlPostState.Items.FindByValue(postState).Selected = true;
                }

                //绑定数据
                MyDataBind(true);
            }
        }

        /// <summary>
        /// 按钮搜索数据按钮事件处理
        /// </summary>
        protected void btSelectData_Click(object sender, EventArgs e) {
            // Page 1 is used because new filters may yield fewer pages than the current index.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }

        /// <summary>
        /// 数据绑定函数
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount) {
            //日志类型参数
            int categoryID = Caltenix.DataType.Convert.ToInt32(ddlCategory.SelectedValue, -1, Int32.MaxValue, -1);
            string postType = ddlPostType.SelectedValue;

            //状态参数
            short postState = Caltenix.DataType.Convert.ToInt16(ddlPostState.SelectedValue, -1, Int16.MaxValue, -1);

            //时间查询参数
            string dateTime = ddlDate.SelectedValue;
            // These extreme values leave the time range unbounded when "all time" is chosen.
            DateTime postTimeStart = DateTime.MinValue, postTimeEnd = DateTime.MaxValue;
            if (!string.IsNullOrEmpty(dateTime)) {
                try {
                    string[] arrDateTime = dateTime.Split('-');
                    // Any value not split into exactly two parts keeps the unbounded range.
                    if (arrDateTime.Length == 2) {
                        int year = Caltenix.DataType.Convert.ToInt32(arrDateTime[0], 1, Int32.MaxValue, -1);
                        // A bad year or month becomes -1, which makes DaysInMonth throw
                        // ArgumentOutOfRangeException, handled by the catch below.
                        int month = Caltenix.DataType.Convert.ToInt32(arrDateTime[1], 1, 12, -1);
                        int day = DateTime.DaysInMonth(year, month);
                        // The branches differ only in zero-padding the start month. For month 2 of
                        // a leap year, day is 29 and the end string is "year-2-29 23:59:59".
                        if (month < 10) {
                            postTimeStart = DateTime.Parse(year + "-0" + month + "-01 00:00:00");
                            postTimeEnd = DateTime.Parse(year + "-" + month + "-" + day + " 23:59:59");
                        } else {
                            postTimeStart = DateTime.Parse(year + "-" + month + "-01 00:00:00");
                            postTimeEnd = DateTime.Parse(year + "-" + month + "-" + day + " 23:59:59");
                        }
                    }
                } catch (Exception err) {
                    Handler.Error(
                        "日志管理", Request.RawUrl, Request.RawUrl,
                        new Exception("时间筛选参数格式不正确！", err)
                    );
                    // Returning here skips the query, so the repeater is not rebound.
                    return;
                }
            }

            //载入记录数
            Braletro.Blog.Article.BusinessRules.Article brArticle = new Braletro.Blog.Article.BusinessRules.Article();
            // The count is only reloaded when the filters may have changed; Pager_PageChanged
            // passes false.
            if (ReloadRecordCount) {
                Pager.RecordCount = brArticle.RecordCount(
                    -1, MyBlogData.ID, categoryID, postType, postState, false,
                    postTimeStart, postTimeEnd, string.Empty, tbKeyword.Text
                );
            }

            //载入数据
            this.rpArticleList.DataSource = brArticle.LoadDataSet(
                -1, MyBlogData.ID, categoryID, postType, postState, false,
                postTimeStart, postTimeEnd, string.Empty, tbKeyword.Text,
                (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize
            );
            this.rpArticleList.DataBind();
        }

        /// <summary>
        /// 数据项创建事件
        /// </summary>
        protected void rpArticleList_ItemCreated(object sender, RepeaterItemEventArgs e) {
            // DataItem is null when items are rebuilt from view state on postback, so the fields
            // are only set while binding.
            if (e.Item.DataItem != null) {
                drArticleData = ((DataRowView)e.Item.DataItem).Row;

                PostTime = (DateTime)drArticleData["PostTime"];
                PostFile = drArticleData["Name"].ToString();
                PostType = drArticleData["PostType"].ToString();
                // A post named "x" links to MyBloggerUrl/PostType/x plus ExtensionName. An unnamed
                // post uses its ID under a yyyy/MM/dd folder from PostTime.
                PostPath = MyBloggerUrl + "/" + PostType;
                //未能自定义文件名
                if (PostFile == string.Empty) {
                    PostFile = drArticleData["ID"].ToString();
                    PostPath += "/" + PostTime.ToString("yyyy") + "/" + PostTime.ToString("MM") + "/" + PostTime.ToString("dd");
                }
                PostFile += ExtensionName;

                //获取分类
                MyCategory = brCategory.LoadData((int)drArticleData["CategoryID"]);
                if (MyCategory != null) {
                    CategoryName = MyCategory.DisplayName;
                } else {
                    // Used whenever LoadData returns null, for example when no category exists for
                    // the row's ID.
                    CategoryName = "无分类";
                }
            }
        }

        /// <summary>
        /// 页面改变事件
        /// </summary>
        protected void Pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e) {
            // Filters are reread from the current dropdowns, and the count is kept because only
            // the page changed.
            if (Pager.CurrentPageIndex != e.NewPageIndex) {
                Pager.CurrentPageIndex = e.NewPageIndex;
                MyDataBind(false);
            }
        }
    }
}
