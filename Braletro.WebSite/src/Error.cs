/*
 * An error display page. It reads the four parts of an error report (mission, source, return URL,
 * exception) from the cache, under keys that end with the request's ID parameter. It deletes them
 * right away, so each report can be read only once. It then fills in fallbacks for any missing
 * part, so all four fields are non-null afterwards.
 */
using System;
using Caltenix.Web;
using Braletro.Common.Entity;
using Braletro.Common.Helper.Caching;

namespace Braletro.WebSite
{
    public class Error : System.Web.UI.Page
    {
        protected string ErrorMission;
        protected string ErrorSource;
        protected string ErrorReturn;
        protected Exception ErrorException;

        protected void Page_Load(object sender, EventArgs e)
        {
                string ID = Caltenix.Web.Request.ReadParamsString("ID");

                ErrorMission = Cache<string>.Get("ra_Error_Mission_" + ID);
                ErrorSource = Cache<string>.Get("ra_Error_Source_" + ID);
                ErrorReturn = Cache<string>.Get("ra_Error_Return_" + ID);
                ErrorException = Cache<Exception>.Get("ra_Error_Exception_" + ID);

                // Deleting right after reading means a refresh or a second visit with the same ID
                // finds nothing and shows the fallback values.
                Cache<string>.Delete("ra_Error_Mission_" + ID);
                Cache<string>.Delete("ra_Error_Source_" + ID);
                Cache<string>.Delete("ra_Error_Return_" + ID);
                Cache<Exception>.Delete("ra_Error_Exception_" + ID);

                // Missing mission text and a missing exception both fall back to the same fixed
                // message. Source and return URL fall back to empty strings.
                if(string.IsNullOrEmpty(ErrorMission)) ErrorMission = "未知错误";
                if(string.IsNullOrEmpty(ErrorSource)) ErrorSource = string.Empty;
                if(string.IsNullOrEmpty(ErrorReturn)) ErrorReturn = string.Empty;
                if(ErrorException == null) ErrorException = new Exception("未知错误");
        }
    }
}
