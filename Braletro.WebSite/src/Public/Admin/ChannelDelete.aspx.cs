/*
 * Lets an admin delete one blog channel and pick a second channel, from a drop-down, to pass to
 * Channel.Delete as the move target. Page_Load checks the channel-management power. On the first
 * request only, it adds a confirm prompt to the delete button, loads the channel named by the
 * ChannelID parameter and fills ddlMoveToChannel with the other channels. btDelete_Click then
 * reads ChannelID from the request again, because ChannelEntity is set only on that first request.
 */
using System;

using Caltenix.Web;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Public.Admin
{
    public partial class ChannelDelete : PublicAdmin
    {
        /// <summary>
        /// Assigned only in the non-postback branch of Page_Load, so it is null while
        /// btDelete_Click runs.
        /// </summary>
        protected pbChannel ChannelEntity;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "删除博客频道";

            // 权限验证

            bool[] powerArray = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(this.AdminMember.MemberGroupID, new int[] { (int)Braletro.Public.Entity.EnumMemberPowerList.博客频道管理 });

            // PowerCheck returns one flag per requested power ID, so index 0 is the flag for the
            // single channel-management power passed.
            if (!powerArray[0])
                Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck((int)Braletro.Public.Entity.EnumMemberPowerList.博客频道管理));
            else
            {
                // Binding only on the first request keeps the admin's choice in ddlMoveToChannel
                // across the postback; rebinding would reset the selection.
                if (!IsPostBack)
                {
                    // The handler returns the confirm result, so cancelling the dialog stops the
                    // postback and btDelete_Click never runs.
                    this.btDelete.Attributes.Add("onclick", "return confirm('您确定要彻底删除该博客频道吗？');");

                    // The extra arguments give 1..int.MaxValue as the bounds and 0 as the default
                    // value.
                    int objectID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID", string.Empty), 1, int.MaxValue, 0);

                    Braletro.Public.BusinessRules.Channel brChannel = new Braletro.Public.BusinessRules.Channel();
                    this.ChannelEntity = brChannel.LoadData(objectID);
                    if (null == this.ChannelEntity)
                    {
                        // Sends the user back to the referring page when there is one, otherwise
                        // to RedirectUrl.
                        Braletro.Common.Web.Handler.Error("删除博客频道", this.CurrentUrl, null == Request.UrlReferrer ? this.RedirectUrl : Request.UrlReferrer.ToString(), new Exception("数据不存在！"));
                        return;
                    }

                    this.ddlMoveToChannel.DataSource = brChannel.LoadDataSet((short)-1, (short)-1, -1, -1);
                    this.ddlMoveToChannel.DataTextField = "DisplayName";
                    this.ddlMoveToChannel.DataValueField = "ID";
                    this.ddlMoveToChannel.DataBind();

                    // Takes the channel being deleted out of the list, so it can't be chosen as
                    // its own move target.
                    if (this.ddlMoveToChannel.Items.FindByValue(this.ChannelEntity.ID.ToString()) != null)
                    {
                        this.ddlMoveToChannel.Items.Remove(this.ddlMoveToChannel.Items.FindByValue(this.ChannelEntity.ID.ToString()));
                    }
                }
            }
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Read from the request again because ChannelEntity isn't loaded on a postback.
                int channelID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID", string.Empty), 1, int.MaxValue, 0);
                int moveToChannelID = Caltenix.DataType.Convert.ToInt32(this.ddlMoveToChannel.SelectedValue, 1, int.MaxValue, 0);
                Braletro.Public.BusinessRules.Channel brChannel = new Braletro.Public.BusinessRules.Channel();
                brChannel.Delete(channelID, moveToChannelID);

                // Succeed takes parallel arrays: linkNames[i] is the label shown for the URL in
                // linkCommands[i].
                string[] linkNames = new string[2];
                string[] linkCommands = new string[2];

                linkNames[0] = "返回博客频道管理";
                linkCommands[0] = this.AppUrl + "/Admin/Channel/ChannelManage" + this.ExtensionName;

                linkNames[1] = "返回博客管理首页";
                linkCommands[1] = this.AppUrl + "/Admin/Default" + this.ExtensionName;

                Braletro.Common.Web.Handler.Succeed("删除博客频道成功！", linkNames, linkCommands);
            }
            catch (Exception ex)
            {
                Braletro.Common.Web.Handler.Error("删除博客频道成功", this.CurrentUrl, this.RedirectUrl, ex);
            }
        }
    }
}
