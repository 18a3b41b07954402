/*
 * Deletes a member group, passing along a second group chosen from a dropdown. Each request
 * requires power 94 for the admin member. The first request wires a confirm prompt onto the
 * button, loads the group named by GroupID and fills the dropdown with every other group. The
 * click then hands both IDs to MemberGroup.Delete and shows two success links, or reports any
 * exception through Handler.Error.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Public.Admin
{
    /// <summary>
    /// 删除会员组
    /// </summary>
    public class GroupDelete : PublicAdmin
    {
        protected System.Web.UI.WebControls.DropDownList ddlMoveToGroupID;
        protected System.Web.UI.WebControls.Button btDelete;
        protected pbMemberGroup GroupEntity;

        /// <summary>
        /// 页面初始化事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "删除会员组";
            //权限检查
            MemberGroup rMemberGroup = new MemberGroup();
            if (!rMemberGroup.PowerCheck(base.AdminMember.MemberGroupID, new int[1] { 94 })[0])
            {
                Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, new PowerCheck(94));
                return;
            }
            //准备删除过程
            if (!base.IsPostBack)
            {
                // Cancelling the confirm dialog makes the handler return false, so the form is not
                // submitted.
                btDelete.Attributes.Add("onclick", "return confirm('您是否确定要删除这个会员组？');");
                int inGroupID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GroupID", string.Empty), 1, int.MaxValue, 0);
                GroupEntity = rMemberGroup.LoadData(inGroupID);
                // Returning here leaves the dropdown unbound, so no target group is offered when
                // the group is missing.
                if (GroupEntity == null) { Handler.Error(base.MyTitle, base.CurrentUrl, base.CurrentUrl, new Braletro.Common.Exception.Other("会员组不存在!")); return; }
                //获得全部数据
                ddlMoveToGroupID.DataSource = rMemberGroup.LoadDataSet(-1, -1, -1);
                ddlMoveToGroupID.DataTextField = "Name";
                ddlMoveToGroupID.DataValueField = "ID";
                ddlMoveToGroupID.DataBind();
                // Removes the group being deleted from the choices; with groups 1, 2 and 3 and
                // GroupID 2, only 1 and 3 remain.
                if (ddlMoveToGroupID.Items.FindByValue(GroupEntity.ID.ToString()) != null) { ddlMoveToGroupID.Items.Remove(ddlMoveToGroupID.Items.FindByValue(GroupEntity.ID.ToString())); }
            }
        }

        /// <summary>
        /// btDelete按钮的Click事件
        /// </summary>
        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                //执行删除过程
                int inGroupID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GroupID", string.Empty), 1, int.MaxValue, 0);
                int inNewGroupID = Caltenix.DataType.Convert.ToInt32(ddlMoveToGroupID.SelectedValue, 1, int.MaxValue, 0);
                MemberGroup rMemberGroup = new MemberGroup();
                // The second argument is the group picked in the dropdown; exceptions from Delete
                // go to the catch below.
                rMemberGroup.Delete(inGroupID, inNewGroupID);
                string[] sLinkName = new string[2];
                string[] sLinkUrl = new string[2];
                sLinkName[0] = "返回会员组管理";
                sLinkUrl[0] = AppUrl + "/Admin/Member/GroupManage" + ExtensionName;
                sLinkName[1] = "返回公共框架管理首页";
                sLinkUrl[1] = AppUrl + "/Admin/Default" + ExtensionName;
                Handler.Succeed(base.MyTitle + "成功!", sLinkName, sLinkUrl);
            }
            catch (System.Exception ex) { Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, ex); }
        }
    }
}
