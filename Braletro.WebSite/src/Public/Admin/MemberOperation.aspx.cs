/*
 * Confirms and runs a bulk action on members picked from the member list: either deletion or a
 * move to another member group. The Action and MemberID query parameters drive it. On first load,
 * Page_Load sets the title, the confirmation prompt and ActionText for the action, then binds the
 * listed members to the repeater. As each row is created, that member's group is loaded. On
 * postback, btEnter_Click collects the ids of rows that are still ticked, checks the
 * administrator's power for the action, and calls Delete or MemberGroupChange with the whole id
 * array.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Braletro;
using Braletro.Common;
using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Common.Exception;
using BusinessRules = Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Public.Admin
{
    public class MemberOperation : PublicAdmin
    {
        protected Repeater rpMemberList;
        protected Button btEnter;

        /// <summary>
        /// Set only during the first load, to describe the chosen action on the page.
        /// </summary>
        public string ActionText; //操作的文本描述

        /// <summary>
        /// One rules object is shared by all repeater rows, so ItemCreated does not create a new
        /// one per member.
        /// </summary>
        protected BusinessRules.MemberGroup brMemberGroup = new BusinessRules.MemberGroup();
        protected pbMemberGroup MyMemberGroup;
        /// <summary>
        /// Both hold the member row and its group for the row being created; each new row
        /// overwrites them.
        /// </summary>
        protected DataRow drMyData;

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 页面初始化
            if (!base.IsPostBack)
            {
                // Lowercased so that, for example, Delete and DELETE both match.
                string Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();
                if (Action == "delete")
                {
                    base.MyTitle = "删除会员";
                    ActionText = "删除";

                    // The browser confirmation runs before the postback; cancelling it keeps the
                    // click from reaching btEnter_Click.
                    btEnter.Attributes.Add("onclick", "return confirm('您是否确定要删除这些会员吗？');");
                }
                else if (Action == "membergroupmove")
                {
                    // The target group is loaded here only to check it and show its name. The
                    // click handler reads the same parameter again.
                    int MoveToMemberGroupID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("MoveToMemberGroupID", string.Empty), 1, int.MaxValue, -1);

                    BusinessRules.MemberGroup bol = new BusinessRules.MemberGroup();
                    pbMemberGroup MemberGroupData = bol.LoadData(MoveToMemberGroupID);
                    if (MemberGroupData == null)
                    {
                        Common.Web.Handler.Error("会员管理", base.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : base.RedirectUrl, new Exception("目标会员组不存在！"));
                        return;
                    }

                    base.MyTitle = "移动会员组";
                    ActionText = "移动至会员组：" + MemberGroupData.Name;

                    btEnter.Attributes.Add("onclick", "return confirm('您是否确定要移动这些会员到新的会员组？');");
                }
                else
                {
                    Common.Web.Handler.Error("会员管理", base.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : base.RedirectUrl, new Exception("未知的操作请求！"));
                    return;
                }

                //初始会员数据
                int[] MemberID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("MemberID", string.Empty).Split(','), 1, int.MaxValue, 0);
                // MemberID is a comma list: "3,7,12" splits into three strings, each converted
                // within 1 to int.MaxValue. An empty result stops the page here.
                if (MemberID.Length < 1)
                {
                    Common.Web.Handler.Error(base.MyTitle, base.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : base.RedirectUrl, new Exception("MemberID错误！"));
                    return;
                }

                BusinessRules.Member bol1 = new BusinessRules.Member();
                // The whole id array is passed to LoadDataSet at once.
                rpMemberList.DataSource = bol1.LoadDataSet(MemberID);
                rpMemberList.DataBind();
            }
            #endregion
        }

        protected void btEnter_Click(object sender, EventArgs e)
        {
            try
            {
                #region 操作检查
                string Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();

                string MemberIDs = string.Empty;

                // Ids are taken from the rendered rows, not the query string, so members the
                // administrator unticked are left out. Rows lacking either control are skipped.
                foreach (RepeaterItem MyItem in rpMemberList.Items)
                {
                    if (MyItem.FindControl("cbxSelect") != null && ((CheckBox)MyItem.FindControl("cbxSelect")).Checked
                        && MyItem.FindControl("lbID") != null)
                    {
                        MemberIDs += ((Label)MyItem.FindControl("lbID")).Text + ",";
                    }
                }

                // Ticking ids 3 and 7 builds "3,7," and the trim gives "3,7". With nothing ticked
                // the string stays empty, and the page stops with an error.
                MemberIDs = MemberIDs.TrimEnd(',');
                if (MemberIDs.Length < 1)
                {
                    Common.Web.Handler.Error(base.MyTitle, base.CurrentUrl, base.CurrentUrl, new Exception("MemberID错误！"));
                    return;
                }

                int[] MemberID = Caltenix.DataType.Convert.ToInt32(MemberIDs.Split(','), 1, int.MaxValue, -1);

                BusinessRules.Member bol = new BusinessRules.Member();

                if (Action == "delete")
                {
                    base.MyTitle = "删除会员";

                    // The power is checked for AdminMember, the signed-in administrator, not for
                    // the members being acted on.
                    bool[] PowerCheckReturn = new BusinessRules.MemberGroup().PowerCheck(base.AdminMember.MemberGroupID, new int[1] { PowerList.DeleteAllMember });
                    if (!PowerCheckReturn[0])
                    {
                        Common.Web.Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl,
                            new Common.Exception.PowerCheck(PowerList.DeleteAllMember));
                        return;
                    }
                    bol.Delete(MemberID);
                }
                else if (Action == "membergroupmove")
                {
                    base.MyTitle = "移动会员组";

                    bool[] PowerCheckReturn = new BusinessRules.MemberGroup().PowerCheck(AdminMember.MemberGroupID, new int[1] { PowerList.MoveAllMemberToOtherMemberGroup });
                    if (!PowerCheckReturn[0])
                    {
                        Common.Web.Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl,
                            new Common.Exception.PowerCheck(PowerList.MoveAllMemberToOtherMemberGroup));
                        return;
                    }

                    // The target group id is read again from the query string on postback.
                    int MoveToMemberGroupID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("MoveToMemberGroupID", string.Empty), 1, int.MaxValue, -1);
                    bol.MemberGroupChange(MoveToMemberGroupID, MemberID);
                }
                else
                {
                    Common.Web.Handler.Error("Trackback" + ActionText, base.CurrentUrl, base.Request.UrlReferrer != null ? base.Request.UrlReferrer.ToString() : base.RedirectUrl, new Exception("未知的操作请求！"));
                    return;
                }
                #endregion

                string[] TitleText = new string[2];
                string[] TitleUrl = new string[2];

                TitleText[0] = "返回会员管理";
                TitleUrl[0] = base.AppUrl + "/Admin/Member/MemberManage" + base.ExtensionName;

                TitleText[1] = "返回公共框架管理首页";
                TitleUrl[1] = base.AppUrl + "/Admin/Default" + base.ExtensionName; ;

                // MyTitle was set in the branch that ran, so the message names the action
                // performed.
                Common.Web.Handler.Succeed(base.MyTitle + "成功！", TitleText, TitleUrl);
            }
            catch (Exception ex)
            {
                Common.Web.Handler.Error(base.MyTitle, base.CurrentUrl, base.CurrentUrl, ex);
            }
        }

        /// <summary>
        /// Fires for header, footer and separator items as well as data items. Only data items
        /// created during DataBind carry a DataItem; on postback, items rebuilt from view state
        /// have none, so nothing is loaded then.
        /// </summary>
        protected void rpMemberList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drMyData = ((DataRowView)e.Item.DataItem).Row;
                // One group lookup per listed member, using the row's MemberGroupID column cast
                // directly to int.
                MyMemberGroup = brMemberGroup.LoadData((int)drMyData["MemberGroupID"]);
            }
        }
    }
}
