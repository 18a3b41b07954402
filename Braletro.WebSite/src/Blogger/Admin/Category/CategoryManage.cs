/*
 * Lists the current blog's categories for one module, chosen by the ModuleTypeName request
 * parameter, one pager page at a time. Page_Load stops with an error page when the module is
 * unknown or the member group lacks the module's Category_PowerBit. It binds only on first load;
 * later page changes rebind through Pager_PageChanged.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blogger.Admin.Category
{
    public class CategoryManage : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected HtmlForm MainForm;
        protected Repeater rpCategoryList;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected Braletro.Common.ModuleType MyModuleType;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            //分类管理,模块用相应获取
            MyModuleType = Braletro.Common.ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
            if (MyModuleType == null)
            {
                Common.Web.Handler.Error("系统错误",CurrentUrl,RedirectUrl, new Braletro.Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }

            MyTitle = MyModuleType.DisplayName + "分类管理";

            // PowerCheck returns an array, and only its first element decides access here.
            bool[] MemberPower = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(Member.MemberGroupID, MyModuleType.Category_PowerBit);
            if (!MemberPower[0])
            {
                Common.Web.Handler.Error(MyTitle,CurrentUrl,RedirectUrl, new Common.Exception.PowerCheck(MyModuleType.Category_PowerBit));
                return;
            }

            if (!IsPostBack)
            {
                MyDataBind(true);
            }
        }
        protected void MyDataBind(bool ReloadRecordCount)
        {
            var bll = new Braletro.Public.BusinessRules.Category();
            // The total is counted only when asked for. Page changes pass false and keep the count
            // set on first load.
            if (ReloadRecordCount)
            { this.Pager.RecordCount = bll.RecordCount(MyModuleType.TypeName, MyBlogData.ID, -1); }
            // CurrentPageIndex starts at 1, so page 3 with PageSize 10 gives offset 20 and fetches
            // the next 10 rows.
            rpCategoryList.DataSource = bll.LoadDataSet(MyModuleType.TypeName, MyBlogData.ID, -1, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpCategoryList.DataBind();
        }
        protected void Pager_PageChanged(object src, EventArgs e)
        {
            MyDataBind(false);
        }
    }
}
