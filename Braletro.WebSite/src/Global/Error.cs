/*
 * Error page that reads the details another page left in session under the ra_Error_ keys: the
 * mission text, the source URL, the return URL and the exception. Each key is cleared as soon as
 * it is read, so the details show once and a refresh falls back to the defaults. Missing values
 * become an unknown-error text, empty strings or a placeholder exception, so none of the four
 * fields is null after Page_Load.
 */
namespace Braletro.WebSite.Global
{
    #region using namespaces

    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using Braletro.Common;

    #endregion

    public class Error : System.Web.UI.Page
    {
        #region 变量定义

        protected string ErrorMission;
        protected string ErrorSource;
        protected string ErrorReturn;
        protected Exception ErrorException;

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["ra_Error_Mission"] != null)
            {
                ErrorMission = Session["ra_Error_Mission"].ToString();
                // Clearing the key stops a later visit from showing these same details again.
                Session["ra_Error_Mission"] = null;
            }
            else
            {
                ErrorMission = "未知错误";
            }

            if (Session["ra_Error_Source"] != null)
            {
                // The source and return values are URL-decoded as they are read.
                ErrorSource = Server.UrlDecode(Session["ra_Error_Source"].ToString());
                Session["ra_Error_Source"] = null;
            }
            else
            {
                ErrorSource = string.Empty;
            }

            if (Session["ra_Error_Return"] != null)
            {
                ErrorReturn = Server.UrlDecode(Session["ra_Error_Return"].ToString());
                Session["ra_Error_Return"] = null;
            }
            else
            {
                ErrorReturn = string.Empty;
            }

            if (Session["ra_Error_Exception"] != null)
            {
                try
                {
                    // The cast throws if the session holds something other than an Exception, and
                    // the catch then puts a format-error exception in its place.
                    ErrorException = (Exception)Session["ra_Error_Exception"];
                }
                catch
                {
                    ErrorException = new Exception("错误数据不符合格式！");
                }
                finally
                {
                    // The finally block clears the key whether or not the cast succeeded.
                    Session["ra_Error_Exception"] = null;
                }
            }
            else
            {
                ErrorException = new Exception("未知错误");
            }
        }
    }
}
