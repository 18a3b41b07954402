/*
 * Admin list of member groups with paging, allowed only for members holding right 91. MyDataBind
 * counts the groups and loads one page of them with the same -1 argument. The select button
 * returns to page 1 and recounts, while a page change reloads only the rows.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Public.Web.PageBase;//公共页面基类
using Braletro.Common.Web;
using Braletro.Public.Entity;//公共实体
using Wuqi.Webdiyer;
using Braletro.Common;
using Caltenix;

using Caltenix.DataType;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using System.Data.SqlClient;
using Braletro.Common.Dictionary;
using Braletro.Common.Helper;

using Caltenix.Web;

namespace Braletro.WebSite.Public.Admin
{
    public partial class GroupManage : Braletro.Public.Web.PageBase.PublicAdmin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "会员组管理";

            #region 管理权限验证

            MemberGroup bMemberGroup = new MemberGroup();
            // One flag per requested right; index 0 is right 91.
            bool[] bRight = bMemberGroup.PowerCheck(AdminMember.MemberGroupID, new int[] { 91 });
            if (!bRight[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(91));
                return;
            }

            #endregion

            if (!IsPostBack)
            {
                //分页信息
                Pager.PageSize = AppSetting.AdminDataPageSize;

                MyDataBind(true);
            }
        }

        protected void btSelectData_Click(object sender, EventArgs e)
        {
            // Paging restarts at page 1 before a fresh count.
            Pager.CurrentPageIndex = 1;
            MyDataBind(true);
        }


        protected void Pager_PageChanged(object src, EventArgs e)
        {
            MyDataBind(false);
        }

        protected void MyDataBind(bool ReloadRecordCount)
        {
            Braletro.Public.BusinessRules.MemberGroup bMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
            if (ReloadRecordCount)
            {
                // The count is only refreshed when asked for; page changes reuse the stored total.
                Pager.RecordCount = bMemberGroup.RecordCount(-1);
            }

            // The offset is (page - 1) * size: page 2 with a size of 15 starts at row 15.
            rpGroupList.DataSource = bMemberGroup.LoadDataSet(-1, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);            
            rpGroupList.DataBind();
        }
    }
}
