/*
 * Admin page that lists a blog's categories for one module type, one page at a time. Page_Load
 * finds the module type from the ModuleTypeName request parameter, then checks the member group's
 * permission bit for that module's categories. If either step fails, it hands off to the shared
 * error handler and stops. On first load the list is bound with a fresh record count. Later page
 * changes rebind only the current page's rows and keep the count already on the pager. MyDataBind
 * reads MyModuleType, so it depends on Page_Load having found a module first.
 */
namespace Braletro.WebSite.Blog.Blogger.Admin.Category
{
    #region using namespaces

    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Braletro.Blog.Web.PageBase;

    using Caltenix.Web;

    using Wuqi.Webdiyer;
    
    using Braletro.Common;
    using Braletro.Common.Exception;
    using Braletro.Public.BusinessRules;
    using Braletro.Public.Common;

    #endregion

    public class CategoryManage : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        #region 变量定义

        /// <summary>
        /// Set from the request on every load; null means the name matched no module type.
        /// </summary>
        protected ModuleType MyModuleType;
        protected Repeater rpCategoryList;
        protected AspNetPager Pager;

        #endregion

        #region 事件处理

        protected void Page_Load(object sender, EventArgs e)
        {
            //加载模块
            MyModuleType = ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
            if (MyModuleType == null)
            {
                Common.Web.Handler.Error(
                    "系统错误"
                    , Request.RawUrl
                    , RedirectUrl
                    , new Other("模块不存在,请与系统管理员联系以解决此问题!")
                    );
                // Returning here keeps the code below from reading DisplayName on a null module
                // type.
                return;
            }
            MyTitle = MyModuleType.DisplayName + "分类管理";

            //权限检查
            MemberGroup brMemberGroup = new MemberGroup();
            bool[] PowerResult = brMemberGroup.PowerCheck(
                AppSetting.SysType_Blog,
                Member.MemberGroupID,
                MyModuleType.Category_PowerBit
                );
            // Only the first element of the result is used as the allow or deny flag.
            if (!(bool)PowerResult[0])
            {
                Common.Web.Handler.Error(
                    MyTitle,
                    Request.RawUrl,
                    RedirectUrl,
                    new PowerCheck(AppSetting.SysType_Blog, MyModuleType.Category_PowerBit)
                    );
                return;
            }

            // Only the first request binds here; postbacks from paging rebind through
            // Pager_PageChanged.
            if (!IsPostBack)
            {
                MyDataBind(true);
            }
        }

        /// <summary>
        /// True recounts all matching categories for the pager, while false keeps the existing
        /// RecordCount. Rows start at offset (CurrentPageIndex - 1) * PageSize, so page 3 with a
        /// page size of 10 reads 10 rows from row 20.
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Category brCategory = new Category();

            //重绑数据总数
            if (ReloadRecordCount)
            {
                //绑定数据总数
                Pager.RecordCount = brCategory.RecordCount(MyModuleType.TypeName, MyBlogData.ID, -1);
            }

            //绑定
            rpCategoryList.DataSource = brCategory.LoadDataSet(MyModuleType.TypeName, MyBlogData.ID, -1, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpCategoryList.DataBind();
        }

        protected void Pager_PageChanged(object src, PageChangedEventArgs e)
        {
            // Skips the database reload when the requested page is already the current one.
            if(Pager.CurrentPageIndex != e.NewPageIndex)
            {
                Pager.CurrentPageIndex = e.NewPageIndex;

                // Passes false because moving to another page does not change the total count.
                MyDataBind(false);
            }
        }
        #endregion
    }
}
