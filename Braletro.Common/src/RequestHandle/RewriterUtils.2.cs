/*
 * Rewrites an incoming request path to an internal URL using regular-expression rules from
 * configuration. The three-argument RewriteUrl first stops when the first segment after the
 * configured blogger path is a reserved directory. When a blogger domain name is configured and
 * the host has a subdomain, it loads the blog through reflection and redirects if
 * AllowMyDomainName is false. It then tries the rules from GetConfig(true), then those from
 * GetConfig(false), anchoring each pattern and resolving "~/" against the application path. The
 * first match goes to the private overload, which merges query strings, fills the out values and
 * calls HttpContext.RewritePath.
 */
using System;
using System.Text.RegularExpressions;
using Braletro.Common.RequestHandle.Config;
using System.Web;
using System.Reflection;

namespace Braletro.Common.RequestHandle
{

    public class RewriterUtils
    {

        /// <summary>
        /// Both out values stay empty when no rule matches or a reserved directory is hit, so an
        /// empty filePath marks a request that was not rewritten.
        /// </summary>
        internal static void RewriteUrl(HttpContext Context, out string sendToUrlLessQString, out string filePath)
        {
            //变量初始化
            //---------------------------------------------------
            Context.Trace.Write("RequestHandle.路径分析处理", "开始执行路径分析处理.");
            // Host plus path with no scheme or query, such as "host/app/blog/x.aspx"; every rule
            // pattern is matched against this form.
            string RequestPath = Context.Request.Url.Authority + Context.Request.Path;
            sendToUrlLessQString = string.Empty;
            filePath = string.Empty;

            //安全性检查
            //---------------------------------------------------
            string lookFor;
            string sendToUrl;
            RequestHandleRulesCollection _Rules;
            bool IsMatchedInRuleCollection = false;

            //获取相关博客路径
            string BloggerPath = Common.Config.Get("BloggerPath");
            //检查php兼容保留目录
            string[] phpDirectory;
            string HoldDirectory = Common.Config.Get("HoldDirectory");
            char[] c = new char[1];
            c[0] = '\n';
            // HoldDirectory holds one reserved directory name per line; each name is trimmed
            // below, so stray carriage returns and blanks do not count, and empty lines are
            // skipped.
            phpDirectory = HoldDirectory.Split(c);
            // Index just past the blogger path in the request; the segment that is checked starts
            // one character later, after the separating slash.
            int BloggerPathLocation = RequestPath.IndexOf(BloggerPath) + BloggerPath.Length;
            for (int i1 = 0; i1 < phpDirectory.Length; i1++)
            {
                phpDirectory[i1] = phpDirectory[i1].Trim();
                string ApppptDirectory = RequestPath.Length > BloggerPathLocation ? RequestPath.Substring(BloggerPathLocation + 1) : string.Empty;
                // Example: for remainder "old/index.php" and reserved name "old", the slash is at
                // 3 and "old" matches, so processing stops; for "older/x" the slash at 5 gives
                // "older", which differs. With no slash or a shorter segment, the length is raised
                // to the reserved name's length, so a prefix of that length is compared.
                int ii = ApppptDirectory.IndexOf("/");
                if (ii < phpDirectory[i1].Length)
                {
                    ii = phpDirectory[i1].Length;
                }
                // The length test ensures the remainder is at least as long as the reserved name
                // before Substring runs.
                if (!string.IsNullOrEmpty(phpDirectory[i1]) && RequestPath.Length >= BloggerPathLocation + 1 + phpDirectory[i1].Length && ApppptDirectory.Substring(0, ii) == phpDirectory[i1])
                {
                    Context.Trace.Write("RequestHandle.路径分析处理", "错误:路径中包含了被禁止使用的子博客目录名称,将放弃Url处理.");
                    return;
                }
            }

            //检查子域名是否启用
            string BloggerDomainName = Common.Config.Get("BloggerDomainName");
            // p is where the configured domain name starts in the host; p > 0 means something
            // comes before it, which is treated as a subdomain.
            int p = Context.Request.Url.Authority.IndexOf(BloggerDomainName);
            if (!string.IsNullOrEmpty(BloggerDomainName) && p > 0)
            {
                bool IsMyDomainName = true;
                // Any failure while loading or reading the blog leaves IsMyDomainName true, so the
                // request goes on to rule matching.
                try
                {
                    // Drops the dot before the domain name: for host "abc.blogs.test" and domain
                    // "blogs.test", p is 4 and the subdomain is "abc".
                    string SubDomainName = Context.Request.Url.Authority.Substring(0, p - 1);

                    // Braletro.Blog is reached only by reflection; the result of
                    // Blog.LoadData(string) is read for its AllowMyDomainName property.
                    AssemblyName assemblyAsmName = new AssemblyName("Braletro.Blog");
                    Assembly assemblyAsm = Assembly.Load(assemblyAsmName);


                    Type typeBlog = assemblyAsm.GetType("Braletro.Blog.BusinessRules.Blog");
                    Type typebgBlog = assemblyAsm.GetType("Braletro.Blog.Entity.bgBlog");
                    MethodInfo LoadDataMethod = typeBlog.GetMethod("LoadData", new Type[] { typeof(string) });

                    Object oBlog = Activator.CreateInstance(typeBlog);
                    Object oBlogResult = LoadDataMethod.Invoke(oBlog, new object[] { SubDomainName });

                    IsMyDomainName = (bool)oBlogResult.GetType().GetProperty("AllowMyDomainName").GetValue(oBlogResult, null);
                }
                catch
                {
                }

                // A blog without this permission gets an alert script and a redirect to the
                // application URL, and no rewriting happens.
                if (!IsMyDomainName)
                {
                    Context.Trace.Write("RequestHandle.路径分析处理", "错误:该博客没有开通子域名功能.");
                    Context.Response.Write("<script>alert('该博客没有开通子域名功能,即将跳转到博客首页!')</script>");
                    Context.Response.Redirect(Common.AppSetting.AppUrl);
                    return;
                }

            }

            if (!string.IsNullOrEmpty(BloggerDomainName))
            {
                // This rule set is consulted only when a blogger domain name is configured.
                _Rules = RequestHandleConfiguration.GetConfig(true);

                for (int r = 0; r < _Rules.Count; r++)
                {
                    // Each pattern is anchored with ^ and $ so it must match the whole
                    // host-plus-path string, after a leading "~/" is resolved against the
                    // application path.
                    lookFor = @"^" + ResolveUrl(Context.Request.ApplicationPath, _Rules[r].LookFor) + "$";
                    Regex re = new Regex(lookFor, RegexOptions.IgnoreCase);
                    if (re.IsMatch(RequestPath))
                    {
                        // A matching rule with an empty SendTo ends this loop without rewriting,
                        // so the general rules below are then tried.
                        if (string.IsNullOrEmpty(_Rules[r].SendTo))
                            break;

                        // Replace puts the groups captured by the pattern into SendTo, and the
                        // result is resolved against the application path again.
                        sendToUrl = ResolveUrl(Context.Request.ApplicationPath, re.Replace(RequestPath, _Rules[r].SendTo));
                        Context.Trace.Write("ModuleRewriter", "Rewriting URL to " + sendToUrl);

                        RewriteUrl(Context, sendToUrl, out sendToUrlLessQString, out filePath);

                        IsMatchedInRuleCollection = true;
                        break;
                    }
                }
            }

            if (!IsMatchedInRuleCollection)
            {
                // General rules apply when no domain rule rewrote the request; here an empty
                // SendTo is not skipped.
                _Rules = RequestHandleConfiguration.GetConfig(false);

                for (int r = 0; r < _Rules.Count; r++)
                {
                    lookFor = @"^" + ResolveUrl(Context.Request.ApplicationPath, _Rules[r].LookFor) + "$";
                    Regex re = new Regex(lookFor, RegexOptions.IgnoreCase);
                    if (re.IsMatch(RequestPath))
                    {
                        sendToUrl = ResolveUrl(Context.Request.ApplicationPath, re.Replace(RequestPath, _Rules[r].SendTo));
                        Context.Trace.Write("ModuleRewriter", "Rewriting URL to " + sendToUrl);

                        RewriteUrl(Context, sendToUrl, out sendToUrlLessQString, out filePath);

                        IsMatchedInRuleCollection = true;
                        break;
                    }
                }


            }
            Context.Trace.Write("RequestHandle.路径分析处理", "路径分析处理执行完毕.");
        }

        //调用context.rewritepath
        private static void RewriteUrl(HttpContext context, string sendToUrl, out string sendToUrlLessQString, out string filePath)
        {
            // Example: target "/blog/show.aspx?id=5" with incoming query "page=2" becomes
            // "/blog/show.aspx?id=5&page=2"; the part before "?" is the path and the rest becomes
            // the rewritten query.
            string sendToQuerystring = string.Empty;

            //合并Url内的参数和传入的参数
            if (context.Request.QueryString.Count > 0)
            {
                if (sendToUrl.IndexOf('?') != -1)
                {
                    sendToUrl = sendToUrl + "&" + context.Request.QueryString.ToString();
                }
                else
                {
                    sendToUrl = sendToUrl + "?" + context.Request.QueryString.ToString();
                }
            }

            sendToUrlLessQString = sendToUrl;
            // The test is > 0, so a "?" at position 0 is not split off.
            if (sendToUrl.IndexOf('?') > 0)
            {
                sendToUrlLessQString = sendToUrl.Substring(0, sendToUrl.IndexOf('?'));
                sendToQuerystring = sendToUrl.Substring(sendToUrl.IndexOf('?') + 1);
            }

            filePath = string.Empty;
            // filePath is the physical file for the rewritten path, as given by Server.MapPath.
            filePath = context.Server.MapPath(sendToUrlLessQString);

            //RESET QUERYSTRING
            context.RewritePath(sendToUrlLessQString, string.Empty, sendToQuerystring);
        }

        /// <summary>
        /// Resolves "~" to the application path and "~/x" or "~\x" to the application path plus
        /// "/x"; for a root application "/" the result is "/x", with no doubled slash. Any other
        /// string, including an empty one, is returned unchanged.
        /// </summary>
        internal static string ResolveUrl(string AppUrl, string CurrentUrl)
        {
            if (CurrentUrl.Length <= 0)
                return CurrentUrl;

            // Is it already app-absolute?
            if (CurrentUrl == "~")
            {
                return AppUrl;
            }
            else if ((CurrentUrl[0] == '~') && ((CurrentUrl.IndexOf("~/") == 0) || (CurrentUrl.IndexOf("~\\") == 0)))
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
