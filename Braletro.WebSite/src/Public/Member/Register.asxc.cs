/*
 * Member registration page. Page_Load sends visitors without Agree=1 to the readme, reads whether
 * a validation code is required, and on the first request fills the sex, marital status and
 * birthday lists. btMemberAdd_Click checks the code, converts the choices and creates the member
 * through the member business rules. Client callbacks are also handled: RaiseCallbackEvent checks
 * the login name, display name and email and stores a message, which GetCallbackResult then
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

using Caltenix.Web;
using Caltenix.Data.SqlClient;
using Caltenix.DataType;

using Braletro.Common;
using Braletro.Common.Helper;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Web.ControlBase;
using BusinessRules = Braletro.Public.BusinessRules;
using Dictionary = Braletro.Public.Common.Dictionary;
using Entity = Braletro.Public.Entity;
using Convert = Caltenix.DataType.Convert;

using Wuqi.Webdiyer;

namespace Braletro.WebSite.Public.Member
{
	public class Register : Braletro.Public.Web.PageBase.Public, System.Web.UI.ICallbackEventHandler
	{
		protected System.Web.UI.HtmlControls.HtmlForm Register_MainForm;
		protected System.Web.UI.WebControls.TextBox tbLoginName, tbDisplayName, tbValidateCode, tbPassword, tbPasswordEnter, tbEmail;
		protected System.Web.UI.WebControls.CheckBox cbxShowExInfoTable;
		protected System.Web.UI.WebControls.TextBox tbQuestion, tbAnswer;
		protected System.Web.UI.WebControls.RadioButtonList rblSex, rblWedlock;
		protected System.Web.UI.WebControls.TextBox tbWork, tbAddress, tbRealName, tbPhone, tbMobile, tbMSN, tbQQ, tbSignature, tbMyLike, tbIntro;
		protected System.Web.UI.WebControls.DropDownList ddlBirthday_Year, ddlBirthday_Month, ddlBirthday_Day;
		protected System.Web.UI.WebControls.Button btMemberAdd;
		/// <summary>
		/// Holds the callback reply between RaiseCallbackEvent and GetCallbackResult, which ASP.NET
		/// calls in that order within one callback request.
		/// </summary>
		private string CallBackValue = String.Empty;
		protected bool CheckCodeByMemberRegister;
		
		public Register()  {}

		protected void Page_Load(object sender, EventArgs e)
		{
		    this.MyTitle = "注册新会员";

		    string agree = Caltenix.Web.Request.ReadParamsString("Agree", "0");
	        // Response.Redirect with one argument ends the response, so nothing below runs for a
	        // visitor without Agree=1.
	        if (agree != "1")
                Response.Redirect("RegisterReadme.aspx");

			// Read on every request, including postbacks, so the click handler sees the current
			// setting; true is the fallback argument.
			CheckCodeByMemberRegister = Convert.ToBoolean(this.Config["CheckCodeByMemberRegister"], true);

            cbxShowExInfoTable.Attributes.Add("onclick", "Hide('Register_ExInfoTable')");

			if (!IsPostBack)
			{
			rblSex.DataSource = Dictionary.Sex.Get();
			rblSex.DataTextField = "Value";
			rblSex.DataValueField = "Key";
			rblSex.DataBind();
			// Secrecy is preselected only when the dictionary contains it; otherwise no option is
			// selected.
			if (rblSex.Items.FindByValue(((short)Braletro.Common.Enum.Sex.Secrecy).ToString()) != null)
                rblSex.Items.FindByValue(((short)Braletro.Common.Enum.Sex.Secrecy).ToString()).Selected = true;

			rblWedlock.DataSource = Dictionary.Wedlock.Get();
			rblWedlock.DataTextField = "Value";
			rblWedlock.DataValueField = "Key";
			rblWedlock.DataBind();
			if (rblWedlock.Items.FindByValue(((short)Braletro.Common.Enum.Wedlock.Secrecy).ToString()) != null)
                rblWedlock.Items.FindByValue(((short)Braletro.Common.Enum.Wedlock.Secrecy).ToString()).Selected = true;
			
			DateTime now = DateTime.Now;
			// Lists 121 years, from the current year down to 120 years ago, newest first.
			for (int i=0; i<=120; i++)
			{
			    ddlBirthday_Year.Items.Add(now.Year.ToString());
				now = now.AddYears(-1);
			}
			for (int i=1; i<=12; i++)
				ddlBirthday_Month.Items.Add(i.ToString());
			// All 31 days are offered for every month. A combination such as 2001-2-30 is left to
			// the date conversion and its fallback argument.
			for (int i=1; i<=31; i++)
				ddlBirthday_Day.Items.Add(i.ToString());
			}
		}

		protected void btMemberAdd_Click(object sender, EventArgs e)
		{
			try
			{
				if (CheckCodeByMemberRegister)
				{
				    // The code is stored in the session per domain and compared without regard to
				    // case. A missing session value counts as a mismatch.
				    if (Session["ValidateCode_" + AppSetting.DomainID] == null || tbValidateCode.Text.ToUpper() != Session["ValidateCode_" + AppSetting.DomainID].ToString().ToUpper())  
				    {
						Handler.Error(MyTitle, CurrentUrl, string.Empty, new Exception("验证码输入有误！"));
						return;
				    }
				}

				// Removed after a passing check, or when checking is off, so each code serves one
				// registration. A failed check returns earlier and keeps the code.
				Session.Remove("ValidateCode_" + AppSetting.DomainID);
				short Sex = Convert.ToInt16(rblSex.SelectedValue, (short)1, (short)3, (short)3);
				short Wedlock = Convert.ToInt16(rblWedlock.SelectedValue, (short)1, (short)5, (short)5);
                DateTime Birthday = Convert.ToDateTime(ddlBirthday_Year.SelectedValue + "-" + ddlBirthday_Month.SelectedValue + "-" + ddlBirthday_Day.SelectedValue, ConstValue.MixDateTime, DateTime.Now, ConstValue.MixDateTime);

				BusinessRules.Member objBr = new BusinessRules.Member();
				objBr.Add(tbLoginName.Text, tbDisplayName.Text,
                    tbPassword.Text, tbEmail.Text, tbQuestion.Text,
                    tbAnswer.Text, Sex, Wedlock, tbWork.Text,
                    tbAddress.Text, tbRealName.Text, tbPhone.Text,
                    tbMobile.Text, tbMSN.Text, tbQQ.Text, string.Empty,
                    tbSignature.Text, tbMyLike.Text, tbIntro.Text, Birthday);

                string[] Titles = new string[1];
				string[] Address = new string[1];
				Titles[0] = "返回会员登录页面";
				Address[0] = this.AppUrl + "/Member/Login" + this.ExtensionName;
				Handler.Succeed(MyTitle + "成功！", Titles, Address);
			}
			catch (Exception Err)
			{
				Handler.Error(MyTitle, CurrentUrl, string.Empty, Err);
			}
		}

		#region ICallbackEventHandler Members

        string System.Web.UI.ICallbackEventHandler.GetCallbackResult()
        {
            return CallBackValue;
        }

        void System.Web.UI.ICallbackEventHandler.RaiseCallbackEvent(String eventArgument)
        {
            CallBackValue = eventArgument;

            string[] parameters = eventArgument.Split('&');
            // Expects at least three '&'-separated parts, each URL-decoded, in this order: login
            // name, display name and email. Extra parts are ignored.
            if (parameters.Length < 3)
            {
                CallBackValue = "回调参数不合法！";
                return;
            }

            for (int i = 0; i < parameters.Length; i++)
            {
                parameters[i] = Server.UrlDecode(parameters[i]);
            }

            try
            {
                BusinessRules.Member member = new BusinessRules.Member();
                member.AddCheck(parameters[0], parameters[1], parameters[2]);
                CallBackValue = parameters[0] + "您填写的登录名、显示名称、电子邮件无误，可以注册！";
            }
            catch (Exception ex)
            {
                // Any exception from AddCheck becomes the reply, so its message is what the client
                // receives.
                CallBackValue = ex.Message;
            }
        }

        #endregion

	}

}
