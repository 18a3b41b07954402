/*
 * Host glue for Mono's ASP.NET, not part of the site (built into Braletro.WebSite.dll, registered in
 * web.config). Response.Redirect and Response.End end a request by aborting its thread. On Mono 6.8
 * that abort is sometimes swallowed by a catch block in the page, so the request runs to its end
 * with the abort still pending, and the pool thread later throws it inside another request. Clearing
 * it when the request ends leaves each request ended as Response.End meant it.
 */
using System;
using System.Threading;
using System.Web;

namespace MonoHost
{
    public class AbortReset : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.EndRequest += OnEndRequest;
        }

        public void Dispose()
        {
        }

        private static void OnEndRequest(object sender, EventArgs e)
        {
            if ((Thread.CurrentThread.ThreadState & ThreadState.AbortRequested) != 0)
            {
                Thread.ResetAbort();
            }
        }
    }
}
