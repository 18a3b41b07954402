/*
 * Reports the result of an operation by storing its details in the cache under a fresh GUID, then
 * redirecting the browser to the Error or Succeed page with that GUID as the ID query value. Each
 * key joins a fixed prefix with the GUID, so the target page can find every value from the ID
 * alone. Both methods use HttpContext.Current, so they must run inside a web request.
 */
using System;
using System.Web;
using Braletro.Common.Helper;
using Braletro.Common.Helper.Caching;


namespace Braletro.Common.Web
{
    /// <summary>
    /// Handler 的摘要说明
    /// </summary>
    public class Handler
    {
        #region 方法

        /// <summary>
        /// 操作出错处理
        /// </summary>
        /// <param name="ErrorMission">正在执行的任务</param>
        /// <param name="ErrorSource">错误来源</param>
        /// <param name="ErrorReturn">建议返回语</param>
        /// <param name="ErrorException">错误异常对象</param>
        public static void Error(string ErrorMission, string ErrorSource, string ErrorReturn, System.Exception ErrorException)
        {
            // Response.Redirect and Response.End end a request by throwing ThreadAbortException,
            // so that exception is not a real failure and is dropped instead of causing another
            // redirect; a null ErrorException would throw here.
            if (ErrorException.GetType().ToString() == "System.Threading.ThreadAbortException")
            {
                return;
            }

            string ID = System.Guid.NewGuid().ToString();

            // The four details are inserted with NotRemovable priority and no sliding expiration.
            Cache<string>.Insert("ra_Error_Mission_" + ID, ErrorMission, Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable);
            Cache<string>.Insert("ra_Error_Source_" + ID, ErrorSource, Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable);
            Cache<string>.Insert("ra_Error_Return_" + ID, ErrorReturn, Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable);
            Cache<System.Exception>.Insert("ra_Error_Exception_" + ID, ErrorException, Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable);

            // Clearing first drops any buffered page output before the redirect; Redirect then
            // ends the request, so nothing after it runs.
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.Redirect(AppSetting.AppUrl + "/Error" + AppSetting.ExtensionName + "?ID=" + ID);
        }

        /// <summary>
        /// 操作成功处理
        /// </summary>
        /// <param name="Message">正在执行的任务</param>
        /// <param name="ReturnText">成功返回文字</param>
        /// <param name="ReturnUrl">成功返回地址</param>
        public static void Succeed(string Message, string[] ReturnText, string[] ReturnUrl)
        {
            // This follows the same steps as Error but stores three entries, two of them string
            // arrays.
            string ID = System.Guid.NewGuid().ToString();

            Cache<string>.Insert("ra_Succeed_Message_" + ID, Message, Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable);
            Cache<string[]>.Insert("ra_Succeed_ReturnText_" + ID, ReturnText, Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable);
            Cache<string[]>.Insert("ra_Succeed_ReturnUrl_" + ID, ReturnUrl, Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable);

            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.Redirect(AppSetting.AppUrl + "/Succeed" + AppSetting.ExtensionName + "?ID=" + ID);
        }

        #endregion
    }
}
