/*
 * Edits a member group's settings and the set of powers it grants. Page_Load requires the Edit
 * power for member groups on every request. On the first GET it also loads the group from the
 * GroupID request parameter, fills the text boxes and builds the power tree with the group's
 * granted powers checked. btSave_Click reads the posted values and turns the checked tree nodes
 * into a power string with Helper.GetPowerList. It then writes everything through
 * MemberGroup.Update.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Caltenix.DataType;
using Caltenix.Web;
using Caltenix.Web.ControlHelper;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web;
using Braletro.Public.Web.PageBase;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Public.Admin
{
    public class GroupEdit : PublicAdmin
    {
        protected TextBox tbName;
        protected TextBox tbOnlineIcon;
        protected CheckBox cbxOnlineShow;
        protected TextBox tbUploadFileType;
        protected TextBox tbUploadMaxSize;
        protected TextBox tbUploadMaxNumOfDay;
        protected TextBox tbEditTimeOut;
        protected TextBox tbEditShowTimeOut;
        protected TextBox tbDescription;
        protected System.Web.UI.WebControls.TreeView tvPowerList;
        protected Button btSave;

        /// <summary>
        /// Only the first GET fills this field. tvPowerListBind reads it, so the tree can only be
        /// built after the group has been loaded.
        /// </summary>
        private pbMemberGroup GroupData;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "修改会员组设置";

            MemberGroup brMemberGroup = new MemberGroup();
            // This check runs on postbacks as well, not only on the first load. Only one power is
            // requested, so only the first element of the result is consulted.
            if (!brMemberGroup.PowerCheck(AdminMember.MemberGroupID, new int[] { (int)PowerList.Public.MemberGroupManage.Edit })[0])
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(PowerList.Public.MemberGroupManage.Edit));
                return;
            }

            if (!IsPostBack)
            {
                int groupID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GroupID", string.Empty), 1, int.MaxValue, 0);
                MemberGroup brGroup = new MemberGroup();
                GroupData = brGroup.LoadData(groupID);
                if (GroupData == null)
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, CurrentUrl, new Braletro.Common.Exception.Other("会员组不存在!"));
                    return;
                }

                tbName.Text = GroupData.Name;
                tbDescription.Text = GroupData.Description;
                tbOnlineIcon.Text = GroupData.OnlineIcon;
                cbxOnlineShow.Checked = GroupData.OnlineShow;
                tbUploadFileType.Text = GroupData.UploadFileType;
                tbUploadMaxSize.Text = GroupData.UploadMaxSize.ToString();
                tbUploadMaxNumOfDay.Text = GroupData.UploadMaxNumOfDay.ToString();
                tbEditTimeOut.Text = GroupData.EditTimeOut.ToString();
                tbEditShowTimeOut.Text = GroupData.EditShowTimeOut.ToString();
                tvPowerListBind();
            }
        }

        /// <summary>
        /// Rebuilds the tree from the power table. Each row becomes a node whose value is its
        /// PowerBit, and the node is checked when the group's PowerList string has '1' at position
        /// PowerBit - 1.
        /// </summary>
        private void tvPowerListBind()
        {
            tvPowerList.Nodes.Clear();
            DataTable dt = PowerList.LoadDataSet().Tables[0];
            TreeNode newNode;
            bool OK;
            int pb;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                pb = (int)dt.Rows[i]["PowerBit"];
                newNode = new TreeNode();
                newNode.Value = dt.Rows[i]["PowerBit"].ToString();
                newNode.Text = dt.Rows[i]["Name"].ToString();
                newNode.ToolTip = dt.Rows[i]["Description"].ToString();
                // The length test keeps the index inside the string. With PowerList "0110",
                // PowerBit 2 reads index 1 ('1', checked), while PowerBit 5 exceeds length 4 and
                // stays unchecked.
                if (GroupData.PowerList.Length >= pb && GroupData.PowerList[pb - 1] == '1')
                {
                    newNode.Checked = true;
                }
                // Clicking a node's text expands it instead of raising a select postback.
                newNode.SelectAction = TreeNodeSelectAction.Expand;
                if ((int)dt.Rows[i]["ParentPower"] != 0)
                {
                    OK = false;
                    // The loop stops at the first root for which IncreaseNode returns true, and if
                    // none does, the node is not added. Roots are added as rows are read, so only
                    // nodes from earlier rows can be reached.
                    for (int j = 0; j < tvPowerList.Nodes.Count; j++)
                    {
                        OK = Caltenix.Web.ControlHelper.TreeView.IncreaseNode(tvPowerList.Nodes[j], newNode, dt.Rows[i]["ParentPower"].ToString());
                        if (OK)
                            break;
                    }
                }
                else
                {
                    tvPowerList.Nodes.Add(newNode);
                }
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                int groupID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GroupID", string.Empty), 1, int.MaxValue, 0);
                int UploadMaxSize = Convert.ToInt32(tbUploadMaxSize.Text, -1, int.MaxValue, 0);
                short UploadMaxNumOfDay = Convert.ToInt16(tbUploadMaxNumOfDay.Text, -1, short.MaxValue, 0);
                short EditTimeOut = Convert.ToInt16(tbEditTimeOut.Text, -1, short.MaxValue, 0);
                short EditShowTimeOut = Convert.ToInt16(tbEditShowTimeOut.Text, -1, short.MaxValue, 0);
                // The tree is bound only on the first load, so its checked state here is what the
                // user posted back.
                string powerList = Helper.GetPowerList(tvPowerList.Nodes);

                MemberGroup brMemberGroup = new MemberGroup();
                brMemberGroup.Update(groupID,
                    tbName.Text,
                    tbDescription.Text,
                    cbxOnlineShow.Checked,
                    tbOnlineIcon.Text,
                    tbUploadFileType.Text,
                    UploadMaxSize,
                    UploadMaxNumOfDay,
                    EditTimeOut,
                    EditShowTimeOut,
                    powerList);

                string[] urlTitle = new string[2] { "返回会员组管理", "返回公共框架管理首页" };
                string[] urlLink = new string[2] { AppUrl + "/Admin/Member/GroupManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName };
                Braletro.Common.Web.Handler.Succeed(MyTitle + "成功!", urlTitle, urlLink);
            }
            catch (Exception ex)
            {
                // Save errors return to RedirectUrl, while a missing group on load returns to
                // CurrentUrl.
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, ex);
            }
        }
    }
}
