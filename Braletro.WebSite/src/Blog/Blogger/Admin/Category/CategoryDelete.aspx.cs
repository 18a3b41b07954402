/*
 * Shows and carries out the deletion of one blog category. Page_Load resolves the module type from
 * ModuleTypeName and checks power 6 on every request, postbacks included, so MyModuleType is set
 * before btDelete_Click runs. On the first request only, it validates the CategoryID request value
 * and fills a drop-down with destinations for the category's posts. btDelete_Click reads
 * CategoryID from the request again and confirms it is in this blog's category list. It then
 * deletes the category with the chosen destination and shows return links, or the error.
 */
using System;
using System.Web.UI.WebControls;

using Braletro.Common;

using Braletro.Public;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

using Braletro.Blog.Web.PageBase;

using Caltenix.Web;

namespace Braletro.WebSite.Blog.Blogger.Admin.Category
{
    public partial class CategoryDelete : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        #region 变量
        /// <summary>
        /// Resolved from the ModuleTypeName request value on every load; btDelete_Click relies on
        /// it for the category list and the return link.
        /// </summary>
        protected ModuleType MyModuleType;
        /// <summary>
        /// Filled only on the first request and stays null on postback, so the click handler
        /// reloads what it needs instead of reading this.
        /// </summary>
        protected pbCategory CategoryData;
        #endregion


        #region 事件
        protected void Page_Load(object sender, EventArgs e)
        {
            //检查传入的模块类型名称是否合法 并取得模块类型对象
            MyModuleType = ModuleType.Get(Caltenix.Web.Request.ReadParamsString("ModuleTypeName"));
            if (MyModuleType == null)
            {
                Braletro.Common.Web.Handler.Error("系统错误", Request.RawUrl, this.RedirectUrl, new Braletro.Common.Exception.Other("模块不存在,请与系统管理员联系以解决此问题!"));
                return;
            }
            this.MyTitle = "删除" + MyModuleType.DisplayName + "分类";

            //检查用户权限
            MemberGroup brMemberGroup = new MemberGroup();
            // A single power id is requested, and its flag is read at index 0.
            bool[] PowerValue = brMemberGroup.PowerCheck("Blog", this.Member.MemberGroupID, new int[] { 6 });//日志分类管理
            if (PowerValue[0] == false)
            {
                Braletro.Common.Web.Handler.Error(MyTitle, Request.RawUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck("Blog", 6));
                return;
            }


            // The drop-down is built only once; on postback its items and the user's selection
            // come back from view state.
            if (this.IsPostBack == false)
            {
                // Read with range 1 to int.MaxValue and default 0, so the check below treats 0 as
                // a missing or unusable id.
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);
                if (CategoryID == 0)
                {
                    Braletro.Common.Web.Handler.Error("删除分类", Request.RawUrl, this.RedirectUrl, new Exception("删除的分类ID有误"));
                    return;
                }
                Braletro.Public.BusinessRules.Category arCategory = new Braletro.Public.BusinessRules.Category();
                CategoryData = arCategory.LoadData(CategoryID);
                if (CategoryData == null)
                {
                    Braletro.Common.Web.Handler.Error("删除分类", Request.RawUrl, this.RedirectUrl, new Exception("删除的分类数据不存在"));
                    return;
                }

                // The destinations are the current blog's categories of this module type.
                ddlMoveToCategory.DataSource = arCategory.LoadDataSet(MyModuleType.TypeName, MyBlogData.ID, -1, -1, -1);
                ddlMoveToCategory.DataTextField = "DisplayName";
                ddlMoveToCategory.DataValueField = "ID";
                ddlMoveToCategory.DataBind();
                // Two fixed choices go on top: 0 moves the posts to no category, and -1 deletes
                // them along with the category; btDelete_Click passes the chosen value straight to
                // Delete.
                ddlMoveToCategory.Items.Insert(0, new ListItem("未分类", "0"));
                ddlMoveToCategory.Items.Insert(1, new ListItem("删除分类下的所有日志", "-1"));
                // The category being deleted is removed from the destinations, so its posts cannot
                // be moved into itself.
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
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, 0);
                // Range -1 to int.MaxValue keeps both special values, 0 and -1; the default 0 is
                // the no-category choice.
                int NewCategoryID = Caltenix.DataType.Convert.ToInt32(ddlMoveToCategory.SelectedValue, -1, int.MaxValue, 0);

                Braletro.Public.BusinessRules.Category arCategory = new Braletro.Public.BusinessRules.Category();
                System.Data.DataSet dsCategory = arCategory.LoadDataSet(MyModuleType.TypeName, MyBlogData.ID, -1, -1, -1);
                // The id must appear in this blog's own category list; an id of another blog's
                // category, or 0, finds no row and ends in the error below.
                if (dsCategory == null || dsCategory.Tables.Count == 0 || dsCategory.Tables[0].Select("ID=" + CategoryID).Length == 0)
                {
                    throw new Exception("删除的分类数据不存在");
                }
                arCategory.Delete(CategoryID,NewCategoryID);

                // Parallel arrays: the text and the URL at the same index form one return link on
                // the success page.
                string[] ReturnUrlsText = new string[3];
                string[] ReturnUrls = new string[3];
                ReturnUrlsText[0] = "返回日志分类管理";
                ReturnUrls[0] = MyBloggerUrl + "/Admin/Category/CategoryManage" + ExtensionName + "?ModuleTypeName=" + MyModuleType.TypeName;
                ReturnUrlsText[1] = "返回控制面板";
                ReturnUrls[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                ReturnUrlsText[2] = "返回博客首页";
                ReturnUrls[2] = MyBloggerUrl + "/Default" + ExtensionName;

                Braletro.Common.Web.Handler.Succeed("删除日志分类已成功！", ReturnUrlsText, ReturnUrls);
            }
            catch (Exception ex)
            {
                // The current URL is passed for both URL arguments here, while Page_Load passes
                // RedirectUrl.
                Braletro.Common.Web.Handler.Error("删除日志分类", Request.RawUrl, Request.RawUrl, ex);
            }
        }
        #endregion
    }
}
