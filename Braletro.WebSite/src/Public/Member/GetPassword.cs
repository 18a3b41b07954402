/*
 * A three-step password recovery flow: a login-name panel, a security-question panel and a
 * new-password panel, which the button handlers show one after another. The login name is read
 * from the request once and kept in ViewState. On every request, Page_Load, which runs before the
 * click handlers, reloads MemberData for that name, because the field itself does not survive
 * between requests. The security answer is checked by hashing the submitted text with the
 * MemberPasswordEncode setting and comparing it with the stored Answer. The new password is saved
 * through UpdateInfo, with every other profile field copied unchanged from the loaded record.
 */
using System;
using System.Web.UI.WebControls;
using Braletro.Common;
using Braletro.Common.BusinessRules;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Braletro.Common.Helper;
using Braletro.Common.Exception;
using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Caltenix.Web;
using Caltenix.DataType;

namespace Braletro.WebSite.Public.Member
{
    public class GetPassword : Braletro.Public.Web.PageBase.Public
    {
        protected System.Web.UI.HtmlControls.HtmlForm GetPassword_MainForm;
        protected Panel plLoginName;
        protected Button btLoginName;

        protected Panel plQuestion;
        protected Button btQuestion;

        protected Panel plChangePassowrd;
        protected TextBox tbPassword;
        protected TextBox tbPasswordEnter;
        protected Button btChangePassowrd;

        protected pbMember MemberData;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "会员密码找回";

            if (!IsPostBack)
            {
                // On the first request only the login-name panel stays visible.
                plQuestion.Visible = false;
                plChangePassowrd.Visible = false;
            }

            string LoginName;
            // A name already in ViewState takes priority, so a different LoginName in a later
            // request is ignored once one has been stored.
            if (ViewState["LoginName"] != null)
            {
                LoginName = ViewState["LoginName"].ToString();
            }
            else
            {
                LoginName = Caltenix.Web.Request.ReadParamsString("LoginName");

                if (!string.IsNullOrEmpty(LoginName))
                {
                    ViewState["LoginName"] = LoginName;
                }
            }

            // An unknown login name leads to the error handler with a DataIsNull report.
            if (MemberData == null && !string.IsNullOrEmpty(LoginName))
            {
                MemberData = new Braletro.Public.BusinessRules.Member().LoadData(LoginName);

                if (MemberData == null)
                {
                    Handler.Error(this.MyTitle, this.CurrentUrl, string.Empty, new DataIsNull("会员资料"));
                }
            }
        }

        /// <summary>
        /// This handler only switches panels. The member was already looked up in Page_Load from
        /// the LoginName request parameter.
        /// </summary>
        protected void btLoginName_Click(object sender, EventArgs e)
        {
            plLoginName.Visible = false;
            plQuestion.Visible = true;
        }

        protected void btQuestion_Click(object sender, EventArgs e)
        {
            // The answer is read from the raw request parameters, not from a server control.
            string Answer = Caltenix.Web.Request.ReadParamsString("Answer");

            string MemberPasswordEncode = Braletro.Common.Config.Get("MemberPasswordEncode");

            if (MemberData == null)
            {
                Handler.Error(this.MyTitle, this.CurrentUrl, string.Empty, new DataIsNull("会员资料"));

                return;
            }

            // Both sides are hashes: the stored Answer and the submitted answer hashed with the
            // same configured setting. A mismatch reports a parameter error and leaves the
            // question panel showing.
            if (MemberData.Answer != Security.HashEncrypt(Answer, MemberPasswordEncode))
            {
                Handler.Error(this.MyTitle, this.CurrentUrl, string.Empty, new ParamsError("密码提示答案"));
            }
            else
            {
                plQuestion.Visible = false;
                plChangePassowrd.Visible = true;
            }
        }

        protected void btChangePassowrd_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty password, or two entries that differ, is rejected before any update.
                if (string.IsNullOrEmpty(tbPassword.Text) || tbPassword.Text != tbPasswordEnter.Text)
                {
                    Handler.Error(this.MyTitle, this.CurrentUrl, this.CurrentUrl, new Exception("两次密码输入不一致!"));

                    return;
                }

                Braletro.Public.BusinessRules.Member bMember = new Braletro.Public.BusinessRules.Member();
                // UpdateInfo takes the full profile. Passing MemberData's own values keeps
                // everything except the password as it was.
                bMember.UpdateInfo(MemberData.ID, tbPassword.Text, MemberData.Question, MemberData.Answer,
                    MemberData.Sex, MemberData.Wedlock, MemberData.Work, MemberData.Address, MemberData.RealName,
                    MemberData.Phone, MemberData.Mobile, MemberData.MSN, MemberData.QQ, MemberData.Face,
                    MemberData.FaceWidth, MemberData.FaceHeight, MemberData.Photo, MemberData.Signature,
                    MemberData.MyLike, MemberData.Intro, MemberData.Birthday);

                string[] Link1 = { "返回会员登录" };
                string[] Link2 = { this.AppUrl + "/Member/Login" + ExtensionName };

                // On success, the only link offered leads to the member login page.
                Handler.Succeed(this.MyTitle + "成功！", Link1, Link2);

            }
            catch (Exception ex)
            {
                //错误日志
                Handler.Error(this.MyTitle, string.Empty, string.Empty, ex);

            }
        }

    }
}
