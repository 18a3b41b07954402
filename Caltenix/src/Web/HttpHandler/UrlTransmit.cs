/*
 * Redirects each request by testing its full URL against the configured regex rules in order. The
 * first rule whose replacement changes the URL sends the client to the rewritten address, and
 * later rules are not tried.
 */
using System; 
using System.Collections.Generic;

#region	Using directives

using System.Web; 
using System.Xml.Serialization; 

#endregion

namespace Caltenix.Web.HttpHandler
{ 	 
 	public class UrlTransmit : IHttpHandler 	
 	{ 		
		public virtual bool IsReusable 		
		{ 			
			get 			
			{ 				
				return false; 			
			} 	
		}  		
		public virtual void ProcessRequest(HttpContext context) 		
		{ 	
			string URL = context.Request.Url.ToString();
			System.Collections.IEnumerator enumerator = UrlTransmitConfiguration.GetConfig().Rules.GetEnumerator();
			while (enumerator.MoveNext())
			{
				UrlTransmitRules r = (UrlTransmitRules)enumerator.Current;
				System.Text.RegularExpressions.Regex rgr = new System.Text.RegularExpressions.Regex(r.LookFor);
				string url = rgr.Replace(URL, r.SendTo);
				// Regex.Replace returns the input unchanged when nothing matches, so an equal
				// string means this rule does not apply.
				if (url != URL)
				{
					context.Response.Redirect(url);
					return;
				}
			}

			System.IDisposable disposable = enumerator as System.IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}

		} 	
	} 
 } 
