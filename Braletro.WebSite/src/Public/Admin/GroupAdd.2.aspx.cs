/*
 * Admin page that creates a member group, with its upload and edit limits and a set of permissions
 * chosen from a tree. Page_Load first checks that the admin's group holds permission 92 and stops
 * with an error if it does not. On the first request it builds the permission tree from PowerList
 * rows. Saving converts the numeric text boxes, turns the tree into a power list string through
 * Helper.GetPowerList and adds the group, then offers two return links.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Caltenix.Web.ControlHelper;

using Braletro.Public.Web.PageBase;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Common;
using Braletro.Public.BusinessRules;
using Braletro.Public.Web;

namespace Braletro.WebSite.Public.Admin
{
    public class GroupAdd : PublicAdmin
    {
        protected System.Web.UI.WebControls.TextBox tbName;
        protected System.Web.UI.WebControls.TextBox tbOnlineIcon;
        protected System.Web.UI.WebControls.CheckBox cbxOnlineShow;
        protected System.Web.UI.WebControls.TextBox tbUploadFileType;
        protected System.Web.UI.WebControls.TextBox tbUploadMaxSize;
        protected System.Web.UI.WebControls.TextBox tbUploadMaxNumOfDay;
        protected System.Web.UI.WebControls.TextBox tbEditTimeOut;
        protected System.Web.UI.WebControls.TextBox tbEditShowTimeOut;
        protected System.Web.UI.WebControls.TextBox tbDescription;
        protected System.Web.UI.WebControls.TreeView tvPowerList;
        protected System.Web.UI.WebControls.Button btSave;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "添加会员组";

            Braletro.Public.BusinessRules.MemberGroup privateMG = new Braletro.Public.BusinessRules.MemberGroup();

            int MemberGroupID = AdminMember.MemberGroupID;
            bool[] PowerChack = privateMG.PowerCheck(MemberGroupID, 92);
            // Without this permission the error is raised and the tree is never built.
            if (!PowerChack[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(92));
                return;
            }

            // The tree is built only on the first request, so on postback the nodes keep the state
            // restored from view state, which btSave_Click reads.
            if (!this.IsPostBack)
            {
                tvPowerListBind();
            }
        }

        /// <summary>
        /// Rows whose ParentPower is 0 become root nodes. Any other row is handed to IncreaseNode
        /// with each root in turn, stopping at the first call that returns true. A child is placed
        /// only through those calls, so its parent's node must already be in the tree when its row
        /// is reached, which means parents must come before their children in the table.
        /// </summary>
        private void tvPowerListBind()
        {
            tvPowerList.Nodes.Clear();
            DataTable myDataTable = Braletro.Common.PowerList.LoadDataSet().Tables[0];

            for (int i=0;i<myDataTable.Rows.Count;i++)
            {
                int tempPowerBit = (int)myDataTable.Rows[i]["PowerBit"];
                TreeNode myTreeNode = new TreeNode();

                myTreeNode.Value = myDataTable.Rows[i]["PowerBit"].ToString();
                myTreeNode.Text = myDataTable.Rows[i]["Name"].ToString();
                myTreeNode.ToolTip = myDataTable.Rows[i]["Description"].ToString();
                // Selecting a node expands it rather than causing a postback.
                myTreeNode.SelectAction = TreeNodeSelectAction.Expand;

                if ((int)myDataTable.Rows[i]["ParentPower"]!=0)
                {
                    bool Have = false;

                    for (int j = 0; j < tvPowerList.Nodes.Count; j++)
                    {
                        Have = Caltenix.Web.ControlHelper.TreeView.IncreaseNode(tvPowerList.Nodes[j], myTreeNode, myDataTable.Rows[i]["ParentPower"].ToString());
                        if (Have)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    tvPowerList.Nodes.Add(myTreeNode);
                }
            }
        }

        // 保存资料
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Each limit is given a range starting at -1; the three time and count limits are
                // parsed as 16-bit values, so they are capped at Int16.MaxValue.
                int UploadMaxSize = Caltenix.DataType.Convert.ToInt32(tbUploadMaxSize.Text, -1, Int32.MaxValue, 0);
                short UploadMaxNumOfDay = Caltenix.DataType.Convert.ToInt16(tbUploadMaxNumOfDay.Text, -1, Int16.MaxValue, 0);
                short EditTimeOut = Caltenix.DataType.Convert.ToInt16(tbEditTimeOut.Text, -1, Int16.MaxValue, 0);
                short EditShowTimeOut = Caltenix.DataType.Convert.ToInt16(tbEditShowTimeOut.Text, -1, Int16.MaxValue, 0);

                // The permissions are taken from the tree's current node state, so the tree must
                // have been built and restored before this runs.
                string PowerList = Helper.GetPowerList(tvPowerList.Nodes);

                Braletro.Public.BusinessRules.MemberGroup privateMG = new Braletro.Public.BusinessRules.MemberGroup();
                privateMG.Add(tbName.Text, tbDescription.Text,
                    cbxOnlineShow.Checked, tbOnlineIcon.Text, tbUploadFileType.Text, UploadMaxSize, 
                    UploadMaxNumOfDay, EditTimeOut, EditShowTimeOut, PowerList);

                // Each return label pairs by index with the URL in reUrl.
                string[] reUrlName = { "返回会员组管理", "返回公共框架管理首页" };
                string[] reUrl = { AppUrl + "/Admin/Member/GroupManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName };
                Handler.Succeed(MyTitle + "成功!", reUrlName, reUrl);
            }
            catch (System.Exception err)
            {
                // Failures return to the redirect URL through Handler, and no group is reported as
                // added.
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, err);
            }
        }
    }
}
