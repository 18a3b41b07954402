/*
 * Admin page that shows one member group's settings and permission tree for editing and saves the
 * edited values. Page_Load first requires the signed-in admin to hold permission 93, then, on the
 * first request only, loads the group named by the GroupID request parameter, fills the form and
 * builds the tree. tvPowerListBind reads the loaded GroupData, so it must run after a successful
 * load. On postback, btSave_Click reads GroupID again, converts the numeric boxes, packs the
 * checked tree nodes into a permission string and passes everything to MemberGroup.Update.
 */
using System;
using Caltenix;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web;
using System.Web.UI.WebControls;

namespace Braletro.WebSite.Public.Admin
{
    public class GroupEdit : Braletro.Public.Web.PageBase.PublicAdmin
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
        protected TreeView tvPowerList;
        protected Button btSave;
        /// <summary>
        /// Set only during the first, non-postback load; each request gets a new page instance, so
        /// it is null when btSave_Click runs.
        /// </summary>
        private pbMemberGroup GroupData;

        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "修改会员组设置";
            // Runs on every request, postbacks included, so saving is gated too; PowerCheck takes
            // an array of powers and index 0 is the result for 93.
            if (!new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(base.AdminMember.MemberGroupID, new int[] { 93 })[0]) { Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, new Braletro.Common.Exception.PowerCheck(93)); return; }
            if (!base.IsPostBack)
            {
                // btSave_Click repeats this conversion, so the save writes back to the group named
                // in the URL.
                int GroupID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GroupID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                this.GroupData = brMemberGroup.LoadData(GroupID);
                // Returning here matters because tvPowerListBind dereferences GroupData.
                if (this.GroupData == null) { Handler.Error(base.MyTitle, base.CurrentUrl, base.CurrentUrl, new Other("会员组不存在!")); return; }

                this.tbName.Text = GroupData.Name;
                this.tbDescription.Text = GroupData.Description;
                this.tbOnlineIcon.Text = GroupData.OnlineIcon;
                this.cbxOnlineShow.Checked = GroupData.OnlineShow;
                this.tbUploadFileType.Text = GroupData.UploadFileType;
                this.tbUploadMaxSize.Text = GroupData.UploadMaxSize.ToString();
                this.tbUploadMaxNumOfDay.Text = GroupData.UploadMaxNumOfDay.ToString();
                this.tbEditTimeOut.Text = GroupData.EditTimeOut.ToString();
                this.tbEditShowTimeOut.Text = GroupData.EditShowTimeOut.ToString();

                this.tvPowerListBind();
            }
        }

        private void tvPowerListBind()
        {
            // Clearing first keeps a repeated bind from duplicating nodes.
            this.tvPowerList.Nodes.Clear();
            System.Data.DataTable dt = Braletro.Common.PowerList.LoadDataSet().Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int PowerBit = (int)dt.Rows[i]["PowerBit"];
                TreeNode CurNode = new TreeNode();
                CurNode.Value = dt.Rows[i]["PowerBit"].ToString();
                CurNode.Text = dt.Rows[i]["Name"].ToString();
                CurNode.ToolTip = dt.Rows[i]["Description"].ToString();
                // PowerList is a character string indexed by PowerBit, with '1' meaning granted:
                // for "0101", bit 3 is checked, and bit 5 is past the end, so it stays unchecked.
                if (this.GroupData.PowerList.Length > PowerBit && this.GroupData.PowerList[PowerBit] == '1') { CurNode.Checked = true; }
                CurNode.SelectAction = TreeNodeSelectAction.Expand;

                // A child is attached by searching the existing roots for its parent's value, so a
                // parent row must appear before its children in the table.
                if ((int)dt.Rows[i]["ParentPower"] != 0)
                {
                    bool IncreaseNode = false;
                    for (int t = 0; t < this.tvPowerList.Nodes.Count; t++)
                    {
                        IncreaseNode = Caltenix.Web.ControlHelper.TreeView.IncreaseNode(this.tvPowerList.Nodes[t], CurNode, dt.Rows[i]["ParentPower"].ToString());
                        if (IncreaseNode) { break; }
                    }
                }
                else
                { this.tvPowerList.Nodes.Add(CurNode); }
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                int GroupID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("GroupID", string.Empty), 1, int.MaxValue, 0);
                // The lower bound of -1 lets these four limits accept -1 as well as non-negative
                // values.
                int UploadMaxSize = Caltenix.DataType.Convert.ToInt32(this.tbUploadMaxSize.Text, -1, int.MaxValue, 0);
                short UploadMaxNumOfDay = Caltenix.DataType.Convert.ToInt16(this.tbUploadMaxNumOfDay.Text, -1, short.MaxValue, 0);
                short EditTimeOut = Caltenix.DataType.Convert.ToInt16(this.tbEditTimeOut.Text, -1, short.MaxValue, 0);
                short EditShowTimeOut = Caltenix.DataType.Convert.ToInt16(this.tbEditShowTimeOut.Text, -1, short.MaxValue, 0);
                // Rebuilds the permission string from the nodes' checked state after the postback.
                string PowerList = Braletro.Public.Web.Helper.GetPowerList(this.tvPowerList.Nodes);

                Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                brMemberGroup.Update(GroupID, this.tbName.Text, this.tbDescription.Text, this.cbxOnlineShow.Checked, this.tbOnlineIcon.Text, this.tbUploadFileType.Text, UploadMaxSize, UploadMaxNumOfDay, EditTimeOut, EditShowTimeOut, PowerList);

                // The two captions pair by position with the two URLs.
                Handler.Succeed(base.MyTitle + "成功!", new string[] { "返回会员组管理", "返回公共框架管理首页" }, new string[] { base.AppUrl + "/Admin/Member/GroupManage" + base.ExtensionName, base.AppUrl + "/Admin/Default" + base.ExtensionName });
            }
            catch (System.Exception Exp)
            { Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, Exp); }
        }
    }
}
