/*
 * Saves site settings and blocks client IP addresses. UpdateSystemSetting turns its typed
 * arguments into strings and writes them as name/value pairs through
 * Braletro.Common.Config.Update. GetIPBlock reads the newline-separated "IPBlock" setting,
 * optionally caching the split lines with a dependency on My.config. IPBlock then checks the
 * client address against each line as a wildcard prefix, a last-octet range or a single address,
 * and throws at the first match.
 */
using System;
using System.Collections.Generic;
using NHibernate.Expression;
using Braletro.Common;
using Braletro.Common.BusinessRules;
using Braletro.Common.DataAccess;
using Braletro.Common.Helper.Caching;
using Braletro.Common.Entity;
using Braletro.Common.Exception;
using Braletro.Public.Entity;
using Braletro.Public.Config;
using ruiaovalue=Braletro.Public.Config.Value;
using ruiaoex=Braletro.Common.Exception;
using Caltenix.Web;
using Caltenix.Net;
using Caltenix.DataType;

namespace Braletro.Public.BusinessRules
{
	#region 主要规则 Main
	/// <summary>
	/// 主要规则 Main
	/// </summary>
	public class Main : BaseClass
	{
		#region 方法 Method

		#region 系统设置 template

		/// <summary>
		/// 更新系统设置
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
			bool  CheckCodeByMemberRegister,
			bool  CheckCodeByMemberLogin,
			bool  AllowMemberRegister,
			int  DefaultGroupID,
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
			bool AllowUTFName
			)
		{
			// Names and values are matched by position with ConfigValues, so a new setting must go
			// into both arrays at the same index.
			string[] ConfigNames = new string[]{
								  "SiteName",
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
								  "AllowUTFName"
								  };

			// Booleans become "True" or "False" and numbers use their default ToString form, so
			// readers of these settings must parse those forms.
			string[] ConfigValues = new string[]{
								  SiteName,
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
								  AllowUTFName.ToString()
								  };

			// All pairs are handed to the shared configuration store in a single call.
			Braletro.Common.Config.Update(ConfigNames,ConfigValues);
		}

		#endregion
		
		#region IP访问限制

		/// <summary>
		/// 获取IP访问名单
		/// </summary>
		/// <returns></returns>
		public string[] GetIPBlock()
		{
			string[] configs = null;  //获取原始数据配置数组

			// The cache is consulted only when CacheLevel is above zero. A miss, or CacheLevel 0,
			// falls through to reading the configuration.
			if(AppSetting.CacheLevel>0)
			{
				configs = Cache<string[]>.Get(AppSetting.CacheName+"_IPBlockList");
			}
			if(configs==null)
			{
				// Lines are split on '\n' only, so text saved with CRLF leaves a trailing '\r' on
				// each line until it is trimmed below.
				string tempvalue = Braletro.Common.Config.Get("IPBlock");
				string[] values = tempvalue.Split('\n');

				configs = values;
				// Only at CacheLevel above 1 are lines trimmed and the result cached. Below that,
				// the raw split lines are returned and the setting is read again on every call.
				if(AppSetting.CacheLevel>1)
				{
					//数据清洗临时缓冲区
					List<string> cache = new List<string>();
					for(int i=0;i<configs.Length;i++)
					{
						if(String.IsNullOrEmpty(configs[i])==false)
						{
							configs[i] = configs[i].TrimEnd();
							cache.Add(configs[i]);
						}
					}
					cache.CopyTo(configs);
					
					// The cached list depends on My.config and also has a sliding expiry of
					// CacheTimeOut seconds, so a file change or an idle period drops it.
					string appPath =AppSetting.AppPath+"\\Common\\Config\\My.config";
					//向缓冲中加入配置项表数据
					Cache<string[]>.Insert(
						AppSetting.CacheName+"_IPBlockList",
						configs,
				
						new Braletro.Common.Helper.Caching.Cache.CacheDependency(appPath),
						Braletro.Common.Helper.Caching.Cache.NoAbsoluteExpiration,
						TimeSpan.FromSeconds(AppSetting.CacheTimeOut),
						
						Braletro.Common.Helper.Caching.CacheItemPriority.AboveNormal,
						null
						);
				}
			}
			return configs;
		}
		
		/// <summary>
		/// IP地址访问限制
		/// </summary>
		public void IPBlock()
		{
			//获取IP
			string ClientIP = Caltenix.Web.Request.GetClientIP(true);
			// The no-argument overload checks the address of the current request.
			IPBlock(ClientIP);
		}

		/// <summary>
		/// IP地址访问限制
		/// </summary>
		/// <param name="ClientIP"></param>
		public void IPBlock(string ClientIP)
		{
			string[] configs = GetIPBlock();  //获取原始数据配置数组
			string[] cache = configs;
			// Each line is tested in turn, and the first line that matches throws, which ends the
			// check.
			for(int i=0;i<cache.Length;i++)
			{
				int p = cache[i].IndexOf('*');
				string startIP;
				string endIP;

				if(p>-1)
				{
					//IP范围*号匹配验证
					startIP = cache[i].Substring(0,p-1);
					if(ClientIP.Length>=startIP.Length && ClientIP.Substring(0,p-1)==startIP)
					{
						throw new ruiaoex.Other("您的IP已被禁止访问,如有疑问请与管理员联系.");
					}
				}

				p = cache[i].IndexOf('-');
				if(p>-1)
				{
					//IP范围匹配验证
					startIP = cache[i].Substring(0,p);
					endIP = startIP.Substring(0,startIP.LastIndexOf('.')) + "." + cache[i].Substring(p+1,cache[i].Length-(p+1));
				}
				else
				{
					startIP= cache[i];
					endIP = cache[i];	
				}
				// An empty bound widens the range to the full address span on that side.
				if(String.IsNullOrEmpty(startIP))
				{
					startIP = "0.0.0.0";
				}
				if(String.IsNullOrEmpty(endIP))
				{
					endIP = "255.255.255.255";
				}
				// The client address and both bounds are compared as the numbers that
				// IPAddress.EncodeIP returns, inclusive at both ends.
				long clientIP = IPAddress.EncodeIP(ClientIP);
				if(clientIP >= IPAddress.EncodeIP(startIP) && clientIP <=IPAddress.EncodeIP(endIP))
				{
					throw new ruiaoex.Other("您的IP已被禁止访问,如有疑问请与管理员联系.");
				}
			}
		}

		#endregion

		#endregion
	}
	#endregion


}
