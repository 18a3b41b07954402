/*
 * Admin page that, once the member's group passes the Blog_Skin_Manage permission check, applies a
 * requested system skin change and then lists the system skins in a paged repeater. Page_Load runs
 * the permission check first and stops at the error page if it fails. It then calls UpdateSkin on
 * every request, and binds the list only on the first load. Paging events rebind without
 * recounting records.
 */
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Caltenix.DataType;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;

using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Blog.BusinessRules;

namespace Braletro.WebSite.Blog.Admin
{
    public class SySkinManage : Braletro.Blog.Web.PageBase.BlogAdmin
    {
        protected Repeater rpSkins;
        /// <summary>
        /// Pager supplies the page index and page size that MyDataBind uses to slice the skin list.
        /// </summary>
        protected Wuqi.Webdiyer.AspNetPager Pager;

        /// <summary>
        /// 页面初始化是事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //设定页面Title
            this.MyTitle = "系统皮肤设置";

            #region 判断会员是否具有该页面的访问权限

            MemberGroup brMemberGroup = new MemberGroup();
            // PowerCheck returns a bool array, and only its first element is read here as the
            // allow or deny flag.
            bool[] reVal = brMemberGroup.PowerCheck(
                this.AdminMember.MemberGroupID, (int)Braletro.Public.MemberGroup.Power.Blog_Skin_Manage);
            if (!reVal[0])
            {
                Handler.Error(
                    this.MyTitle, this.CurrentUrl, this.RedirectUrl, new PowerCheck((int)Braletro.Public.MemberGroup.Power.Blog_Skin_Manage));
                return;
            }
            #endregion 判断会员是否具有该页面的访问权限

            // Runs on postbacks too, so a request carrying Action=useskin is handled before any
            // listing is bound.
            this.UpdateSkin();

            if (!IsPostBack)
            {
                this.MyDataBind(true);
            }
        }
        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="ReloadRecordCount">重载记录数与否的标志变量</param>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            Skin brSkin = new Skin();
            // The flag is set before both RecordCount and LodaDataSet, so the count and the page
            // rows come from the same query setting.
            brSkin.SySkin = true;
            if (ReloadRecordCount)
            {
                this.Pager.RecordCount = brSkin.RecordCount();
            }
            // Offset is (CurrentPageIndex - 1) * PageSize, which treats the index as 1-based. For
            // example, page 3 with a size of 10 starts at row 20 and reads 10 rows.
            this.rpSkins.DataSource = brSkin.LodaDataSet((this.Pager.CurrentPageIndex - 1) * this.Pager.PageSize, this.Pager.PageSize);
            this.rpSkins.DataBind();

        }
        /// <summary>
        /// 分页控件页改变事件
        /// </summary>
        protected void Pager_PageChanged(Object src, EventArgs e)
        {
            //每次点击分页控件时要重新复制数据
            this.MyDataBind(false);
        }

        private void UpdateSkin()
        {
            // Lowercasing lets "UseSkin" match as well. A missing Action defaults to an empty
            // string and skips the update.
            if (Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower() == "useskin")
            {
                #region 启用皮肤
                try
                {
                    // A missing SkinPath reads as an empty string and is passed to Config.Update
                    // unchanged.
                    string MyPath = Caltenix.Web.Request.ReadParamsString("SkinPath", string.Empty);
                    Braletro.Common.Config.Update("SySkin", MyPath);

                    Handler.Succeed(
                        "修改系统皮肤成功！",
                        new string[] { "返回系统皮肤设置", "返回博客管理首页" },
                        new string[] { this.AppUrl + "/Admin/SySkinManage" + this.ExtensionName, this.AppUrl + "/Admin/Default" + this.ExtensionName });
                }
                catch (Exception ex)
                {
                    // Any exception thrown by the config update or by the success handler is
                    // reported here instead of escaping the page.
                    Handler.Error("修改系统皮肤", this.CurrentUrl, this.RedirectUrl, ex);
                }
                #endregion 启用皮肤
            }
        }
    }
}
