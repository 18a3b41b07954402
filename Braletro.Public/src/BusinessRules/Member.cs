/*
 * Member accounts: loading by ID, login name or display name (entity cache Cache.pbMember first,
 * then a data session), registration, profile and setting updates, deletion, group moves, upload
 * bookkeeping and sign-in. Passwords and prompt answers are stored as the hash that
 * Security.HashEncrypt gives with the MemberPasswordEncode setting (upper-case hex for md5).
 * Login keeps the member ID in the session and, when AppSetting.UseCookie is on and CookieDays is
 * above 0, in the cookie AppSetting.CookieName + "_" + DomainID (subkeys MemberID and MemberKey,
 * the key being a hash of the ID and the stored password, so a password change ends old cookies).
 * SignIn reads them back and returns a guest member (ID 0, the Guest* settings) when nobody is
 * signed in. Every write goes through Update(pbMember), Add or Delete, which refresh the cache.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using NHibernate;
using NHibernate.Criterion;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Public.Entity;
using Caltenix.DataType;

namespace Braletro.Public.BusinessRules
{
	/// <summary>
	/// 会员业务规则类。
	/// </summary>
	public class Member : BaseClass
	{
		#region 载入数据
		/// <summary>
		/// 根据会员ID载入会员,不存在返回null。
		/// </summary>
		public pbMember LoadData(int MemberID)
		{
			if (MemberID < 1)
			{
				return null;
			}
			pbMember ReturnValue = Cache.pbMember.Load(MemberID);
			if (ReturnValue == null)
			{
				DataSession.Open();
				ReturnValue = DataSession.Get(typeof(pbMember), MemberID) as pbMember;
				DataSession.Close();
				Cache.pbMember.Insert(ReturnValue);
			}
			return ReturnValue;
		}

		/// <summary>
		/// 根据登录名载入会员,不存在返回null。
		/// </summary>
		public pbMember LoadData(string LoginName)
		{
			if (string.IsNullOrEmpty(LoginName))
			{
				return null;
			}
			pbMember ReturnValue = Cache.pbMember.Load(LoginName);
			// A cached entry whose name has since changed is not trusted.
			if (ReturnValue == null || string.Compare(ReturnValue.LoginName, LoginName, true) != 0)
			{
				ReturnValue = LoadDataBy("LoginName", LoginName);
			}
			return ReturnValue;
		}

		/// <summary>
		/// 根据显示名称载入会员,不存在返回null。
		/// </summary>
		public pbMember LoadDataByDisplayName(string DisplayName)
		{
			if (string.IsNullOrEmpty(DisplayName))
			{
				return null;
			}
			pbMember ReturnValue = Cache.pbMember.LoadDataByDisplayName(DisplayName);
			if (ReturnValue == null || string.Compare(ReturnValue.DisplayName, DisplayName, true) != 0)
			{
				ReturnValue = LoadDataBy("DisplayName", DisplayName);
			}
			return ReturnValue;
		}

		/// <summary>
		/// 按字段值查询一个会员并缓存。
		/// </summary>
		private pbMember LoadDataBy(string PropertyName, string Value)
		{
			DataSession.Open();
			ICriteria MemberCriteria = DataSession.CreateCriteria(typeof(pbMember));
			MemberCriteria.Add(Restrictions.Eq(PropertyName, Value));
			MemberCriteria.SetMaxResults(1);
			IList MemberList = MemberCriteria.List();
			DataSession.Close();
			if (MemberList.Count < 1)
			{
				return null;
			}
			pbMember ReturnValue = (pbMember)MemberList[0];
			Cache.pbMember.Insert(ReturnValue);
			return ReturnValue;
		}

		/// <summary>
		/// 根据会员ID列表载入会员数据集(忽略无效或不存在的ID)。
		/// </summary>
		public DataSet LoadDataSet(params int[] MemberID)
		{
			ArrayList MemberList = new ArrayList();
			for (int i = 0; i < MemberID.Length; i++)
			{
				pbMember MemberData = LoadData(MemberID[i]);
				if (MemberData != null)
				{
					MemberList.Add(MemberData);
				}
			}
			return NhibernateTools.ConvertDataSet(MemberList, typeof(pbMember));
		}

		/// <summary>
		/// 按条件分页查询会员(空字符串、-1及默认时间范围表示不限)。
		/// </summary>
		public DataSet LoadDataSet(string LoginName, bool IsFullLoginName, string DisplayName, bool IsFullDisplayName, string Email, int MemberGroupID, short Sex, short Wedlock, string LastLoginIP, DateTime MixLastLoginTime, DateTime MaxLastLoginTime, DateTime MixAddTime, DateTime MaxAddTime, int FirstResult, int MaxResults)
		{
			DataSession.Open();
			IList MemberList = QueryBuild(string.Empty, true, LoginName, IsFullLoginName, DisplayName, IsFullDisplayName, Email, MemberGroupID, Sex, Wedlock, LastLoginIP, MixLastLoginTime, MaxLastLoginTime, MixAddTime, MaxAddTime, FirstResult, MaxResults).List();
			DataSession.Close();
			return NhibernateTools.ConvertDataSet(MemberList, typeof(pbMember));
		}

		/// <summary>
		/// 按条件统计会员数量(条件同LoadDataSet)。
		/// </summary>
		public int RecordCount(string LoginName, bool IsFullLoginName, string DisplayName, bool IsFullDisplayName, string Email, int MemberGroupID, short Sex, short Wedlock, string LastLoginIP, DateTime MixLastLoginTime, DateTime MaxLastLoginTime, DateTime MixAddTime, DateTime MaxAddTime)
		{
			DataSession.Open();
			object Count = QueryBuild("SELECT COUNT(*)", false, LoginName, IsFullLoginName, DisplayName, IsFullDisplayName, Email, MemberGroupID, Sex, Wedlock, LastLoginIP, MixLastLoginTime, MaxLastLoginTime, MixAddTime, MaxAddTime, -1, -1).UniqueResult();
			DataSession.Close();
			return System.Convert.ToInt32(Count);
		}

		/// <summary>
		/// 构造会员查询HQL,所有值以参数传入。
		/// </summary>
		private IQuery QueryBuild(string Select, bool NeedOrder, string LoginName, bool IsFullLoginName, string DisplayName, bool IsFullDisplayName, string Email, int MemberGroupID, short Sex, short Wedlock, string LastLoginIP, DateTime MixLastLoginTime, DateTime MaxLastLoginTime, DateTime MixAddTime, DateTime MaxAddTime, int FirstResult, int MaxResults)
		{
			HQL hql = new HQL();
			hql.Select = Select;
			hql.From = "FROM Braletro.Public.Entity.pbMember as pbMember";
			if (NeedOrder)
			{
				hql.OrderExpressionSet("pbMember.AddTime", false);
			}
			Hashtable Params = new Hashtable();
			if (!string.IsNullOrEmpty(LoginName))
			{
				hql.WhereExpressionSet(IsFullLoginName ? "pbMember.LoginName = :LoginName" : "pbMember.LoginName LIKE :LoginName", "AND");
				Params["LoginName"] = IsFullLoginName ? LoginName : "%" + LoginName + "%";
			}
			if (!string.IsNullOrEmpty(DisplayName))
			{
				hql.WhereExpressionSet(IsFullDisplayName ? "pbMember.DisplayName = :DisplayName" : "pbMember.DisplayName LIKE :DisplayName", "AND");
				Params["DisplayName"] = IsFullDisplayName ? DisplayName : "%" + DisplayName + "%";
			}
			if (!string.IsNullOrEmpty(Email))
			{
				hql.WhereExpressionSet("pbMember.Email LIKE :Email", "AND");
				Params["Email"] = "%" + Email + "%";
			}
			if (!string.IsNullOrEmpty(LastLoginIP))
			{
				hql.WhereExpressionSet("pbMember.LastLoginIP LIKE :LastLoginIP", "AND");
				Params["LastLoginIP"] = LastLoginIP + "%";
			}
			if (MemberGroupID > 0)
			{
				hql.WhereExpressionSet("pbMember.MemberGroupID = :MemberGroupID", "AND");
				Params["MemberGroupID"] = MemberGroupID;
			}
			if (Sex > 0)
			{
				hql.WhereExpressionSet("pbMember.Sex = :Sex", "AND");
				Params["Sex"] = Sex;
			}
			if (Wedlock > 0)
			{
				hql.WhereExpressionSet("pbMember.Wedlock = :Wedlock", "AND");
				Params["Wedlock"] = Wedlock;
			}
			if (MixLastLoginTime > ConstValue.MixDateTime)
			{
				hql.WhereExpressionSet("pbMember.LastLoginTime >= :MixLastLoginTime", "AND");
				Params["MixLastLoginTime"] = MixLastLoginTime;
			}
			if (MaxLastLoginTime < ConstValue.MaxDateTime)
			{
				hql.WhereExpressionSet("pbMember.LastLoginTime <= :MaxLastLoginTime", "AND");
				Params["MaxLastLoginTime"] = MaxLastLoginTime;
			}
			if (MixAddTime > ConstValue.MixDateTime)
			{
				hql.WhereExpressionSet("pbMember.AddTime >= :MixAddTime", "AND");
				Params["MixAddTime"] = MixAddTime;
			}
			if (MaxAddTime < ConstValue.MaxDateTime)
			{
				hql.WhereExpressionSet("pbMember.AddTime <= :MaxAddTime", "AND");
				Params["MaxAddTime"] = MaxAddTime;
			}
			IQuery q = DataSession.CreateQuery(hql.GetHQL());
			foreach (DictionaryEntry Param in Params)
			{
				q.SetParameter((string)Param.Key, Param.Value);
			}
			if (FirstResult > -1)
			{
				q.SetFirstResult(FirstResult);
			}
			if (MaxResults > -1)
			{
				q.SetMaxResults(MaxResults);
			}
			return q;
		}
		#endregion

		#region 登录与验证
		/// <summary>
		/// 校验登录名与密码,成功返回会员,失败抛出例外。SecurityKey为空时不校验安全码。
		/// </summary>
		public pbMember Check(string LoginName, string Password, string SecurityKey)
		{
			return Check(LoadData(LoginName), Password, SecurityKey);
		}

		/// <summary>
		/// 校验会员ID与密码,成功返回会员,失败抛出例外。SecurityKey为空时不校验安全码。
		/// </summary>
		public pbMember Check(int MemberID, string Password, string SecurityKey)
		{
			return Check(LoadData(MemberID), Password, SecurityKey);
		}

		private pbMember Check(pbMember MemberData, string Password, string SecurityKey)
		{
			if (MemberData == null || MemberData.Password != HashEncrypt(Password ?? string.Empty))
			{
				throw new Other("登录名或密码错误!");
			}
			if (!string.IsNullOrEmpty(SecurityKey) && SecurityKey != MemberData.SecurityKey)
			{
				throw new Other("安全码错误!");
			}
			return MemberData;
		}

		/// <summary>
		/// 会员登录:校验密码,记录登录时间与IP,写入Session;CookieDays大于0且启用Cookie时写入Cookie。
		/// </summary>
		public pbMember Login(string LoginName, string Password, int CookieDays)
		{
			pbMember MemberData = Check(LoginName, Password, string.Empty);
			ComeToday(MemberData);
			MemberData.LastLoginTime = DateTime.Now;
			MemberData.LastComeTime = DateTime.Now;
			MemberData.LastLoginIP = Caltenix.Web.Request.GetClientIP(true);
			Update(MemberData);

			HttpContext Context = HttpContext.Current;
			Context.Session[SessionKey] = MemberData.ID;
			if (AppSetting.UseCookie && CookieDays > 0)
			{
				HttpCookie MemberCookie = Context.Request.Cookies[CookieName] ?? new HttpCookie(CookieName);
				MemberCookie["MemberID"] = MemberData.ID.ToString();
				MemberCookie["MemberKey"] = CookieKey(MemberData);
				MemberCookie.Expires = DateTime.Now.AddDays(CookieDays);
				SetCookie(MemberCookie);
			}
			return MemberData;
		}

		/// <summary>
		/// 会员退出:清除Session与Cookie中的登录信息。
		/// </summary>
		public void Logout()
		{
			HttpContext Context = HttpContext.Current;
			Context.Session.Remove(SessionKey);
			HttpCookie MemberCookie = Context.Request.Cookies[CookieName];
			if (MemberCookie != null)
			{
				MemberCookie.Values.Remove("MemberID");
				MemberCookie.Values.Remove("MemberKey");
				if (MemberCookie.Values.Count == 0)
				{
					MemberCookie.Expires = DateTime.Now.AddDays(-1);
				}
				SetCookie(MemberCookie);
			}
		}

		/// <summary>
		/// 取得当前访问者:已登录的会员(Session或Cookie),否则为游客(ID为0)。
		/// </summary>
		public pbMember SignIn()
		{
			pbMember MemberData = null;
			HttpContext Context = HttpContext.Current;
			if (Context != null && Context.Session != null && Context.Session[SessionKey] is int)
			{
				MemberData = LoadData((int)Context.Session[SessionKey]);
			}
			else if (Context != null && AppSetting.UseCookie && Context.Request.Cookies[CookieName] != null)
			{
				HttpCookie MemberCookie = Context.Request.Cookies[CookieName];
				MemberData = LoadData(Caltenix.DataType.Convert.ToInt32(MemberCookie["MemberID"], 1, int.MaxValue, 0));
				if (MemberData != null && MemberCookie["MemberKey"] == CookieKey(MemberData))
				{
					if (Context.Session != null)
					{
						Context.Session[SessionKey] = MemberData.ID;
					}
				}
				else
				{
					MemberData = null;
				}
			}
			if (MemberData != null && ComeToday(MemberData))
			{
				Update(MemberData);
			}
			if (MemberData == null)
			{
				MemberData = new pbMember();
				MemberData.ID = 0;
				MemberData.MemberGroupID = Caltenix.DataType.Convert.ToInt32(Config.Get("GuestUserGroupID"), 1, int.MaxValue, 0);
				MemberData.LoginName = Config.Get("GuestLoginName");
				MemberData.DisplayName = Config.Get("GuestDisplayName");
			}
			return MemberData;
		}

		/// <summary>
		/// 会员当天第一次到访时记下到访时间并将当日上传数归零,返回是否有改动。
		/// The upload pages compare UploadOnToday with the group's daily limit before they upload,
		/// so the count has to start again when the member comes on a new day, not on his upload.
		/// </summary>
		private static bool ComeToday(pbMember MemberData)
		{
			if (MemberData.LastComeTime.Date == DateTime.Today)
			{
				return false;
			}
			MemberData.LastComeTime = DateTime.Now;
			MemberData.UploadOnToday = 0;
			return true;
		}

		private static string SessionKey
		{
			get { return "Braletro_MemberID_" + AppSetting.DomainID; }
		}

		private static string CookieName
		{
			get { return AppSetting.CookieName + "_" + AppSetting.DomainID; }
		}

		private static string CookieKey(pbMember MemberData)
		{
			return HashEncrypt(MemberData.ID + "|" + MemberData.Password);
		}

		private static void SetCookie(HttpCookie MemberCookie)
		{
			if (!string.IsNullOrEmpty(AppSetting.CookieDomain))
			{
				MemberCookie.Domain = AppSetting.CookieDomain;
			}
			if (!string.IsNullOrEmpty(AppSetting.CookiePath))
			{
				MemberCookie.Path = AppSetting.CookiePath;
			}
			HttpContext.Current.Response.Cookies.Set(MemberCookie);
		}

		private static string HashEncrypt(string Value)
		{
			return Braletro.Common.Helper.Security.HashEncrypt(Value, Config.Get("MemberPasswordEncode"));
		}
		#endregion

		#region 注册
		/// <summary>
		/// 检查登录名、显示名称与电子邮件是否可用于注册,不可用时抛出例外。
		/// </summary>
		public void AddCheck(string LoginName, string DisplayName, string Email)
		{
			LoginName = Filter(LoginName, pbMember.__LoginName, "登录名", pbMember.LoginName_MixLength, pbMember.LoginName_MaxLength, LoginNameSafeLevel);
			DisplayName = Filter(DisplayName, pbMember.__DisplayName, "显示名称", pbMember.DisplayName_MixLength, pbMember.DisplayName_MaxLength, pbMember.DisplayName_SafeLevel);
			EmailCheck(Email);
			// RegWord holds one reserved word per line; names containing one are refused.
			foreach (string Word in (Config.Get("RegWord") ?? string.Empty).Split('\n'))
			{
				string RegWord = Word.Trim();
				if (RegWord.Length > 0 && (LoginName.IndexOf(RegWord, StringComparison.OrdinalIgnoreCase) > -1 || DisplayName.IndexOf(RegWord, StringComparison.OrdinalIgnoreCase) > -1))
				{
					throw new Other("登录名或显示名称包含系统保留字符:" + RegWord);
				}
			}
			NameUsedCheck(0, LoginName, DisplayName);
		}

		/// <summary>
		/// 注册新会员,返回新会员ID。
		/// </summary>
		public int Add(string LoginName, string DisplayName, string Password, string Email, string Question, string Answer, short Sex, short Wedlock, string Work, string Address, string RealName, string Phone, string Mobile, string MSN, string QQ, string Face, string Signature, string MyLike, string Intro, DateTime Birthday)
		{
			if (!Caltenix.DataType.Convert.ToBoolean(Config.Get("AllowMemberRegister"), true))
			{
				throw new Other("系统暂停新会员注册!");
			}
			AddCheck(LoginName, DisplayName, Email);
			pbMember MemberData = new pbMember();
			MemberData.LoginName = LoginName.Trim();
			MemberData.DisplayName = DisplayName.Trim();
			MemberData.Email = Email;
			MemberData.Password = HashEncrypt(Filter(Password, pbMember.__Password, "密码", pbMember.Password_MixLength, pbMember.Password_MaxLength, pbMember.Password_SafeLevel));
			MemberData.SecurityKey = string.Empty;
			MemberData.MemberGroupID = Caltenix.DataType.Convert.ToInt32(Config.Get("DefaultGroupID"), 1, int.MaxValue, 1);
			MemberData.Face = Filter(Face, pbMember.__Face, "头像", pbMember.Face_MixLength, pbMember.Face_MaxLength, pbMember.Face_SafeLevel);
			MemberData.FaceWidth = -1;
			MemberData.FaceHeight = -1;
			MemberData.Photo = string.Empty;
			MemberData.Score = 1;
			MemberData.LastLoginIP = Caltenix.Web.Request.GetClientIP(true);
			MemberData.LastLoginTime = DateTime.Now;
			MemberData.LastComeTime = DateTime.Now;
			MemberData.AddTime = DateTime.Now;
			MemberData.UpdateTime = DateTime.Now;
			SetInfo(MemberData, Question, Answer, Sex, Wedlock, Work, Address, RealName, Phone, Mobile, MSN, QQ, Signature, MyLike, Intro, Birthday);
			try
			{
				DataSession.Open();
				DataSession.Save(MemberData);
				DataSession.Flush();
			}
			catch (Exception e)
			{
				throw new InsertData(e);
			}
			finally
			{
				DataSession.Close();
			}
			Cache.pbMember.Insert(MemberData);
			return MemberData.ID;
		}
		#endregion

		#region 更新
		/// <summary>
		/// 更新会员资料。Password为空时不修改密码;Answer与已存值相同时保持不变,否则重新加密保存。
		/// </summary>
		public void UpdateInfo(int MemberID, string Password, string Question, string Answer, short Sex, short Wedlock, string Work, string Address, string RealName, string Phone, string Mobile, string MSN, string QQ, string Face, int FaceWidth, int FaceHeight, string Photo, string Signature, string MyLike, string Intro, DateTime Birthday)
		{
			pbMember MemberData = LoadData(MemberID);
			if (MemberData == null)
			{
				throw new DataIsNull("会员");
			}
			if (!string.IsNullOrEmpty(Password))
			{
				Password = HashEncrypt(Filter(Password, pbMember.__Password, "密码", pbMember.Password_MixLength, pbMember.Password_MaxLength, pbMember.Password_SafeLevel));
			}
			if (FaceWidth < pbMember.FaceWidth_MixValue || FaceWidth > pbMember.FaceWidth_MaxValue)
			{
				throw new ParamsError(pbMember.__FaceWidth, "头像宽度", pbMember.FaceWidth_MixValue, pbMember.FaceWidth_MaxValue);
			}
			if (FaceHeight < pbMember.FaceHeight_MixValue || FaceHeight > pbMember.FaceHeight_MaxValue)
			{
				throw new ParamsError(pbMember.__FaceHeight, "头像高度", pbMember.FaceHeight_MixValue, pbMember.FaceHeight_MaxValue);
			}
			Face = Filter(Face, pbMember.__Face, "头像", pbMember.Face_MixLength, pbMember.Face_MaxLength, pbMember.Face_SafeLevel);
			Photo = Filter(Photo, pbMember.__Photo, "照片", pbMember.Photo_MixLength, pbMember.Photo_MaxLength, pbMember.Photo_SafeLevel);
			if (Answer == MemberData.Answer)
			{
				Answer = null;
			}
			SetInfo(MemberData, Question, Answer, Sex, Wedlock, Work, Address, RealName, Phone, Mobile, MSN, QQ, Signature, MyLike, Intro, Birthday);
			if (!string.IsNullOrEmpty(Password))
			{
				MemberData.Password = Password;
			}
			MemberData.Face = Face;
			MemberData.FaceWidth = FaceWidth;
			MemberData.FaceHeight = FaceHeight;
			MemberData.Photo = Photo;
			Update(MemberData);
		}

		/// <summary>
		/// 管理员修改会员的登录名、显示名称、电子邮件及所属会员组。
		/// </summary>
		public void UpdateSetting(int MemberID, string LoginName, string DisplayName, string Email, int MemberGroupID)
		{
			pbMember MemberData = LoadData(MemberID);
			if (MemberData == null)
			{
				throw new DataIsNull("会员");
			}
			LoginName = Filter(LoginName, pbMember.__LoginName, "登录名", pbMember.LoginName_MixLength, pbMember.LoginName_MaxLength, LoginNameSafeLevel);
			DisplayName = Filter(DisplayName, pbMember.__DisplayName, "显示名称", pbMember.DisplayName_MixLength, pbMember.DisplayName_MaxLength, pbMember.DisplayName_SafeLevel);
			EmailCheck(Email);
			if (new MemberGroup().LoadData(MemberGroupID) == null)
			{
				throw new DataIsNull("会员组");
			}
			NameUsedCheck(MemberID, LoginName, DisplayName);
			MemberData.LoginName = LoginName;
			MemberData.DisplayName = DisplayName;
			MemberData.Email = Email;
			MemberData.MemberGroupID = MemberGroupID;
			Update(MemberData);
		}

		/// <summary>
		/// 将会员移动到指定会员组(忽略无效或不存在的会员ID)。
		/// </summary>
		public void MemberGroupChange(int MemberGroupID, params int[] MemberID)
		{
			if (new MemberGroup().LoadData(MemberGroupID) == null)
			{
				throw new DataIsNull("目标会员组");
			}
			for (int i = 0; i < MemberID.Length; i++)
			{
				pbMember MemberData = LoadData(MemberID[i]);
				if (MemberData != null)
				{
					MemberData.MemberGroupID = MemberGroupID;
					Update(MemberData);
				}
			}
		}

		/// <summary>
		/// 更新会员上传信息:IsRelease为false时增加已用空间与当日上传数,为true时释放空间。
		/// </summary>
		public void UpdateUploadInfo(int MemberID, int FileSize, bool IsRelease)
		{
			pbMember MemberData = LoadData(MemberID);
			if (MemberData == null)
			{
				throw new DataIsNull("会员");
			}
			if (IsRelease)
			{
				MemberData.UploadSize = Math.Max(0, MemberData.UploadSize - FileSize);
			}
			else
			{
				ComeToday(MemberData);
				MemberData.UploadSize += FileSize;
				MemberData.UploadOnToday++;
			}
			Update(MemberData);
		}

		/// <summary>
		/// 保存会员实体并刷新缓存。
		/// </summary>
		public void Update(pbMember MemberData)
		{
			MemberData.UpdateTime = DateTime.Now;
			try
			{
				DataSession.Open();
				DataSession.Update(MemberData);
				DataSession.Flush();
			}
			catch (Exception e)
			{
				throw new UpdateData(e);
			}
			finally
			{
				DataSession.Close();
			}
			Cache.pbMember.Delete(MemberData.ID);
			Cache.pbMember.Insert(MemberData);
		}
		#endregion

		#region 删除
		/// <summary>
		/// 删除会员(忽略无效或不存在的会员ID),系统会员不允许删除。
		/// </summary>
		public void Delete(params int[] MemberID)
		{
			for (int i = 0; i < MemberID.Length; i++)
			{
				pbMember MemberData = LoadData(MemberID[i]);
				if (MemberData == null)
				{
					continue;
				}
				if (MemberData.IsSystem)
				{
					throw new Other("系统会员 " + MemberData.LoginName + " 不允许删除!");
				}
				try
				{
					DataSession.Open();
					DataSession.Delete(MemberData);
					DataSession.Flush();
				}
				catch (Exception e)
				{
					throw new DeleteData(e);
				}
				finally
				{
					DataSession.Close();
				}
				Cache.pbMember.Delete(MemberData.ID);
			}
		}
		#endregion

		#region 工具方法
		/// <summary>
		/// 登录名的安全级别:AllowUTFName设置为True时允许非ASCII字符。
		/// </summary>
		private static string LoginNameSafeLevel
		{
			get { return Caltenix.DataType.Convert.ToBoolean(Config.Get("AllowUTFName"), false) ? "1111110" : pbMember.LoginName_SafeLevel; }
		}

		/// <summary>
		/// 电子邮件格式或长度不符时抛出参数错误。
		/// </summary>
		private static void EmailCheck(string Email)
		{
			if (!TextCheck.IsEmail(Email) || Email.Length > pbMember.Email_MaxLength)
			{
				throw new ParamsError(pbMember.__Email, "电子邮件", pbMember.Email_MixLength, pbMember.Email_MaxLength, "1111110");
			}
		}

		/// <summary>
		/// 登录名或显示名称已被其他会员(ID不等于MemberID)使用时抛出例外。
		/// </summary>
		private void NameUsedCheck(int MemberID, string LoginName, string DisplayName)
		{
			pbMember OtherMember = LoadData(LoginName);
			if (OtherMember != null && OtherMember.ID != MemberID)
			{
				throw new Other("登录名 " + LoginName + " 已被使用!");
			}
			OtherMember = LoadDataByDisplayName(DisplayName);
			if (OtherMember != null && OtherMember.ID != MemberID)
			{
				throw new Other("显示名称 " + DisplayName + " 已被使用!");
			}
		}

		/// <summary>
		/// 过滤文本,被拒绝时抛出参数错误。
		/// </summary>
		private static string Filter(string Value, string Name, string DisplayName, int MixLength, int MaxLength, string SafeLevel)
		{
			bool Reject;
			Value = TextCheck.SafeFilter(Value, string.Empty, MixLength, MaxLength, SafeLevel, false, out Reject);
			if (Reject)
			{
				throw new ParamsError(Name, DisplayName, MixLength, MaxLength, SafeLevel);
			}
			return Value;
		}

		/// <summary>
		/// 校验并写入个人资料字段(Answer为null时保持原值)。
		/// </summary>
		private static void SetInfo(pbMember MemberData, string Question, string Answer, short Sex, short Wedlock, string Work, string Address, string RealName, string Phone, string Mobile, string MSN, string QQ, string Signature, string MyLike, string Intro, DateTime Birthday)
		{
			if (Sex < pbMember.Sex_MixValue || Sex > pbMember.Sex_MaxValue)
			{
				throw new ParamsError(pbMember.__Sex, "性别", pbMember.Sex_MixValue, pbMember.Sex_MaxValue);
			}
			if (Wedlock < pbMember.Wedlock_MixValue || Wedlock > pbMember.Wedlock_MaxValue)
			{
				throw new ParamsError(pbMember.__Wedlock, "婚姻状况", pbMember.Wedlock_MixValue, pbMember.Wedlock_MaxValue);
			}
			MemberData.Question = Filter(Question, pbMember.__Question, "密码提示问题", pbMember.Question_MixLength, pbMember.Question_MaxLength, pbMember.Question_SafeLevel);
			if (Answer != null)
			{
				Answer = Filter(Answer, pbMember.__Answer, "密码提示答案", pbMember.Answer_MixLength, pbMember.Answer_MaxLength, pbMember.Answer_SafeLevel);
				MemberData.Answer = Answer.Length > 0 ? HashEncrypt(Answer) : string.Empty;
			}
			MemberData.Sex = Sex;
			MemberData.Wedlock = Wedlock;
			MemberData.Work = Filter(Work, pbMember.__Work, "工作", pbMember.Work_MixLength, pbMember.Work_MaxLength, pbMember.Work_SafeLevel);
			MemberData.Address = Filter(Address, pbMember.__Address, "地址", pbMember.Address_MixLength, pbMember.Address_MaxLength, pbMember.Address_SafeLevel);
			MemberData.RealName = Filter(RealName, pbMember.__RealName, "真实姓名", pbMember.RealName_MixLength, pbMember.RealName_MaxLength, pbMember.RealName_SafeLevel);
			MemberData.Phone = Filter(Phone, pbMember.__Phone, "电话", pbMember.Phone_MixLength, pbMember.Phone_MaxLength, pbMember.Phone_SafeLevel);
			MemberData.Mobile = Filter(Mobile, pbMember.__Mobile, "手机", pbMember.Mobile_MixLength, pbMember.Mobile_MaxLength, pbMember.Mobile_SafeLevel);
			MemberData.MSN = Filter(MSN, pbMember.__MSN, "MSN", pbMember.MSN_MixLength, pbMember.MSN_MaxLength, pbMember.MSN_SafeLevel);
			MemberData.QQ = Filter(QQ, pbMember.__QQ, "QQ", pbMember.QQ_MixLength, pbMember.QQ_MaxLength, pbMember.QQ_SafeLevel);
			MemberData.Signature = Filter(Signature, pbMember.__Signature, "签名", pbMember.Signature_MixLength, pbMember.Signature_MaxLength, pbMember.Signature_SafeLevel);
			MemberData.MyLike = Filter(MyLike, pbMember.__MyLike, "爱好", pbMember.MyLike_MixLength, pbMember.MyLike_MaxLength, pbMember.MyLike_SafeLevel);
			MemberData.Intro = Filter(Intro, pbMember.__Intro, "个人简介", pbMember.Intro_MixLength, pbMember.Intro_MaxLength, pbMember.Intro_SafeLevel);
			MemberData.Birthday = Birthday;
		}
		#endregion
	}
}
