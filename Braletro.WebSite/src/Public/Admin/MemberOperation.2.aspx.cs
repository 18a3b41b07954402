/*
 * Lets an administrator delete a batch of members or move them to another member group, depending
 * on the Action query value. The first load validates the action and, for a move, the target
 * group. It then parses the comma-separated MemberID list, binds those members to the repeater and
 * attaches a confirm prompt to the button. On click, the member IDs come from the checked repeater
 * rows rather than the query string, the power for that action is checked, and then the business
 * rule runs. While each row is created, rpMemberList_ItemCreated fills drMyData and MyMemberGroup
 * with that row's data.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Public.Admin
{
    public class MemberOperation : Braletro.Public.Web.PageBase.PublicAdmin
    {
        /// <summary>
        /// Together with drMyData, this holds only the row being created and is overwritten for
        /// each repeater item.
        /// </summary>
        protected pbMemberGroup MyMemberGroup;
        protected DataRow drMyData;
        /// <summary>
        /// A single instance is shared by every row lookup in rpMemberList_ItemCreated.
        /// </summary>
        protected MemberGroup brMemberGroup = new MemberGroup();
        public string ActionText;
        protected Repeater rpMemberList;
        protected Button btEnter;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // ToLower lets the action match regardless of case, for example "Delete" or
                // "DELETE".
                string _Action = Caltenix.Web.Request.ReadParamsString("Action").ToLower();
                if (_Action == "delete")
                {
                    MyTitle = "删除会员";
                    ActionText = "删除";
                    btEnter.Attributes.Add("onclick", "return confirm('您是否确定要删除这些会员吗？');");
                }
                else if (_Action == "membergroupmove")
                {
                    // An absent or unusable ID falls back to -1, and the page stops with an error
                    // unless the group lookup returns a group.
                    int _MoveToMemberGroupID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("MoveToMemberGroupID"), 1, int.MaxValue, -1);
                    MemberGroup mybusGroup = new MemberGroup();
                    pbMemberGroup MoveToMemberGroupData = mybusGroup.LoadData(_MoveToMemberGroupID);
                    if (MoveToMemberGroupData == null)
                    {
                        Handler.Error("会员管理", CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("目标会员组不存在！"));
                        return;
                    }
                    MyTitle = "移动会员组";
                    ActionText = "移动至会员组：" + MoveToMemberGroupData.Name;
                    btEnter.Attributes.Add("onclick", "return confirm('您是否确定要移动这些会员到新的会员组？');");
                }
                else
                {
                    Handler.Error("会员管理", CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("未知的操作请求！"));
                    return;
                }

                string MemberID = Caltenix.Web.Request.ReadParamsString("MemberID");
                // Only the length of the parsed array is checked here, and an empty result stops
                // the page before anything is bound.
                int[] myMemberID = Convert.ToInt32(MemberID.Split(','), 1, int.MaxValue, 0);
                if (myMemberID.Length < 1)
                {
                    Handler.Error(MyTitle, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("MemberID错误！"));
                    return;
                }

                Braletro.Public.BusinessRules.Member mybus = new Braletro.Public.BusinessRules.Member();
                rpMemberList.DataSource = mybus.LoadDataSet(myMemberID);
                rpMemberList.DataBind();
            }
        }
        protected void btEnter_Click(object sender, EventArgs e)
        {
            try
            {
                string _Action = Caltenix.Web.Request.ReadParamsString("Action").ToLower();
                string _MemberID = "";
                // Rows that lack either control, or whose checkbox is unchecked, are skipped. The
                // IDs of the remaining rows are joined with commas and the trailing comma is
                // trimmed afterwards.
                foreach (RepeaterItem ri in rpMemberList.Items)
                {
                    if (ri.FindControl("cbxSelect") != null && ((CheckBox)ri.FindControl("cbxSelect")).Checked && ri.FindControl("lbID") != null)
                    {
                        _MemberID += ((Label)ri.FindControl("lbID")).Text + ",";
                    }
                }
                _MemberID = _MemberID.TrimEnd(',');

                // If no row is checked, _MemberID is "" and Split returns an array holding one
                // empty string.
                int[] myMemberID = Convert.ToInt32(_MemberID.Split(','), 1, int.MaxValue, -1);

                Braletro.Public.BusinessRules.Member mybus = new Braletro.Public.BusinessRules.Member();
                // The action is read from the query string again, so the postback URL must still
                // carry Action. Permissions are checked here, per action, right before the change
                // is made.
                if (_Action == "delete")
                {
                    MyTitle = "删除会员";
                    if (!(new MemberGroup()).PowerCheck(AdminMember.MemberGroupID, (int)PublicEnums.Power.DeleteMember)[0])
                    {
                        Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck((int)PublicEnums.Power.DeleteMember));
                        return;
                    }
                    mybus.Delete(myMemberID);
                }
                else if (_Action == "membergroupmove")
                {
                    MyTitle = "移动会员组";
                    if (!(new MemberGroup()).PowerCheck(AdminMember.MemberGroupID, (int)PublicEnums.Power.MoveMemberToOtherGroup)[0])
                    {
                        Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck((int)PublicEnums.Power.MoveMemberToOtherGroup));
                        return;
                    }
                    // The target group is read from the query again and is not reloaded here,
                    // unlike in Page_Load.
                    int _MoveToMemberGroupID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("MoveToMemberGroupID"), 1, int.MaxValue, -1);
                    mybus.MemberGroupChange(_MoveToMemberGroupID, myMemberID);
                }
                else
                {
                    // An unknown action stops here before any member is changed.
                    Handler.Error("Trackback" + ActionText, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("未知的操作请求！"));
                    return;
                }
                Handler.Succeed(
                    MyTitle + "成功！",
                    new string[] { "返回会员管理", "返回公共框架管理首页" },
                    new string[] { AppUrl + "/Admin/Member/MemberManage" + ExtensionName, AppUrl + "/Admin/Default"+ExtensionName }
                    );
            }
            catch (Exception ex)
            {
                // If the exception comes before an action branch sets MyTitle, the error uses
                // whatever title was set earlier.
                Handler.Error(MyTitle, CurrentUrl, CurrentUrl, ex);
            }
        }
        /// <summary>
        /// When the repeater is rebuilt from view state on postback, DataItem is null, so no group
        /// lookup runs. The (int) cast needs MemberGroupID to be stored as an int in the row.
        /// </summary>
        protected void rpMemberList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drMyData = ((DataRowView)e.Item.DataItem).Row;
                MyMemberGroup = brMemberGroup.LoadData((int)drMyData["MemberGroupID"]);
            }
        }
    }
}
