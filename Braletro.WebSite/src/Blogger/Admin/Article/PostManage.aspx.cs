/*
 * Lists the current blog's posts in a paged repeater, filtered by type, category, month, state and
 * keyword. Page_Load checks the member's article-management power. On the first request it fills
 * the four drop-downs, preselects type, category and state from request parameters, and binds.
 * MyDataBind turns the selected filters into a category ID, type string, state number and
 * begin/end time, then asks the article rules for the total count and one page of rows. As each
 * repeater item is created, page fields are filled from its row with the post's URL parts and
 * category name.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Braletro.Common;
using Braletro.Article.BusinessRules;
using Braletro.Article.Common;
using Braletro.Common.Web;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Braletro.Common.BusinessRules;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Blog.Web.PageBase;
using Caltenix.DataType;
using Caltenix.Utility;
namespace Braletro.WebSite.Blogger.Admin.Article
{
    public class PostManage : BloggerAdmin
    {
        /// <summary>
        /// These fields are set for each row in rpArticleList_ItemCreated and overwritten by the
        /// next row, so they hold one item's values only while that item is being bound.
        /// </summary>
        protected DataRow drArticleData;    //记录数据源
        protected string PostPath;          //文章根路径
        protected string PostFile;          //文章静态文件名
        protected string PostType;          //文章类型
        protected string CategoryName;      //分类名称
        protected DateTime PostTime;        //文章发表时间
        /// <summary>
        /// Shared by the category drop-down load and the per-row category lookup.
        /// </summary>
        Category brCategory = new Category();
        Braletro.Public.Entity.pbCategory MyCategory;
        protected HtmlForm MainForm;
        protected DropDownList ddlPostType;
        protected DropDownList ddlCategory;
        protected DropDownList ddlDate;
        protected DropDownList ddlPostState;
        protected TextBox tbKeyword;
        protected Button btSelectData;
        protected Repeater rpArticleList;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected void Page_Load( object sender, EventArgs e )
        {
            MyTitle = "日志管理";
            // This check also runs on postbacks, so the search button and paging pass through it
            // first; only the first element of the returned array is tested.
            if ( new Braletro.Public.BusinessRules.MemberGroup().PowerCheck( Member.MemberGroupID, Power.PowerMemBlogArticleManage )[ 0 ] == false )
            {
                Handler.Error( MyTitle, CurrentUrl, RedirectUrl, new PowerCheck( Power.PowerMemBlogArticleManage ) );
            }
            if ( !IsPostBack )
            {
                //绑定日志类型下拉列表
                ddlPostType.DataSource = ArticleType.LoadDataSet();
                ddlPostType.DataTextField = "DisplayName";
                ddlPostType.DataValueField = "Name";
                ddlPostType.DataBind();
                // An empty value means no type filter; MyDataBind passes it on unchanged as the
                // type string.
                ddlPostType.Items.Insert( 0, new ListItem( "所有类型", "" ) );
                string PostType = Request.ReadParamsString( "PostType", String.Empty );
                // FindByValue returns null for a missing or unknown parameter, so a bad PostType
                // leaves the default item selected.
                if ( ddlPostType.Items.FindByValue( PostType ) != null )
                {
                    ddlPostType.Items.FindByValue( PostType ).Selected = true;
                }
                //绑定分类下拉列表
                ddlCategory.DataSource = brCategory.LoadDataSet( "Braletro.Article", MyBlogData.ID, -1, -1, -1 );
                ddlCategory.DataTextField = "DisplayName";
                ddlCategory.DataValueField = "ID";
                ddlCategory.DataBind();
                // -1 means all categories and 0 means uncategorised; both are inserted ahead of
                // the real category IDs.
                ddlCategory.Items.Insert( 0, new ListItem( "所有分类", "-1" ) );
                ddlCategory.Items.Insert( 1, new ListItem( "未分类", "0" ) );
                string CategoryID = Request.ReadParamsString( "CategoryID", String.Empty );
                if ( ddlCategory.Items.FindByValue( CategoryID ) != null )
                {
                    // The default selection is cleared first because DropDownList refuses to
                    // render with more than one item selected.
                    ddlCategory.SelectedItem.Selected = false;
                    ddlCategory.Items.FindByValue( CategoryID ).Selected = true;
                }
                //绑定所有年月下拉列表
                ddlDate.Items.Insert( 0, new ListItem( "所有时间", "" ) );
                // Adds one entry per month from the blog's creation year through the current year,
                // including months not yet reached. Each value is the year, a hyphen and the
                // unpadded month, the format MyDataBind splits. Unlike the other lists, this one
                // is not preselected from the request.
                for ( int Year = MyBlogData.AddTime.Year; Year <= DateTime.Now.Year; Year++ )
                {
                    for ( int Month = 1; Month <= 12; Month++ )
                    {
                        ddlDate.Items.Add( new ListItem( Year + "年" + Month + "月", Year + "-" + Month ) );
                    }
                }
                //绑定日志状态下拉列表
                ddlPostState.DataSource = Dictionary.PostState.Get();
                ddlPostState.DataTextField = "value";
                ddlPostState.DataValueField = "key";
                ddlPostState.DataBind();
                // -1 means any state.
                ddlPostState.Items.Insert( 0, new ListItem( "所有状态", "-1" ) );
                string PostState = Request.ReadParamsString( "PostState", String.Empty );
                if ( ddlPostState.Items.FindByValue( PostState ) != null )
                {
                    ddlPostState.SelectedItem.Selected = false;
                    ddlPostState.Items.FindByValue( PostState ).Selected = true;
                }
                // Passing true makes the pager's record count be computed on first load.
                MyDataBind( true );
            }
        }
        protected void btSelectData_Click( object sender, EventArgs e )
        {
            // New filters can change the result count, so paging restarts at page one and the
            // count is reloaded.
            Pager.CurrentPageIndex = 1;
            MyDataBind( true );
        }
        protected void MyDataBind( bool ReloadRecordCount )
        {
            //分类ID列表
            int CategoryID = Caltenix.DataType.Convert.ToInt32( ddlCategory.SelectedValue, -1, Int32.MaxValue, -1 );
            //日志类型列表
            string PostType = ddlPostType.SelectedValue;
            //日志状态列表
            short PostState = Caltenix.DataType.Convert.ToInt16( ddlPostState.SelectedValue, -1, Int16.MaxValue, -1 );

            string BeginAndEndTime = ddlDate.SelectedValue;

            DateTime BeginTime = DateTime.MinValue;
            DateTime EndTime = DateTime.MaxValue;
            // An empty value leaves the range as MinValue to MaxValue, which means no date filter.
            if ( !String.IsNullOrEmpty( BeginAndEndTime ) )
            {
                try
                {
                    string[] AryBeginAndEndTime = BeginAndEndTime.Split( '-' );
                    // A value without exactly one hyphen also leaves the range open.
                    if ( AryBeginAndEndTime.Length == 2 )
                    {
                        int year = Caltenix.DataType.Convert.ToInt32( AryBeginAndEndTime[ 0 ], 1, Int32.MaxValue, -1 );
                        int month = Caltenix.DataType.Convert.ToInt32( AryBeginAndEndTime[ 1 ], 1, 12, -1 );
                        // The month's last day closes the range. For example, month 2 of a leap
                        // year gives 29, so BeginTime is the 1st at 00:00:00 and EndTime the 29th
                        // at 23:59:59.
                        int day = DateTime.DaysInMonth( year, month );
                        // Both branches build the same range; only the begin string's month
                        // padding differs, and DateTime.Parse accepts either.
                        if ( month < 10 )
                        {
                            BeginTime = DateTime.Parse( year + "-0" + month + "-01 00:00:00" );
                            EndTime = DateTime.Parse( year + "-" + month + "-" + day + " 23:59:59" );
                        }
                        else
                        {
                            BeginTime = DateTime.Parse( year + "-" + month + "-01 00:00:00" );
                            EndTime = DateTime.Parse( year + "-" + month + "-" + day + " 23:59:59" );
                        }
                    }
                }
                catch ( Exception ex )
                {
                    // Any parse or DaysInMonth failure is reported here, and the return skips
                    // binding.
                    Handler.Error( "日志管理", CurrentUrl, CurrentUrl, new Exception( "时间筛选参数格式不正确！", ex ) );
                    return;
                }
            }
            //实例化日志业务逻辑
            Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();
            // Paging reuses the count from the last reload; only first load and a new search
            // recount.
            if ( ReloadRecordCount )
            {
                // These filter arguments must match the page query that follows, or the pager's
                // page count will not fit the rows shown. That query skips (CurrentPageIndex - 1)
                // * PageSize rows, so page 3 at 20 per page skips 40 and takes 20.
                Pager.RecordCount = brArticle.RecordCount( -1, MyBlogData.ID, CategoryID, PostType, PostState, false, BeginTime, EndTime, String.Empty, tbKeyword.Text );
            }
            //绑定数据源
            rpArticleList.DataSource = brArticle.LoadDataSet( -1, MyBlogData.ID, CategoryID, PostType, PostState, false, BeginTime, EndTime, String.Empty, tbKeyword.Text, ( Pager.CurrentPageIndex - 1 ) * Pager.PageSize, Pager.PageSize );
            rpArticleList.DataBind();
        }
        /// <summary>
        /// 日志列表项创建时执行
        /// </summary>
        protected void rpArticleList_ItemCreated( object sender, RepeaterItemEventArgs e )
        {
            // DataItem is set only while the repeater is binding; items rebuilt from view state on
            // postback have none, and the fields stay untouched. ItemCreated is raised before the
            // item's children are bound, so the fields hold this row's values when its binding
            // expressions run.
            if ( e.Item.DataItem != null )
            {
                //获取日志记录
                drArticleData = ( (DataRowView)e.Item.DataItem ).Row;
                PostTime = (DateTime)drArticleData[ "PostTime" ];
                PostFile = drArticleData[ "Name" ].ToString();
                PostType = drArticleData[ "PostType" ].ToString();
                PostPath = MyBloggerUrl + "/" + PostType;
                // A post without a static file name falls back to its ID under a year/month/day
                // folder. For example, ID 57 gives MyBloggerUrl/PostType/yyyy/MM/dd/57 followed by
                // ExtensionName.
                if ( PostFile == String.Empty )
                {
                    PostFile = drArticleData[ "ID" ].ToString();
                    PostPath += "/" + PostTime.ToString( "yyyy" ) + "/" + PostTime.ToString( "MM" ) + "/" + PostTime.ToString( "dd" );
                }
                PostFile += ExtensionName;
                // One category lookup is made per row, and a null result is shown as having no
                // category.
                MyCategory = brCategory.LoadData( (int)drArticleData[ "CategoryID" ] );
                if ( MyCategory != null )
                {
                    CategoryName = MyCategory.DisplayName;
                }
                else
                {
                    CategoryName = "无分类";
                }
            }
        }
        protected void Pager_PageChanged( object src, EventArgs e )
        {
            // The pager has already set CurrentPageIndex, so only this page's rows are reloaded
            // and the count is kept.
            MyDataBind( false );
        }

    }
}
