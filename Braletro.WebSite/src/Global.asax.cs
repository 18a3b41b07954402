/*
 * Attaches a handler when the application starts; at the start of each request it writes a fixed
 * string followed by the requested file's lower-case extension into the response.
 */
using System;
using System.Web;
using Braletro.Common.Web;

namespace Braletro.WebSite
{
    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            BeginRequest += new EventHandler(Global_BeginRequest);
        }

        protected void Global_BeginRequest(object sender, EventArgs e)
        {
            Response.Write("asdasd" + System.IO.Path.GetExtension(Request.FilePath).ToLower());
        }
        protected void Application_End(object sender, EventArgs e)
        {
        }
    }
}
