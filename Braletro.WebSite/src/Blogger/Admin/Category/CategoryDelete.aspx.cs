/*
 * Deletes one category of a module's content for the current blog and lets the editor choose where
 * its posts go. Page_Load runs on every request. It resolves the module type from the
 * ModuleTypeName parameter and checks that the member's group holds that module's category power
 * bit. On first load it also fills the target list with the blog's other categories plus two fixed
 * choices. btDelete_Click then rereads CategoryID from the request and confirms through
 * IsMyBlogCategory that both the source and the chosen target belong to this blog. It passes both
 * ids to the category rules' Delete and shows a success page with three return links.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Braletro;
using Braletro.Common;
using Braletro.Blog;
using Braletro.Blog.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Common.Exception;
using Caltenix.Web;
using BusinessRules = Braletro.Public.BusinessRules;


namespace Braletro.WebSite.Blogger.Admin.Category
{
    public class CategoryDelete : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected HtmlForm MainForm;
        protected DropDownList ddlMoveToCategory;
        protected Button btDelete;

        /// <summary>
        /// Set in Page_Load on every request, postbacks included, so btDelete_Click and
        /// IsMyBlogCategory can read its TypeName. Page_Load always runs before the click handler.
        /// </summary>
        protected Common.ModuleType MyModuleType;
        /// <summary>
        /// Filled only on first load; on a postback it stays null, so the click handler works from
        /// the ids instead of this object.
        /// </summary>
        protected pbCategory CategoryData;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyModuleType = Common.ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
            // A null module type stops the load here, before the title is built or any power is
            // checked.
            if (MyModuleType == null)
            {
                Common.Web.Handler.Error("系统错误", base.CurrentUrl, base.RedirectUrl, new Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }

            base.MyTitle = "删除" + MyModuleType.DisplayName + "分类";

            //权限检查开始
            bool[] PowerCheckReturn = new MemberGroup().PowerCheck(base.Member.MemberGroupID, new int[1] { MyModuleType.Category_PowerBit });
            // Only one power bit is asked for, so only element 0 of the result is read.
            if (!PowerCheckReturn[0])
            {
                Common.Web.Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl,
                    new Common.Exception.PowerCheck(MyModuleType.Category_PowerBit));
                return;
            }
            //权限检查结束

            #region 页面初始化
            if (!base.IsPostBack)
            {
                // Bounds 1 to int.MaxValue are passed with 0 as the fallback, and the next check
                // treats 0 as an unusable id.
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0); //需要移动的分类ID

                if (CategoryID == 0)
                {
                    Common.Web.Handler.Error("删除分类", base.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : base.RedirectUrl, new Exception("删除的分类ID有误"));
                    return;
                }

                BusinessRules.Category bol = new BusinessRules.Category();
                CategoryData = bol.LoadData(CategoryID);
                if (CategoryData == null)
                {
                    Common.Web.Handler.Error("删除分类", base.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : base.RedirectUrl, new Exception("删除的分类数据不存在"));
                    return;
                }

                // The target choices come from the same query that IsMyBlogCategory runs, so any
                // real category offered here passes that check on postback.
                ddlMoveToCategory.DataSource = bol.LoadDataSet(MyModuleType.TypeName, base.MyBlogData.ID, -1, -1, -1);
                ddlMoveToCategory.DataTextField = "DisplayName";
                ddlMoveToCategory.DataValueField = "ID";
                ddlMoveToCategory.DataBind();

                ddlMoveToCategory.Items.Insert(0, new ListItem("未分类", "0"));
                // Both fixed choices are inserted after DataBind so binding does not clear them
                // and they stay at the top. 0 moves the posts to uncategorized and -1 deletes the
                // posts too, and neither is a category id. The category being deleted is then
                // removed from the list so its posts cannot be moved into itself.
                ddlMoveToCategory.Items.Insert(1, new ListItem("删除分类下的所有日志", "-1"));

                //将当前分类排除在DropDownList之外
                if (ddlMoveToCategory.Items.FindByValue(CategoryData.ID.ToString()) != null)
                    ddlMoveToCategory.Items.Remove(ddlMoveToCategory.Items.FindByValue(CategoryData.ID.ToString()));
            }
            #endregion
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0); //需要移动的分类ID
                // The lower bound of -1 keeps both fixed choices: "delete all posts" arrives as -1
                // and "uncategorized" as 0.
                int MoveToCategory = Caltenix.DataType.Convert.ToInt32(ddlMoveToCategory.SelectedValue, -1, int.MaxValue, 0); //移动到的分类ID

                BusinessRules.Category bol = new BusinessRules.Category();
                // CategoryID comes from the query string and the target from the posted form, so
                // both are matched against this blog's own categories. A target of 0 or -1 skips
                // that check. A failed check throws, so the catch below shows the error page.
                if (!IsMyBlogCategory(bol, CategoryID) || (MoveToCategory > 0 && !IsMyBlogCategory(bol, MoveToCategory)))
                {
                    throw new Exception("删除的分类数据不存在");
                }
                bol.Delete(CategoryID, MoveToCategory);

                string[] TitleText = new string[3];
                string[] TitleUrl = new string[3];

                TitleText[0] = "返回日志分类管理";
                // The link back keeps ModuleTypeName so the manage page opens on the same module.
                TitleUrl[0] = base.MyBloggerUrl + "/Admin/Category/CategoryManage" + base.ExtensionName + "?ModuleTypeName=" + MyModuleType.TypeName;

                TitleText[1] = "返回控制面板";
                TitleUrl[1] = base.MyBloggerUrl + "/Admin/Default" + base.ExtensionName;

                TitleText[2] = "返回博客首页";
                TitleUrl[2] = base.MyBloggerUrl + "/Default" + base.ExtensionName;

                Common.Web.Handler.Succeed("删除日志分类已成功！", TitleText, TitleUrl);
            }
            catch (Exception ex)
            {
                // Every failure, including the ownership throw, is shown with the current page as
                // both source and return address.
                Common.Web.Handler.Error("删除日志分类", base.CurrentUrl, base.CurrentUrl, ex);
            }
        }

        /// <summary>
        /// Reloads the module's category list for this blog and scans the ID column row by row. It
        /// returns true only on an exact match, and false for a null result or one with no tables.
        /// The list is fetched afresh on each call, so the click handler's two checks each run a
        /// query.
        /// </summary>
        private bool IsMyBlogCategory(BusinessRules.Category bol, int CategoryID)
        {
            DataSet MyCategories = bol.LoadDataSet(MyModuleType.TypeName, base.MyBlogData.ID, -1, -1, -1);
            if (MyCategories == null || MyCategories.Tables.Count == 0)
                return false;
            foreach (DataRow dr in MyCategories.Tables[0].Rows)
            {
                if (System.Convert.ToInt32(dr["ID"]) == CategoryID)
                    return true;
            }
            return false;
        }
    }
}
