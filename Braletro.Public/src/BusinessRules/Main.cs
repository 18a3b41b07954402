/*
 * Saves the site-wide settings to the configuration store and screens visitor addresses against a
 * blocked list. UpdateSystemSetting pairs each setting name with its value as text and passes both
 * arrays to Config.Update in one call. IPBlock() reads the caller's address and hands it to
 * IPBlock(string). That overload asks GetIPBlock for the list and throws on the first entry that
 * matches. GetIPBlock reads the list from the IPBlock configuration value and, depending on
 * AppSetting.CacheLevel, reads it from or stores it into the cache under one key.
 */
using System;
using NHibernate;
using NHibernate.Criterion;
using System.Collections.Generic;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper.Caching;

namespace Braletro.Public.BusinessRules
{
	/// <summary>
	/// 主业务规则类。
	/// </summary>
	public class Main : BaseClass
	{
		#region "My.config 相关(更新系统设置信息)"
		/// <summary>
		/// 更新系统设置信息。
		/// </summary>
		/// <id>
		/// System_Setting__0001
		/// </id>
		public void UpdateSystemSetting(
			string SiteName,
			string SiteUrl,
			string MemberPasswordEncode,
			string Copyright,
			short DefaultTagState,
			short DefaultTagRating,
			short OnlineTimeOut,
			short ViewCountTimeSpan,
			bool CheckCodeByMemberRegister,
			bool CheckCodeByMemberLogin,
			bool AllowMemberRegister,
			int DefaultGroupID,
			string SendmailAddress,
			bool SendmailBySmtp,
			string SmtpServer,
			string SmtpAccount,
			string SmtpPassword,
			bool IsHideUrl,
			bool IsPreviewImage,
			short PreviewImageWidth,
			short PreviewImageHeight,
			short PreviewImageType,
			short Watermark,
			string WatermarkText,
			short WatermarkFontSize,
			string WatermarkFontColor,
			string WatermarkFontName,
			string WatermarkImageUrl,
			short WatermarkAlpha,
			bool WatermarkCleanBg,
			short WatermarkWidth,
			short WatermarkHeight,
			short WatermarkPlace,
			int GuestUserGroupID,
			string GuestLoginName,
			string GuestDisplayName,
			string SystemName,
			bool DefaultAllowMyDomainName,
			string BloggerDomainName,
			string BloggerPath,
			string PasswordEncode,
			string AdminMail,
			string Keyword,
			string DefaultSkin,
			short State,
			bool NewBlogger,
			bool PostCheck,
			bool SearchBody,
			bool GuestComment,
			short MaxBadWord,
			short PostTimeSpan,
			short CommentTimeSpan,
			short PostMaxWord,
			short CommentMaxWord,
			bool CheckCodeByComment,
			short BloggerPageSize,
			short PostPageSize,
			bool CommentDesc,
			int MenuLinkID,
			int FriendLinkID)
		{
			//更新设置..........................
			#region 准备数组
			string[] key = { 
				"SiteName",
				"SiteUrl",
				"MemberPasswordEncode",
				"Copyright",
				"DefaultTagState",
				"DefaultTagRating",
				"OnlineTimeOut",
				"ViewCountTimeSpan",
				"CheckCodeByMemberRegister",
				"CheckCodeByMemberLogin",
				"AllowMemberRegister",
				"DefaultGroupID",
				"SendmailAddress",
				"SendmailBySmtp",
				"SmtpServer",
				"SmtpAccount",
				"SmtpPassword",
				"IsHideUrl",
				"IsPreviewImage",
				"PreviewImageWidth",
				"PreviewImageHeight",
				"PreviewImageType",
				"Watermark",
				"WatermarkText",
				"WatermarkFontSize",
				"WatermarkFontColor",
				"WatermarkFontName",
				"WatermarkImageUrl",
				"WatermarkAlpha",
				"WatermarkCleanBg",
				"WatermarkWidth",
				"WatermarkHeight",
				"WatermarkPlace",
				"GuestUserGroupID",
				"GuestLoginName",
				"GuestDisplayName",
				"SystemName",
				"DefaultAllowMyDomainName",
				"BloggerDomainName",
				"BloggerPath",
				"PasswordEncode",
				"AdminMail",
				"Keyword",
				"DefaultSkin",
				"State",
				"NewBlogger",
				"PostCheck",
				"SearchBody",
				"GuestComment",
				"MaxBadWord",
				"PostTimeSpan",
				"CommentTimeSpan",
				"PostMaxWord",
				"CommentMaxWord",
				"CheckCodeByComment",
				"BloggerPageSize",
				"PostPageSize",
				"CommentDesc",
				"MenuLinkID",
				"FriendLinkID",
				};

			// Each value must sit at the same index as its name in key, because Config.Update
			// receives the two arrays side by side. A new setting therefore needs an entry at the
			// same position in both arrays. Numbers and flags are stored as their ToString text,
			// so a true flag is saved as "True".
			string[] value = { 
				SiteName,
				SiteUrl,
				MemberPasswordEncode,
				Copyright,
				DefaultTagState.ToString(),
				DefaultTagRating.ToString(),
				OnlineTimeOut.ToString(),
				ViewCountTimeSpan.ToString(),
				CheckCodeByMemberRegister.ToString(),
				CheckCodeByMemberLogin.ToString(),
				AllowMemberRegister.ToString(),
				DefaultGroupID.ToString(),
				SendmailAddress,
				SendmailBySmtp.ToString(),
				SmtpServer,
				SmtpAccount,
				SmtpPassword,
				IsHideUrl.ToString(),
				IsPreviewImage.ToString(),
				PreviewImageWidth.ToString(),
				PreviewImageHeight.ToString(),
				PreviewImageType.ToString(),
				Watermark.ToString(),
				WatermarkText,
				WatermarkFontSize.ToString(),
				WatermarkFontColor,
				WatermarkFontName,
				WatermarkImageUrl,
				WatermarkAlpha.ToString(),
				WatermarkCleanBg.ToString(),
				WatermarkWidth.ToString(),
				WatermarkHeight.ToString(),
				WatermarkPlace.ToString(),
				GuestUserGroupID.ToString(),
				GuestLoginName,
				GuestDisplayName,
				SystemName,
				DefaultAllowMyDomainName.ToString(),
				BloggerDomainName,
				BloggerPath,
				PasswordEncode,
				AdminMail,
				Keyword,
				DefaultSkin,
				State.ToString(),
				NewBlogger.ToString(),
				PostCheck.ToString(),
				SearchBody.ToString(),
				GuestComment.ToString(),
				MaxBadWord.ToString(),
				PostTimeSpan.ToString(),
				CommentTimeSpan.ToString(),
				PostMaxWord.ToString(),
				CommentMaxWord.ToString(),
				CheckCodeByComment.ToString(),
				BloggerPageSize.ToString(),
				PostPageSize.ToString(),
				CommentDesc.ToString(),
				MenuLinkID.ToString(),
				FriendLinkID.ToString(),
				};
			#endregion
			Config.Update(key, value);
		}
		/// <summary>
		/// 更新系统设置信息(同时更新AllowUTFName)。
		/// </summary>
		public void UpdateSystemSetting(
			string SiteName,
			string SiteUrl,
			string MemberPasswordEncode,
			string Copyright,
			short DefaultTagState,
			short DefaultTagRating,
			short OnlineTimeOut,
			short ViewCountTimeSpan,
			bool CheckCodeByMemberRegister,
			bool CheckCodeByMemberLogin,
			bool AllowMemberRegister,
			int DefaultGroupID,
			string SendmailAddress,
			bool SendmailBySmtp,
			string SmtpServer,
			string SmtpAccount,
			string SmtpPassword,
			bool IsHideUrl,
			bool IsPreviewImage,
			short PreviewImageWidth,
			short PreviewImageHeight,
			short PreviewImageType,
			short Watermark,
			string WatermarkText,
			short WatermarkFontSize,
			string WatermarkFontColor,
			string WatermarkFontName,
			string WatermarkImageUrl,
			short WatermarkAlpha,
			bool WatermarkCleanBg,
			short WatermarkWidth,
			short WatermarkHeight,
			short WatermarkPlace,
			int GuestUserGroupID,
			string GuestLoginName,
			string GuestDisplayName,
			string SystemName,
			bool DefaultAllowMyDomainName,
			string BloggerDomainName,
			string BloggerPath,
			string PasswordEncode,
			string AdminMail,
			string Keyword,
			string DefaultSkin,
			short State,
			bool NewBlogger,
			bool PostCheck,
			bool SearchBody,
			bool GuestComment,
			short MaxBadWord,
			short PostTimeSpan,
			short CommentTimeSpan,
			short PostMaxWord,
			short CommentMaxWord,
			bool CheckCodeByComment,
			short BloggerPageSize,
			short PostPageSize,
			bool CommentDesc,
			int MenuLinkID,
			int FriendLinkID,
			bool AllowUTFName)
		{
			UpdateSystemSetting(SiteName, SiteUrl, MemberPasswordEncode, Copyright, DefaultTagState, DefaultTagRating, OnlineTimeOut, ViewCountTimeSpan, CheckCodeByMemberRegister, CheckCodeByMemberLogin, AllowMemberRegister, DefaultGroupID, SendmailAddress, SendmailBySmtp, SmtpServer, SmtpAccount, SmtpPassword, IsHideUrl, IsPreviewImage, PreviewImageWidth, PreviewImageHeight, PreviewImageType, Watermark, WatermarkText, WatermarkFontSize, WatermarkFontColor, WatermarkFontName, WatermarkImageUrl, WatermarkAlpha, WatermarkCleanBg, WatermarkWidth, WatermarkHeight, WatermarkPlace, GuestUserGroupID, GuestLoginName, GuestDisplayName, SystemName, DefaultAllowMyDomainName, BloggerDomainName, BloggerPath, PasswordEncode, AdminMail, Keyword, DefaultSkin, State, NewBlogger, PostCheck, SearchBody, GuestComment, MaxBadWord, PostTimeSpan, CommentTimeSpan, PostMaxWord, CommentMaxWord, CheckCodeByComment, BloggerPageSize, PostPageSize, CommentDesc, MenuLinkID, FriendLinkID);
			Config.Update("AllowUTFName", AllowUTFName.ToString());
		}
		#endregion
		#region "IP禁止。。。(一个前台页面单独调用的方法,判断IP是否允许访问博客)"
		/// <summary>
		/// 获得系统的禁止IP列表。数组长度为0则说明未设置IP黑名单。
		/// 同时IP列表将被缓存起来。如果配置文件发生变化，将失去影响该缓存状态。
		/// </summary>
		/// <id>
		/// Sys_IPBlock_Get__0001
		/// </id>
		public string[] GetIPBlock()
		{
			string[] data = null;

			#region 从缓存中读出禁止IP列表
			// At cache level 0 the cache is never read and data stays null, so the configuration
			// value is split again on every call.
			if (AppSetting.CacheLevel > 0)
			{
				data = Cache<string[]>.Get(AppSetting.CacheName + "_IPBlockList");
			}
			if (data == null)
			{
				#region 从数据库中获取IP
				data = (Config.Get("IPBlock")).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				#endregion
				// Trimming and caching happen only above level 1; at level 1 the split lines are
				// returned as they are and nothing is stored.
				if (AppSetting.CacheLevel > 1)
				{
					#region 整体格式化.将每个IP后无效的"\r\n"去了
					List<string> IPRow = new List<string>();
					for (int i = 0; i < data.Length; i++)
					{
						//去掉每行末尾的空白字符
						data[i] = data[i].TrimEnd();
						if (String.IsNullOrEmpty(data[i])) continue;
						IPRow.Add(data[i]);
					}
					// Replaces data with the kept, trimmed lines; this is the array that gets
					// cached and returned.
					data = IPRow.ToArray();
					#endregion
					#region 加入缓存,依赖文件My.config
					string FileName = AppSetting.AppPath + "\\Common\\Config\\My.config";
					// The entry depends on My.config under AppSetting.AppPath, so editing that
					// file drops the cached list. It also lapses after AppSetting.CacheTimeOut
					// seconds.
					Cache<string[]>.Insert(
					AppSetting.CacheName + "_IPBlockList",
					data,
					new Braletro.Common.Helper.Caching.Cache.CacheDependency(FileName),
					Braletro.Common.Helper.Caching.Cache.NoAbsoluteExpiration,
					System.TimeSpan.FromSeconds(AppSetting.CacheTimeOut),
					CacheItemPriority.Normal,
					null
					);
					#endregion
				}
			}
			#endregion

			return data;
		}
		/// <summary>
		/// 当调用该方法时，会自动获取客户端IP地址，检查是否被禁止访问，若不能访问则抛出例外。
		/// </summary>
		/// <id>
		/// Sys_IPBlock__0002
		/// </id>
		public void IPBlock()
		{
			// The address comes from Caltenix.Web.Request, and all matching is done by the overload
			// below.
			string ClientIP = Caltenix.Web.Request.GetClientIP(true);

			IPBlock(ClientIP);
		}
		/// <summary>
		/// 检查客户端查看浏览度的IP地址是否被禁止访问，若不能访问则抛出例外。
		/// </summary>
		/// <id>
		/// Sys_IPBlock__0003
		/// </id>
		/// <param name="ClientIP">需要查看浏览度的IP地址。</param>
		public void IPBlock(string ClientIP)
		{
			//获取IP阻止列表
			string[] IPList = this.GetIPBlock();
			int AsteriskIndex, StrikethroughIndex;
			long ClientIPLong;
			string StartIP, EndIP;

			#region 根据IP列表设置对用户进行限制
			// Each entry is tested first as a wildcard prefix and then as a range or single
			// address. The first match throws; returning normally means the address is allowed.
			for (int i = 0; i < IPList.Length; i++)
			{
				AsteriskIndex = IPList[i].IndexOf('*');
				if (AsteriskIndex > -1)
				{
					string CurrIP = IPList[i].Substring(0, AsteriskIndex);//获取IP中最后右边*左边的IP各位置数字
					if (ClientIP.Length >= CurrIP.Length && ClientIP.Substring(0, AsteriskIndex) == CurrIP)//判断客户IP与IP列表设置是否匹配
					{
						throw new Braletro.Common.Exception.Other("您的IP已被禁止访问,如有疑问请与管理员联系.");
					}
					continue;
				}

				StrikethroughIndex = IPList[i].IndexOf('-');
				if (StrikethroughIndex > -1)
				{
					StartIP = IPList[i].Substring(0, StrikethroughIndex);
					EndIP = StartIP.Substring(0, StartIP.LastIndexOf('.')) + "." + IPList[i].Substring(StrikethroughIndex + 1, IPList[i].Length - (StrikethroughIndex + 1));
				}
				else
				{
					// A plain address is a range of one, so only an exact match falls inside it.
					StartIP = IPList[i];
					EndIP = IPList[i];
				}

				if (String.IsNullOrEmpty(StartIP))
					StartIP = "0.0.0.0";
				if (String.IsNullOrEmpty(EndIP))
					EndIP = "255.255.255.255";

				// The client and both ends are turned into numbers by
				// Caltenix.Net.IPAddress.EncodeIP and compared inclusively, so StartIP and EndIP
				// themselves are blocked too.
				ClientIPLong = Caltenix.Net.IPAddress.EncodeIP(ClientIP);
				if (ClientIPLong >= Caltenix.Net.IPAddress.EncodeIP(StartIP) && ClientIPLong <= Caltenix.Net.IPAddress.EncodeIP(EndIP))
				{
					throw new Braletro.Common.Exception.Other("您的IP已被禁止访问,如有疑问请与管理员联系.");
				}
			}
			#endregion
		}
		#endregion
	}
}
