/*
 * Deletes a member group, with the admin choosing another group that is passed to Delete as the
 * target. Page_Load checks PowerCheck code 94 on every request. On first load it also adds a
 * confirm prompt to btDelete, loads the group named by the GroupID request parameter, and fills
 * ddlMoveToGroupID from LoadDataSet without that group. btDelete_Click reads GroupID again from
 * the request and the target from the list, then calls MemberGroup.Delete and shows return links.
 */
using System;
using System.Web.UI.WebControls;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Caltenix;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Public.Admin
{
    /// <summary>
    /// GroupDelete 删除会员组
    /// </summary>
    public class GroupDelete : Braletro.Public.Web.PageBase.PublicAdmin
    {
        protected System.Web.UI.WebControls.DropDownList ddlMoveToGroupID;
        protected System.Web.UI.WebControls.Button btDelete;

        /// <summary>
        /// 会员组实体类
        /// </summary>
        protected pbMemberGroup GroupEntity;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "删除会员组";

            Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
            int Gid = this.AdminMember.MemberGroupID;
            bool[] PowerCheck = brMemberGroup.PowerCheck(Gid, new int[] { 94 });
            if (!PowerCheck[0])
            {
                Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(94));
                return;
            }

            if (!IsPostBack)
            {
                // The onclick handler returns the confirm result, so choosing Cancel stops the
                // postback and btDelete_Click does not run.
                this.btDelete.Attributes.Add("onclick", "return confirm('您是否确定要删除这个会员组？');");
                int GroupID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GroupID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Public.BusinessRules.MemberGroup brGroup = new Braletro.Public.BusinessRules.MemberGroup();
                this.GroupEntity = brGroup.LoadData(GroupID);
                // A null entity means no group was loaded for that ID, so the page reports it and
                // returns before filling the list.
                if (GroupEntity == null)
                {
                    Handler.Error(this.MyTitle, this.CurrentUrl, this.CurrentUrl, new Braletro.Common.Exception.Other("会员组不存在!"));
                    return;
                }
                ddlMoveToGroupID.DataSource = brGroup.LoadDataSet((short)-1, -1, -1);
                ddlMoveToGroupID.DataTextField = "Name";
                ddlMoveToGroupID.DataValueField = "ID";
                ddlMoveToGroupID.DataBind();
                // The group being deleted is removed from the choices so it cannot be picked as
                // its own target. FindByValue gives null when the ID is not in the list, which is
                // why the check comes first.
                if (ddlMoveToGroupID.Items.FindByValue(this.GroupEntity.ID.ToString()) != null)
                {
                    ddlMoveToGroupID.Items.Remove(ddlMoveToGroupID.Items.FindByValue(this.GroupEntity.ID.ToString()));
                }
            }
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // GroupID is read from the request again because GroupEntity is set only on first
                // load, so it is still null on the postback that runs this handler.
                int GroupID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GroupID", string.Empty), 1, int.MaxValue, 0);
                // The selected value is a group ID, because DataValueField was set to ID when the
                // list was bound.
                int MoveToGroupID = Caltenix.DataType.Convert.ToInt32(this.ddlMoveToGroupID.SelectedValue, 1, int.MaxValue, 0);

                Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                brMemberGroup.Delete(GroupID, MoveToGroupID);
                string[] NameList = new string[2];
                string[] UrlList = new string[2];
                NameList[0] = "返回会员组管理";
                UrlList[0] = this.AppUrl + "/Admin/Member/GroupManage" + this.ExtensionName + "";
                NameList[1] = "返回公共框架管理首页";
                UrlList[1] = this.AppUrl + "/Admin/Default" + this.ExtensionName + "";
                Handler.Succeed(this.MyTitle + "成功!", NameList, UrlList);
            }
            catch (Exception exc)
            {
                // A failure here passes RedirectUrl, while the not-found case in Page_Load passes
                // CurrentUrl.
                Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, exc);
            }
        }
    }
}
