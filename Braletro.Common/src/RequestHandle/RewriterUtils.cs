/*
 * Maps an incoming request to its real page. It builds the address from host and path and gives up
 * when the segment after the blog path is a reserved directory. It then checks whether a blog
 * reached through its own sub-domain may use one, and tries the sub-site rule set before the
 * general rule set. The first rule whose anchored, case-insensitive pattern matches yields a
 * target, which the private overload merges with the original query string, maps to a physical
 * file and applies with RewritePath. ResolveUrl expands a leading tilde in patterns and targets.
 */
using System;
using System.Data;
using Braletro.Common.RequestHandle;
using Braletro.Common.RequestHandle.Config;
using System.Text.RegularExpressions;
using System.Web;
using System.Reflection;

namespace Braletro.Common.RequestHandle
{
	/// <summary>
	/// URL处理工具类,由HttpModule中的AuthorizeRequest和PostAcquireRequestState事件调用.
    /// 执行说明:如果AuthorizeRequest中发生了处理,则直接返回,不继续做PostAcquireRequestState中的处理.
	/// </summary>
	public class RewriterUtils
	{
		/// <summary>
		/// 处理匹配路径.\r\n
        /// 执行说明:如果AuthorizeRequest中发生了处理,则直接返回,不继续做PostAcquireRequestState中的处理.
		/// </summary>
		/// <param name="Context"></param>
		/// <param name="sendToUrlLessQString"></param>
		/// <param name="filePath"></param>
		internal static void RewriteUrl(HttpContext Context,out string sendToUrlLessQString,out string filePath)
		{
            Context.Trace.Write("RequestHandle.路径分析处理","开始执行路径分析处理.");

			// The host is included and the query string is not, so rule patterns must match text
			// of the form host/path with no query.
			string url=Context.Request.Url.Authority+Context.Request.Path;
			bool foundMatch=false;
			sendToUrlLessQString=string.Empty;
			filePath=string.Empty;
			string SendTo;
			string LookFor;
			RequestHandleRulesCollection rules;
            string BloggerPath = Braletro.Common.Config.Get("BloggerPath");
            string HoldDirectory = Braletro.Common.Config.Get("HoldDirectory");

            //检测是否使用了系统保留的路径
            string[] PassivityUrlCollection = HoldDirectory.Split('\n');
            // offset points just past BloggerPath, and Substring(offset + 1) also skips the slash
            // after it, leaving the text after the blog path.
            int offset = url.IndexOf(BloggerPath) + BloggerPath.Length;
            for (int i = 0; i < PassivityUrlCollection.Length; i++)
            {
                PassivityUrlCollection[i] = PassivityUrlCollection[i].Trim();
                string TempUrl = offset < url.Length ? url.Substring(offset + 1) : string.Empty;

                int BlogNameEndIndex = TempUrl.IndexOf("/");
                // With reserved name admin, TempUrl admin/x.aspx gives 5 and matches. adminx has
                // no slash, so -1 is raised to 5 and it also matches. administrator/x.aspx gives
                // 13, whose segment differs, so it passes.
                if (BlogNameEndIndex < PassivityUrlCollection[i].Length)
                {
                    BlogNameEndIndex = PassivityUrlCollection[i].Length;
                }

                // The length test runs before Substring and short-circuits it for addresses too
                // short to hold the name; blank lines in the setting fail the empty-string test
                // and are skipped.
                if ((PassivityUrlCollection[i] != string.Empty
                && url.Length >= offset + 1 + PassivityUrlCollection[i].Length
                && TempUrl.Substring(0, BlogNameEndIndex) == PassivityUrlCollection[i]))
                {
                    Context.Trace.Write("RequestHandle.路径分析处理", "错误:路径中包含了被禁止使用的子博客目录名称,将放弃Url处理.");
                    return;
                }

            }


            string Domain = Braletro.Common.Config.Get("BloggerDomainName");
            int index = Context.Request.Url.Authority.IndexOf(Domain);
			// index must be above zero so a prefix precedes the domain. For alice.blogs.example
			// with domain blogs.example, index is 6 and the user name is alice, with the dot at
			// index - 1 dropped.
			if ((Domain != string.Empty)&& (index > 0))
            {
                // Starts true, so any failure in the reflective lookup below, which the empty
                // catch swallows, lets the request continue instead of redirecting.
                bool AllowMyDomainName = true;
                try
                {
                    string UserName = Context.Request.Url.Authority.Substring(0, index - 1);
                        AssemblyName ass = new AssemblyName("Braletro.Blog");
                        // The assembly, types, LoadData(string) and AllowMyDomainName are all
                        // found by name, so renaming any of them fails only at run time, inside
                        // the catch.
                        Assembly MyAssembly = Assembly.Load(ass);
                        Type MyType = MyAssembly.GetType("Braletro.Blog.BusinessRules.Blog");
                        Type MyType2 = MyAssembly.GetType("Braletro.Blog.Entity.bgBlog");

					MethodInfo LoadDataMethod = MyType.GetMethod("LoadData", new Type[1] { typeof(string) });
                    object BlogDomainObj = Activator.CreateInstance(MyType);
                        object MyBlog = LoadDataMethod.Invoke(BlogDomainObj, new object[] { UserName
																		 });

                    AllowMyDomainName = (bool)MyBlog.GetType().GetProperty("AllowMyDomainName").GetValue(MyBlog, null);
                    

                }
                catch
                { 
                }

                if (!AllowMyDomainName)
                {
                    Context.Trace.Write("RequestHandle.路径分析处理", "错误:该博客没有开通子域名功能.");
                    Context.Response.Write("<script>alert('该博客没有开通子域名功能,即将跳转到博客首页!');location.href='" + AppSetting.AppUrl + "';</script>");
                    // End stops the response after the script is sent, so the return below is
                    // normally not reached.
                    Context.Response.End();
                    return;
                }
            }

			//如果是子站点配置
			if (Domain!=string.Empty)
			{
				rules=RequestHandleConfiguration.GetConfig(true);
				for (int i=0;i<rules.Count;i++)
				{				
					LookFor="^" + ResolveUrl(Context.Request.ApplicationPath, rules[i].LookFor) + "$";
					Regex re=new Regex(LookFor,RegexOptions.IgnoreCase); 
					if (re.IsMatch(url)) 
					{
                        // An empty SendTo stops the sub-site scan without a rewrite, leaving
                        // foundMatch false so the general rules are still tried.
                        if (rules[i].SendTo == string.Empty)
                        {
							break;
						}

                        // re.Replace puts the rule's group references into SendTo over the whole
                        // matched address, and the result is then tilde-expanded.
                        SendTo = ResolveUrl(Context.Request.ApplicationPath, re.Replace(url, rules[i].SendTo));

						Context.Trace.Write("ModuleRewriter", "Rewriting URL to " + SendTo);
						RewriteUrl(Context,SendTo,out sendToUrlLessQString,out filePath);
						foundMatch=true;
						break;
					}
				}
			}

			// Reached when no domain is configured, no sub-site rule matched, or a sub-site rule
			// had an empty target.
			if (!foundMatch)
			{
				rules=RequestHandleConfiguration.GetConfig(false);
				for (int i=0;i<rules.Count;i++)
				{				
					LookFor="^" + ResolveUrl(Context.Request.ApplicationPath, rules[i].LookFor) + "$";
					Regex re=new Regex(LookFor,RegexOptions.IgnoreCase); 
					if (re.IsMatch(url)) 
					{

                        SendTo = ResolveUrl(Context.Request.ApplicationPath, re.Replace(url, rules[i].SendTo));

						Context.Trace.Write("ModuleRewriter", "Rewriting URL to " + SendTo);
						RewriteUrl(Context,SendTo,out sendToUrlLessQString,out filePath);
						foundMatch=true;
						break;
					}
				}
			}

            Context.Trace.Write("RequestHandle.路径分析处理", "路径分析处理执行完毕.");

		}

		private static void RewriteUrl(HttpContext context,string sendToUrl,out string sendToUrlLessQString,out string filePath) 
		{
            string queryStrings;

            if (context.Request.QueryString.Count > 0)
            {
                // Make sure we merge the original querystring with the new one
                // Needed, for example, when .aspx?a=b gets rewritten to .aspx?c=d - we want a=b&c=d.
                if (sendToUrl.IndexOf('?') == -1)
                    sendToUrl += "?" + context.Request.QueryString.ToString();
                else
                    sendToUrl += "&" + context.Request.QueryString.ToString();
            }

            queryStrings = String.Empty;

            // Split out the path and the querystring (needed for RewriteUrl
            sendToUrlLessQString = sendToUrl;
            // The test is > 0, so a target starting with ? is not split. Target
            // /blog/view.aspx?id=3 with original query page=2 becomes /blog/view.aspx?id=3&page=2,
            // then path /blog/view.aspx and query id=3&page=2.
            if (sendToUrl.IndexOf('?') > 0)
            {
                sendToUrlLessQString = sendToUrl.Substring(0, sendToUrl.IndexOf('?'));
                queryStrings = sendToUrl.Substring(sendToUrl.IndexOf('?') + 1);
            }

            filePath = String.Empty;
            // filePath is the physical path of the target without its query, returned to the
            // caller through the out parameter.
            filePath = context.Server.MapPath(sendToUrlLessQString);

            // Rewrite the URL
            context.RewritePath(sendToUrlLessQString, String.Empty, queryStrings);

		}

		/// <summary>
		/// Helper method used by this utility class.
		/// Resolves an application-relative url ("~" or "~/...") against the application path.
		/// </summary>
		/// <param name="AppUrl"></param>
		/// <param name="CurrentUrl"></param>
		/// <returns></returns>
		internal static string ResolveUrl(string AppUrl,string CurrentUrl) 
		{	
			// ~ gives AppUrl. ~/a.aspx gives /site/a.aspx with AppUrl /site, and /a.aspx with
			// AppUrl / because the length test avoids a double slash. Text without a leading
			// tilde, such as a pattern, comes back unchanged.
			if (CurrentUrl.Length == 0) 
			{
				return CurrentUrl;
			}

			if (CurrentUrl == "~") 
			{
				return AppUrl;
			}

			if (CurrentUrl.IndexOf("~/") == 0 || CurrentUrl.IndexOf(@"~\") == 0) 
			{
				CurrentUrl = CurrentUrl.Substring(2);

				if (AppUrl.Length > 1)
				{
					return AppUrl + "/" + CurrentUrl;
				}
				else
				{
					return "/" + CurrentUrl;
				}
			}

            return CurrentUrl;
		}

	}

	
}
