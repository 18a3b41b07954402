/*
 * Lets an administrator who holds the add-group power create a member group. Page_Load checks that
 * power first and stops on an error page when it is missing. On the first request it fills a tree
 * with the power list. On save, btSave_Click reads the numeric limits and passes the tree to
 * Helper.GetPowerList to build the power string. It then adds the group and shows a success page
 * with two links back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.ControlHelper;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Common.Helper;
using Caltenix.DataType;
using Braletro.Public.Web;

namespace Braletro.WebSite.Public.Admin
{
    /// <summary>
    /// 添加会员组页面
    /// </summary>
    public class GroupAdd : Braletro.Public.Web.PageBase.PublicAdmin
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


        protected void Page_Load(object sender, System.EventArgs e)
        {
            MyTitle = "添加会员组";

            // Only the first flag returned by PowerCheck decides access here.
            bool[] HasPower = new MemberGroup().PowerCheck(AdminMember.MemberGroupID,
                (int)PowerObject.MemberGroup_Add);
            if (!HasPower[0])
            {
                Handler.Error(MyTitle,
                    CurrentUrl,
                    RedirectUrl,
                    new Braletro.Common.Exception.PowerCheck((int)PowerObject.MemberGroup_Add));
                // Returning here skips binding the tree once the error has been reported.
                return;
            }
            if (!IsPostBack)
            {
                // Binding only on the first request lets the tree come back from view state on
                // postback, so the save handler works with the nodes the user saw.
                tvPowerListBind();
            }
        }
        private void tvPowerListBind()
        {
            // Clearing first keeps a repeated call from doubling the nodes.
            tvPowerList.Nodes.Clear();
            DataTable dt = PowerList.LoadDataSet().Tables[0];
            TreeNode tn;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int PowerBit = (int)dt.Rows[i]["PowerBit"];
                tn = new TreeNode();
                tn.Value = dt.Rows[i]["PowerBit"].ToString();
                tn.Text = dt.Rows[i]["Name"].ToString();
                tn.ToolTip = dt.Rows[i]["Description"].ToString();
                tn.SelectAction = TreeNodeSelectAction.Expand;
                // Rows with ParentPower 0 become root nodes. Every other row must be attached
                // under a node already in the tree.
                if ((int)dt.Rows[i]["ParentPower"] != 0)
                {
                    // 继续属于其之前的节点
                    bool IncreaseOK = false;
                    // 从根节点开始查找
                    for (int j = 0; j < tvPowerList.Nodes.Count; j++)
                    {
                        // Each root is offered the new node together with the ParentPower text,
                        // and the search stops at the first root for which IncreaseNode reports
                        // success. If no root accepts it, the node is never added. A node can only
                        // land under nodes already placed, so the row order of the table matters.
                        IncreaseOK = Caltenix.Web.ControlHelper.TreeView.IncreaseNode(
                            tvPowerList.Nodes[j], tn,
                            dt.Rows[i]["ParentPower"].ToString());
                        if (IncreaseOK)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    tvPowerList.Nodes.Add(tn);
                }
            }
        }
        protected void btSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Any exception from these conversions, from building the power string or from Add
                // is caught below and reported on the error page.
                int UploadMaxSize = Caltenix.DataType.Convert.ToInt32(tbUploadMaxSize.Text, -1, int.MaxValue, 0);
                short UploadMaxNumOfDay = Caltenix.DataType.Convert.ToInt16(tbUploadMaxNumOfDay.Text, -1, short.MaxValue, 0);
                short EditTimeOut = Caltenix.DataType.Convert.ToInt16(tbEditTimeOut.Text, -1, short.MaxValue, 0);
                short EditShowTimeOut = Caltenix.DataType.Convert.ToInt16(tbEditShowTimeOut.Text, -1, short.MaxValue, 0);
                // The whole tree built in tvPowerListBind is handed to Helper.GetPowerList, and
                // the string it produces is stored with the group.
                string PowerList = Helper.GetPowerList(tvPowerList.Nodes);

                MemberGroup mg = new MemberGroup();
                mg.Add(tbName.Text, tbDescription.Text, cbxOnlineShow.Checked, tbOnlineIcon.Text,
                    tbUploadFileType.Text, UploadMaxSize, UploadMaxNumOfDay, EditTimeOut, EditShowTimeOut,
                    PowerList);

                // The two arrays pair by index: each name is the link text for the URL at the same
                // position.
                string[] RedirectName = new string[2];
                string[] RedirectUrl = new string[2];
                RedirectName[0] = "返回会员组管理";
                RedirectUrl[0] = AppUrl + "/Admin/Member/GroupManage" + ExtensionName;
                RedirectName[1] = "返回公共框架管理首页";
                RedirectUrl[1] = AppUrl + "/Admin/Default" + ExtensionName;
                Handler.Succeed(MyTitle + "成功!", RedirectName, RedirectUrl);
            }
            catch (Exception er)
            {
                // RedirectUrl here is the page's own member, not the local array declared inside
                // the try block, which is out of scope in this catch.
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, er);
                return;
            }
        }
    }
}
