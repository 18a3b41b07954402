/*
 * Lists a blogger's categories for one module type, one page at a time. Page_Load finds the module
 * type from the ModuleTypeName request parameter, builds the title from its display name and
 * checks that module's category power bit. MyDataBind then counts and loads the current blog's
 * categories through the category business rules into the repeater, and the pager's page-change
 * event binds it again.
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
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;

namespace Braletro.WebSite.Blogger.Admin.Category
{
    public class CategoryManage : BloggerAdmin
    {
        protected HtmlForm MainForm;
        protected Repeater rpCategoryList;
        protected Wuqi.Webdiyer.AspNetPager Pager;
        protected ModuleType MyModuleType;

        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs on every request, so MyModuleType is already set when Pager_PageChanged
            // runs on a postback.
            MyModuleType = ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
            if (MyModuleType == null) { Handler.Error("系统错误", CurrentUrl, RedirectUrl, new Other("模块不存在,请与系统管理员联系以解决此问题!")); return; }
            else { MyTitle = MyModuleType.DisplayName + "分类管理"; }

            if (!new MemberGroup().PowerCheck(Member.MemberGroupID, MyModuleType.Category_PowerBit)[0])
            {
                //非栏目管理员
                Handler.Error(this.MyTitle, base.CurrentUrl, base.RedirectUrl, new PowerCheck(MyModuleType.Category_PowerBit));
                return;
            }
            if (!IsPostBack)
            {
                MyDataBind(true);
            }
        }
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Public.BusinessRules.Category br = new Braletro.Public.BusinessRules.Category();
            // The count query is needed only on the first load; page changes keep the pager's
            // existing RecordCount.
            if (ReloadRecordCount)
            {
                Pager.RecordCount = br.RecordCount(MyModuleType.TypeName, MyBlogData.ID, -1);
            }
            // The offset comes from the page index, which starts at 1: page 3 with a page size of
            // 20 skips 40 rows and takes the next 20.
            rpCategoryList.DataSource = br.LoadDataSet(MyModuleType.TypeName, MyBlogData.ID, -1, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpCategoryList.DataBind();
        }

        protected void Pager_PageChanged(Object src, EventArgs e)
        {
            MyDataBind(false);
        }
    }
}
