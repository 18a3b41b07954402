/*
 * Deletes a blog channel, naming another channel picked by the admin as the second argument to
 * Delete. Page_Load checks the admin group's permission on every request. On the first request
 * only, it loads the channel named by ChannelID and fills the target list with the other channels.
 * btDelete_Click reads ChannelID from the request again and passes both IDs to the channel
 * business rules, then shows a success page or the error.
 */
using System;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Braletro.Common.Exception;

namespace Braletro.WebSite.Public.Admin
{
    /// <summary>
    /// ChannelDelete 的摘要说明。
    /// </summary>
    public class ChannelDelete : Braletro.Public.Web.PageBase.PublicAdmin
    {
        protected System.Web.UI.WebControls.DropDownList ddlMoveToChannel;
        protected System.Web.UI.WebControls.Button btDelete;
        protected Braletro.Public.Entity.pbChannel ChannelEntity;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            //初始化基本设置
            MyTitle = "删除博客频道";

            //权限检查
            Braletro.Public.BusinessRules.MemberGroup brgroup = new Braletro.Public.BusinessRules.MemberGroup();
            bool[] PowerResult = brgroup.PowerCheck(AdminMember.MemberGroupID, 69);
            // Only the first returned flag is checked; without it the page goes to the error
            // handler and stops loading.
            if (!PowerResult[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(69));
                return;
            }

            //初始化页面参数
            if (!IsPostBack)
            {
                // The browser asks for confirmation and cancels the postback if the user declines.
                btDelete.Attributes.Add("onclick", "return confirm('您确定要彻底删除该博客频道吗？');");

                //检查数据是否存在
                int ChannelID;
                ChannelID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Public.BusinessRules.Channel brChannel = new Braletro.Public.BusinessRules.Channel();
                ChannelEntity = brChannel.LoadData(ChannelID);
                if (ChannelEntity == null)
                {
                    // Sends the user back to the referring page when there is one, otherwise to
                    // RedirectUrl.
                    Handler.Error("删除博客频道", CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("数据不存在！"));
                    return;
                }

                //绑定数据
                ddlMoveToChannel.DataSource = brChannel.LoadDataSet(-1, -1, -1, -1);
                ddlMoveToChannel.DataTextField = "DisplayName";
                ddlMoveToChannel.DataValueField = "ID";
                ddlMoveToChannel.DataBind();
                // The channel being deleted is removed from the list so it cannot be chosen as its
                // own target.
                if (ddlMoveToChannel.Items.FindByValue(ChannelEntity.ID.ToString()) != null)
                    ddlMoveToChannel.Items.Remove(ddlMoveToChannel.Items.FindByValue(ChannelEntity.ID.ToString()));
            }
        }

        protected void btDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                //删除博客频道
                int ChannelID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID", string.Empty), 1, int.MaxValue, 0);
                int MoveToChannelID = Caltenix.DataType.Convert.ToInt32(ddlMoveToChannel.SelectedValue, 1, int.MaxValue, 0);
                Braletro.Public.BusinessRules.Channel brChannel = new Braletro.Public.BusinessRules.Channel();
                brChannel.Delete(ChannelID, MoveToChannelID);

                string[] TempUrlText = new string[] { "返回博客频道管理", "返回博客管理首页" };
                string[] TempSelfUrl = new string[] { AppUrl + "/Admin/Channel/ChannelManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName };
                // The success page offers two links back: channel management and the admin home.
                Handler.Succeed("删除博客频道成功！", TempUrlText, TempSelfUrl);
            }
            catch (Exception ex)
            {
                Handler.Error("删除博客频道成功", CurrentUrl, RedirectUrl, ex);
            }
        }
    }
}
