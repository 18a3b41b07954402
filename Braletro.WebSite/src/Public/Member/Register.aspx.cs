/*
 * Registers a new member. Page_Load redirects any request without Agree=1 to the readme page and
 * reads whether a validation code is required. On first load it fills the sex and marital-status
 * lists, preselecting the undisclosed option, and the birthday lists. The register button checks
 * the session validation code when required, converts the selections and passes every field to the
 * Member business rule's Add. A success page linking to login follows. A client callback lets the
 * page check the login name, display name and email through AddCheck before submitting.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Braletro.WebSite.Public.Member
{
	/// <summary>
	///		注册新会员 的摘要说明。
	/// </summary>
	public class Register : Braletro.Public.Web.PageBase.Public, System.Web.UI.ICallbackEventHandler
	{
		protected HtmlForm Register_MainForm;
		protected TextBox tbLoginName;
		protected TextBox tbDisplayName;
		protected TextBox tbValidateCode;
		protected TextBox tbPassword;
		protected TextBox tbPasswordEnter;
		protected TextBox tbEmail;
		protected CheckBox cbxShowExInfoTable;
		protected TextBox tbQuestion;
		protected TextBox tbAnswer;
		protected RadioButtonList rblSex;
		protected RadioButtonList rblWedlock;
		protected TextBox tbWork;
		protected TextBox tbAddress;
		protected TextBox tbRealName;
		protected TextBox tbPhone;
		protected TextBox tbMobile;
		protected TextBox tbMSN;
		protected TextBox tbQQ;
		protected TextBox tbSignature;
		protected TextBox tbMyLike;
		protected TextBox tbIntro;
		protected DropDownList ddlBirthday_Year;
		protected DropDownList ddlBirthday_Month;
		protected DropDownList ddlBirthday_Day;
		protected Button btMemberAdd;

		private string CallBackValue=string.Empty;
		protected bool CheckCodeByMemberRegister;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			this.MyTitle="注册新会员";

			#region 同意检查
			// Agree is read on every request, postbacks included, and any value other than "1"
			// redirects, including the "0" used when the parameter is absent.
			string Agree=Caltenix.Web.Request.ReadParamsString("Agree","0");
			if(Agree!="1")
				//如果没有同意,跳转到注册说明页面
				Response.Redirect("RegisterReadme.aspx");
            #endregion

			// The second argument, true, is the fallback used for this setting.
			this.CheckCodeByMemberRegister=Caltenix.DataType.Convert.ToBoolean(this.Config["CheckCodeByMemberRegister"],true);

			// Wires the checkbox to call the client script Hide on the extra-info table.
			this.cbxShowExInfoTable.Attributes.Add("onclick","Hide('Register_ExInfoTable')");
			if(!this.IsPostBack)
			{
            #region 绑定性別
			this.rblSex.DataSource=Braletro.Public.Common.Dictionary.Sex.Get();
			this.rblSex.DataTextField="Value";
			this.rblSex.DataValueField="Key";
			this.rblSex.DataBind();
			// Preselects the undisclosed entry only when the dictionary contains its key, so a
			// list without it is left unselected.
			if(this.rblSex.Items.FindByValue(((short)Braletro.Public.Common.Dictionary.Sex.EnumSex.保密).ToString())!=null)
                this.rblSex.Items.FindByValue(((short)Braletro.Public.Common.Dictionary.Sex.EnumSex.保密).ToString()).Selected=true;
			#endregion
			#region 绑定婚姻
			this.rblWedlock.DataSource=Braletro.Public.Common.Dictionary.Wedlock.Get();
			this.rblWedlock.DataTextField="Value";
			this.rblWedlock.DataValueField="Key";
			this.rblWedlock.DataBind();
			if(this.rblWedlock.Items.FindByValue(((short)Braletro.Public.Common.Dictionary.Wedlock.EnumWedlock.保密).ToString())!=null)
                this.rblWedlock.Items.FindByValue(((short)Braletro.Public.Common.Dictionary.Wedlock.EnumWedlock.保密).ToString()).Selected=true;
			#endregion
			#region 排序年
			// Lists 121 years from the current year backwards, so in year Y the entries run Y,
			// Y-1, down to Y-120.
			System.DateTime date=System.DateTime.Now;
			for(int i=0;i<=120;i++)
			{
				this.ddlBirthday_Year.Items.Add(date.Year.ToString());
				date=date.AddYears(-1);
			}
            #endregion
			#region 排序月
			for(int i=1;i<=12;i++)
			{
				this.ddlBirthday_Month.Items.Add(i.ToString());
			}
            #endregion
			#region 排序日
			// Days always run to 31 whatever the month, so impossible dates such as month 2 day 30
			// are not filtered here. They reach the date conversion in btMemberAdd_Click as text.
			for(int i=1;i<=31;i++)
			{
                this.ddlBirthday_Day.Items.Add(i.ToString());
			}
			#endregion
			}
		}

		#region "Evnets OnClick"
		/// <summary>
		/// 按下注册按钮事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btMemberAdd_Click(object sender, System.EventArgs e)
		{
			try	
			{
                #region 验证码检查
				if(this.CheckCodeByMemberRegister)
				{
					// The entered code is compared case-insensitively with the session value for
					// this domain. A missing session value also fails the check.
					if(!(this.Session["ValidateCode_"+Braletro.Common.AppSetting.DomainID]!=null && this.tbValidateCode.Text.ToUpper()==this.Session["ValidateCode_"+Braletro.Common.AppSetting.DomainID].ToString().ToUpper()))
					{
						Braletro.Common.Web.Handler.Error(MyTitle,this.CurrentUrl,string.Empty,new Exception("验证码输入有误！"));
						return;
					}
					// Removed after a match so the same code cannot serve a second registration.
					this.Session.Remove("ValidateCode_"+Braletro.Common.AppSetting.DomainID);
				}
				#endregion
				#region 获得数据
				//获得性别
				short Sex=Caltenix.DataType.Convert.ToInt16(this.rblSex.SelectedValue,(short)1,(short)Braletro.Public.Common.Dictionary.Sex.EnumSex.保密,(short)Braletro.Public.Common.Dictionary.Sex.EnumSex.保密);
				//获得婚姻
				short Wedlock=Caltenix.DataType.Convert.ToInt16(this.rblWedlock.SelectedValue,(short)1,(short)Braletro.Public.Common.Dictionary.Wedlock.EnumWedlock.保密,(short)Braletro.Public.Common.Dictionary.Wedlock.EnumWedlock.保密);
				//获得生日
				System.DateTime Birthday=Caltenix.DataType.Convert.ToDateTime(this.ddlBirthday_Year.SelectedValue+"-"+this.ddlBirthday_Month.SelectedValue+"-"+this.ddlBirthday_Day.SelectedValue,Caltenix.DataType.ConstValue.MixDateTime,System.DateTime.Now,Caltenix.DataType.ConstValue.MixDateTime);
                #endregion
				#region 新建会员
				// Add takes the form values by position: an empty string sits between the QQ and
				// signature values and Birthday comes last. Any change to Add's parameter order
				// must be mirrored here.
				Braletro.Public.BusinessRules.Member br=new Braletro.Public.BusinessRules.Member();
                //进行添加
				br.Add(this.tbLoginName.Text
					,this.tbDisplayName.Text
					,this.tbPassword.Text
					,this.tbEmail.Text
					,this.tbQuestion.Text
					,this.tbAnswer.Text
					,Sex
					,Wedlock
					,this.tbWork.Text
					,this.tbAddress.Text
					,this.tbRealName.Text
					,this.tbPhone.Text
					,this.tbMobile.Text
					,this.tbMSN.Text
					,this.tbQQ.Text
					,string.Empty
					,this.tbSignature.Text
					,this.tbMyLike.Text
					,this.tbIntro.Text
					,Birthday
					);
                #endregion

				string[] Action={"返回会员登录页面"};
				string[] ActionUrl={this.AppUrl+"/Member/Login"+this.ExtensionName};
				Braletro.Common.Web.Handler.Succeed(this.MyTitle+"成功！",Action,ActionUrl);
				return;
			}
			catch(Exception ex)
			{
				// Any exception from the conversions or from Add is shown through the error
				// handler with an empty redirect URL.
				Braletro.Common.Web.Handler.Error(MyTitle,this.CurrentUrl,string.Empty,ex);
			}
		}
		#endregion
		#region 实现回调(ICallbackEventHandler接口)
		/// <summary>
		/// Returns what RaiseCallbackEvent left in CallBackValue, since ASP.NET calls
		/// RaiseCallbackEvent first and this method afterwards.
		/// </summary>
		string System.Web.UI.ICallbackEventHandler.GetCallbackResult()
		{
			return this.CallBackValue;
		}
		void System.Web.UI.ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
		{
			this.CallBackValue=eventArgument;

			#region 参数格式设定
			// The argument must hold at least three '&'-separated parts, passed in order to
			// AddCheck. Fewer than three gives an error message, and extra parts are decoded but
			// ignored.
			string[] Parameters=eventArgument.Split('&');
			if(Parameters.Length<3)
            {
                this.CallBackValue = "回调参数不合法！";
                return;
            }
			#region 解码
			for(int i=0;i<Parameters.Length;i++)
			{
				// Each part is decoded after splitting, so an encoded '&' inside a value does not
				// break the split.
				Parameters[i]=this.Server.UrlDecode(Parameters[i]);
			}
            #endregion
			#endregion
			#region 添加检测...

            try
			{
                Braletro.Public.BusinessRules.Member br=new Braletro.Public.BusinessRules.Member();
				br.AddCheck(Parameters[0],Parameters[1],Parameters[2]);

                // The success text starts with the login name. If AddCheck throws, its message
                // becomes the callback result instead.
                this.CallBackValue = Parameters[0] + "您填写的登录名、显示名称、电子邮件无误，可以注册！";
			}
			catch(Exception ex)
			{
                this.CallBackValue = ex.Message;
			}
			#endregion
			return;
		}
		#endregion
	}
}
