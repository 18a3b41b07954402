/*
 * Recovers a member's password in three steps shown as panels: login name, security answer and new
 * password. The login name is read from the request once and kept in ViewState. MemberData is
 * reloaded from it on every request, since page fields do not survive postbacks. A correct answer
 * sets an AnswerPassed flag in ViewState, and the change step refuses to run without it. The new
 * password is then saved through UpdateInfo with every other profile field copied from the loaded
 * record.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Common.Helper;
using Caltenix.DataType;
using Braletro.Public.BusinessRules;
using Braletro.Common.Web;
using Braletro.Public.Web.PageBase;//公共页面基类
using Braletro.Public.Entity;//公共实体
using Braletro.Common.Exception;

using Caltenix.Web;
using Caltenix.Url;
using Braletro.Common.Helper;

namespace Braletro.WebSite.Public.Member
{
    public partial class GetPassword : Braletro.Public.Web.PageBase.Public
    {
        //公共实体
        protected pbMember MemberData;
        /// <summary>
        /// Page_Load runs before the button handlers, so MemberData is already loaded when they
        /// fire.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "会员密码找回";
            if (!IsPostBack)
            {
                // Only the login-name panel shows at first. The buttons switch panels afterwards,
                // and panel visibility is kept in view state across postbacks.
                plQuestion.Visible = false;
                plChangePassowrd.Visible = false;
            }

            //获取会员登录名
            string LoginName;
            // ViewState takes priority over the request, so the name captured at the first step
            // stays fixed for the following postbacks.
            if (this.ViewState["LoginName"] != null)
            {
                LoginName = ((string)this.ViewState["LoginName"]);
            }
            else
            {
                LoginName = Caltenix.Web.Request.ReadParamsString("LoginName");
                //存储会员登录名
                if (!string.IsNullOrEmpty(LoginName))
                {
                    this.ViewState["LoginName"] = LoginName;
                }
            }
            //读取会员资料
            if (MemberData == null && !string.IsNullOrEmpty(LoginName))
            {
                MemberData = new Braletro.Public.BusinessRules.Member().LoadData(LoginName);
                if (MemberData == null)
                {
                    Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, string.Empty, new DataIsNull("会员资料"));
                }
            }
        }

        /// <summary>
        /// This handler only swaps panels; the name was already captured in Page_Load.
        /// </summary>
        protected void btLoginName_Click(object sender, EventArgs e)
        {
            plLoginName.Visible = false;
            plQuestion.Visible = true;
        }

        protected void btQuestion_Click(object sender, EventArgs e)
        {
            string Answer = Caltenix.Web.Request.ReadParamsString("Answer");

            //密码加密方式从配置中读取
            string CodeType = Braletro.Common.Config.Get("MemberPasswordEncode");

            //比较密码
            if (MemberData == null || MemberData.Answer != Braletro.Common.Helper.Security.HashEncrypt(Answer, CodeType))
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, string.Empty, new ParamsError("密码提示答案"));
                return;
            }
            else
            {
                // The flag is kept in ViewState so it survives the postback that submits the new
                // password.
                this.ViewState["AnswerPassed"] = true;
                plQuestion.Visible = false;
                plChangePassowrd.Visible = true;
            }
        }

        protected void btChangePassowrd_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag must be a bool that is true. A missing flag or member sends the request
                // to the error page, so a post straight to this step does not change anything.
                if (MemberData == null || !(this.ViewState["AnswerPassed"] is bool) || !(bool)this.ViewState["AnswerPassed"])
                {
                    Handler.Error(MyTitle, CurrentUrl, string.Empty, new ParamsError("密码提示答案"));
                    return;
                }

                // The confirmation is only compared when a password was typed; an empty password
                // skips the comparison and is passed to UpdateInfo as is.
                if (!string.IsNullOrEmpty(tbPassword.Text))
                {
                    if (tbPassword.Text != tbPasswordEnter.Text)
                    {
                        Handler.Error(MyTitle, CurrentUrl, CurrentUrl, new Exception("两次密码输入不一致!"));
                        return;
                    }
                }

                Braletro.Public.BusinessRules.Member ms = new Braletro.Public.BusinessRules.Member();

                // Only the password comes from the form; every other argument is the stored value,
                // so the rest of the profile is written back unchanged.
                ms.UpdateInfo(MemberData.ID, tbPassword.Text, MemberData.Question,MemberData.Answer,MemberData.Sex,MemberData.Wedlock,MemberData.Work,MemberData.Address,MemberData.RealName,MemberData.Phone,MemberData.Mobile,MemberData.MSN, MemberData.QQ,MemberData.Face,MemberData.FaceWidth,MemberData.FaceHeight, MemberData.Photo, MemberData.Signature, MemberData.MyLike, MemberData.Intro, MemberData.Birthday);

                Handler.Succeed(MyTitle + "成功！", new string[] { "返回会员登录" }, new string[] { AppUrl + "/Member/Login" + ExtensionName });
            }
            catch (Exception ex)
            {
                // Failures are shown with no return link.
                Handler.Error(MyTitle, string.Empty, string.Empty, ex);
            }
        }
    }
}
