/*
 * Edits a member's login name, display name, email and group. Every request passes permission
 * check 82. On the first request Page_Load loads the member from the MemberID request parameter,
 * shows an error if none is found, binds the group list and fills the form. btSave_Click reads
 * MemberID from the request again, since MemberEntity is not kept across postbacks, and passes the
 * form values to Member.UpdateSetting.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Caltenix.DataType;
using Caltenix.DataFormat;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;

using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Public.Admin
{
    public class MemberEdit : PublicAdmin
    {
        protected TextBox tbLoginName;
        protected TextBox tbDisplayName;
        protected TextBox tbEmail;
        protected DropDownList ddlMemberGroupID;
        protected Button btSave;
        /// <summary>
        /// 要编辑的会员
        /// </summary>
        protected pbMember MemberEntity;

        /// <summary>
        /// 页面载入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //设定页面Title
            this.MyTitle = "会员设置";

            #region 判断会员是否具有该页面的访问权限

            MemberGroup brMemberGroup = new MemberGroup();
            bool[] reVal = brMemberGroup.PowerCheck(
                this.AdminMember.MemberGroupID, 82);
            if (!reVal[0])
            {
                Handler.Error(
                    this.MyTitle, this.CurrentUrl, this.RedirectUrl, new PowerCheck(82));
                return;
            }
            #endregion 判断会员是否具有该页面的访问权限

            if (!this.IsPostBack)
            {
                //查找指定的会员
                int MyMemberID = Caltenix.Web.Request.ReadParamsString(
                    "MemberID", string.Empty).ToInt32(1, int.MaxValue, 0);
                // A missing or unparsable MemberID becomes 0, and a member that fails to load ends
                // in the error page below.
                Member brMember = new Member();
                this.MemberEntity = brMember.LoadData(MyMemberID);

                //判断要编辑的会员是否存在
                if (this.MemberEntity == null)
                {
                    Handler.Error(
                        "修改会员设置", this.CurrentUrl, this.CurrentUrl, new Exception("会员不存在"));
                    return;
                }

                //绑定会员组列表
                MemberGroup brMemGroup = new MemberGroup();
                
                // Group IDs become the option values, so the member's MemberGroupID can be matched
                // by its string form.
                this.ddlMemberGroupID.DataSource = brMemGroup.LoadDataSet((short)(-1), -1, -1);
                this.ddlMemberGroupID.DataTextField = "Name";
                this.ddlMemberGroupID.DataValueField = "ID";
                this.ddlMemberGroupID.DataBind();



                this.tbLoginName.Text = this.MemberEntity.LoginName;
                this.tbDisplayName.Text = this.MemberEntity.DisplayName;
                this.tbEmail.Text = this.MemberEntity.Email;

                if (this.ddlMemberGroupID.Items.FindByValue(
                    this.MemberEntity.MemberGroupID.ToString()) != null)
                {
                    // The default selection is cleared before the member's group is selected so
                    // that only one item is selected; a group not in the list leaves the first
                    // item selected.
                    this.ddlMemberGroupID.SelectedItem.Selected = false;
                    this.ddlMemberGroupID.Items.FindByValue(
                        this.MemberEntity.MemberGroupID.ToString()).Selected = true;
                }
            }
        }
        /// <summary>
        /// 保存按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                int MyMemberID = Caltenix.Web.Request.ReadParamsString(
                    "MemberID", string.Empty).ToInt32(1, int.MaxValue, 0);

                // A selected value that does not parse is sent as -1.
                int MyMemberGroupID = ddlMemberGroupID.SelectedValue.ToInt32(
                    1, int.MaxValue, -1);

                Member brMember = new Member();
                // The login name, display name and email go to UpdateSetting as typed, with no
                // checks in this method.
                brMember.UpdateSetting(MyMemberID, this.tbLoginName.Text, this.tbDisplayName.Text, this.tbEmail.Text, MyMemberGroupID);
                // Labels and return URLs are paired by index.
                Handler.Succeed(
                    "修改会员设置成功！",
                    new string[] { "返回会员管理", "返回公共框架管理首页" },
                    new string[] { this.AppUrl + "/Admin/Member/MemberManage" + this.ExtensionName, this.AppUrl + "/Admin/Default" + this.ExtensionName });

            }
            catch (Exception ex)
            {
                // Any exception from UpdateSetting lands on an error page pointing back at this
                // page.
                Handler.Error("修改会员设置", this.CurrentUrl, this.CurrentUrl, ex);
            }
        }
    }
}
