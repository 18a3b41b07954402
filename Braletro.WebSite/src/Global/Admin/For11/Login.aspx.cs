/*
 * Text login endpoint for the admin center that answers with a comma-separated line beginning with
 * 1 on success or 0 on failure. It reads a login name, a password and an IsLocal flag. Local
 * callers may have to match a validation code stored in the session. Other callers must send a
 * SignCode equal to the hash that Security.HashEncrypt builds in md5 mode from the member's stored
 * login name, password and the SignKey setting. After Member.Login and the check for permission 7
 * succeed, the login name goes into the session and the computed SignCode is returned.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using Caltenix.DataType;
using Caltenix.Web;

using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Common.Helper;
using Braletro.Common;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Global.Admin.For11
{
    /// <summary>
    /// 管理员登录页
    /// </summary>
    public class Login : Braletro.Public.Web.PageBase.Public
    {
        /// <summary>
        /// 签名验证密钥,取自 web.config 的 appSettings 中 For11SignKey 一项
        /// </summary>
        private static readonly string SignKey = System.Configuration.ConfigurationManager.AppSettings["For11SignKey"];

        /// <summary>
        /// 登录用户名
        /// </summary>
        protected string LoginName;

        /// <summary>
        /// 登录密码
        /// </summary>
        protected string Password;

        /// <summary>
        /// 验证码
        /// </summary>
        protected string ValidateCode;

        /// <summary>
        /// 加载完成后执行
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //获取用户名
            LoginName = Caltenix.Web.Request.ReadParamsString("LoginName", string.Empty);
            //获取密码
            Password = Caltenix.Web.Request.ReadParamsString("Password", string.Empty);
            //获取是否本地登录
            bool IsLocal = Convert.ToBoolean(Caltenix.Web.Request.ReadParamsString("IsLocal", string.Empty), true);

            try
            {
                //本地登录检查验证码
                if (IsLocal)
                {
                    bool isCheckCode = Convert.ToBoolean(PublicConfig["CheckCodeByMemberLogin"], true);
                    if (isCheckCode)
                    {
                        ValidateCode = Caltenix.Web.Request.ReadParamsString("ValidateCode", string.Empty);
                        // The session key is suffixed with AppSetting.DomainID. The comparison
                        // ignores letter case by upper-casing both sides, and fails when no code
                        // is stored.
                        if (Session["ValidateCode_" + AppSetting.DomainID] == null || (ValidateCode.ToUpper() != Session["ValidateCode_" + AppSetting.DomainID].ToString().ToUpper()))
                        {
                            Response.Write("0,验证码输入有误!");
                            return;
                        }
                        // The stored code is removed after a successful match, so each code passes
                        // only once.
                        Session.Remove("ValidateCode_" + AppSetting.DomainID);
                    }
                }

                //创建用户对象
                Member Member = new Member();
                //执行登录
                pbMember pbMember = Member.Login(LoginName, Password, -1);

                //取得SignCode
                string SignCode = Security.HashEncrypt(pbMember.LoginName + pbMember.Password + SignKey, "md5");

                //如果是本地登录则只返回登录SignCode，否则进行签名验证
                if (!IsLocal)
                {
                    //获取签名
                    string sSignCode = Caltenix.Web.Request.ReadParamsString("SignCode", string.Empty);
                    //验证标志不一样则输出错误
                    if (sSignCode != SignCode)
                    {
                        // For non-local callers this signature is the only extra check beyond the
                        // password passed to Member.Login.
                        Response.Write("0,登录失败!签名验证失败!");
                        return;
                    }
                }

                //创建用户组操作对象
                MemberGroup MemberGroup = new MemberGroup();
                //判断用户组是否有管理中心登录的操作权限
                bool[] check = MemberGroup.PowerCheck("Public", pbMember.MemberGroupID, new int[] { 7 });
                // Unlike the other failures, a missing permission goes through Handler.Error
                // rather than writing a "0," line, and the session is not set.
                if (!check[0])
                {
                    //出错处理
                    Handler.Error(MyTitle, Request.RawUrl, RedirectUrl, new PowerCheck("Public", 7));
                    return;
                }

                //设置Session
                Session["Braletro_AdminName"] = pbMember.LoginName;

                //输出成功标志和SignCode
                Response.Write("1," + SignCode + ",登录成功");
            }
            catch (Exception Err)
            {
                // Non-local callers get the same signature-failure text for every exception, while
                // local callers see the exception's message.
                if (!IsLocal)
                    Response.Write("0,登录失败!签名验证失败!");
                else
                    Response.Write("0," + Err.Message);
            }
        }
    }
}
