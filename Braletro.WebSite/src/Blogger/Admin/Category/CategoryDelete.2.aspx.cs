/*
 * Deletes one blog category of a chosen module type and decides what happens to the posts in it.
 * Page_Load resolves the module type from the query string and checks the member group's category
 * power on every request. On the first load it also validates and loads the category, then fills
 * the target list. btDelete_Click re-reads the category ID, confirms through IsMyBlogCategory that
 * both it and any positive target belong to the current blog, and passes both IDs to the business
 * rule's Delete. Because Page_Load runs before the click handler, MyModuleType is already set when
 * the handler and IsMyBlogCategory use its TypeName.
 */
using System;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Article.Common;
using Braletro.Article.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blogger.Admin.Category
{
    public class CategoryDelete : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected System.Web.UI.WebControls.DropDownList ddlMoveToCategory;
        protected System.Web.UI.WebControls.Button btDelete;
        protected ModuleType MyModuleType;
        /// <summary>
        /// Assigned only on the first, non-postback load, so it stays null while btDelete_Click
        /// runs.
        /// </summary>
        protected pbCategory CategoryData;
        protected void Page_Load(object sender, EventArgs e)
        {
            MyModuleType = ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
            if (MyModuleType == null)
            {
                Handler.Error("系统错误", CurrentUrl, RedirectUrl, new Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }

            MyTitle = "删除" + MyModuleType.DisplayName + "分类";

            // The check runs on every request, postbacks included, and only the first element of
            // the returned array decides access.
            if (!(new MemberGroup()).PowerCheck(Member.MemberGroupID, MyModuleType.Category_PowerBit)[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(MyModuleType.Category_PowerBit));
                return;
            }
            if (!IsPostBack)
            {
                // The call gets the range 1 to int.MaxValue and 0 as its fallback, and the next
                // check treats 0 as a missing or invalid ID.
                int _CategoryID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID"), 1, int.MaxValue, 0);
                if (_CategoryID == 0)
                {
                    Handler.Error("删除分类", CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("删除的分类ID有误"));
                    return;
                }
                Braletro.Public.BusinessRules.Category mybus = new Braletro.Public.BusinessRules.Category();
                CategoryData = mybus.LoadData(_CategoryID);
                if (CategoryData == null)
                {
                    Handler.Error("删除分类", CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("删除的分类数据不存在"));
                    return;
                }
                // This is the same query IsMyBlogCategory runs, so the listed targets match the
                // ones the click handler accepts.
                ddlMoveToCategory.DataSource = mybus.LoadDataSet(MyModuleType.TypeName, MyBlogData.ID, -1, -1, -1);
                ddlMoveToCategory.DataTextField = "DisplayName";
                ddlMoveToCategory.DataValueField = "ID";
                ddlMoveToCategory.DataBind();
                // The special entries are inserted after DataBind so binding does not replace
                // them: value 0 means uncategorised and value -1 means delete every post in the
                // category.
                ddlMoveToCategory.Items.Insert(0, new System.Web.UI.WebControls.ListItem("未分类", "0"));
                ddlMoveToCategory.Items.Insert(1, new System.Web.UI.WebControls.ListItem("删除分类下的所有日志", "-1"));
                // The category being deleted is dropped from its own target list, so its posts
                // cannot be moved into itself.
                if (ddlMoveToCategory.Items.FindByValue(CategoryData.ID.ToString()) != null)
                {
                    ddlMoveToCategory.Items.Remove(ddlMoveToCategory.Items.FindByValue(CategoryData.ID.ToString()));
                }
            }
        }
        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The ID is read from the request again instead of from CategoryData, which is
                // null on postback, so it is checked again below.
                int _CategoryID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID"), 1, int.MaxValue, 0);
                // The lower bound -1 keeps the delete-all choice, and the fallback 0 is the
                // uncategorised value.
                int _MoveToCategoryID = Convert.ToInt32(ddlMoveToCategory.SelectedValue, -1, int.MaxValue, 0);

                Braletro.Public.BusinessRules.Category mybus = new Braletro.Public.BusinessRules.Category();
                // Only a positive target gets the ownership check. For example, target 7 must
                // appear in this blog's list, while 0 and -1 are the special entries and skip the
                // lookup.
                if (!IsMyBlogCategory(mybus, _CategoryID) || (_MoveToCategoryID > 0 && !IsMyBlogCategory(mybus, _MoveToCategoryID)))
                {
                    // Throwing routes this rejection through the same catch block as any failure
                    // from Delete.
                    throw new Exception("删除的分类数据不存在");
                }
                mybus.Delete(_CategoryID, _MoveToCategoryID);

                Handler.Succeed(
                    "删除日志分类已成功！",
                    new string[] { "返回日志分类管理", "返回控制面板", "返回博客首页" },
                    new string[] { MyBloggerUrl + "/Admin/Category/CategoryManage" + ExtensionName + "?ModuleTypeName=" + MyModuleType.TypeName, MyBloggerUrl + "/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName }
                    );
            }
            catch (Exception ex)
            {
                Handler.Error("删除日志分类", CurrentUrl, CurrentUrl, ex);
            }
        }

        /// <summary>
        /// Loads this blog's categories of the current module type again and scans the rows one by
        /// one for the ID. A null DataSet or one without tables means the ID is rejected, and each
        /// call runs a fresh query.
        /// </summary>
        private bool IsMyBlogCategory(Braletro.Public.BusinessRules.Category mybus, int CategoryID)
        {
            System.Data.DataSet MyCategories = mybus.LoadDataSet(MyModuleType.TypeName, MyBlogData.ID, -1, -1, -1);
            if (MyCategories == null || MyCategories.Tables.Count == 0)
                return false;
            foreach (System.Data.DataRow dr in MyCategories.Tables[0].Rows)
            {
                if (System.Convert.ToInt32(dr["ID"]) == CategoryID)
                    return true;
            }
            return false;
        }
    }
}
