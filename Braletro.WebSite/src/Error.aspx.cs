/*
 * Shows the details of an error that was stored elsewhere under four cache keys sharing one ID
 * passed in the request. Each entry is read and then deleted, so a given ID can be displayed only
 * once; a reload finds nothing and falls back to defaults. Missing values are replaced so that the
 * markup can read all four fields without null checks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;//博客公共页面基类

using Caltenix.DataType;
using Braletro.Blog.Entity;
using Caltenix;

using Braletro.Common.Exception;
using Braletro.Common;
using Braletro.Public.Web.PageBase;

using Caltenix.Web;
using Braletro.Common.Helper;

namespace Braletro.WebSite
{
    public partial class Error : System.Web.UI.Page
    {
        /// <summary>
        /// These four fields are filled from the cache in Page_Load and are never null once it has
        /// run.
        /// </summary>
        protected string ErrorMission;
        protected string ErrorSource;
        protected string ErrorReturn;
        protected Exception ErrorException;

        protected void Page_Load(object sender, EventArgs e)
        {
            //获取ID            
            string ID = Caltenix.Web.Request.ReadParamsString("ID");


            //从缓存中获得并删除
            ErrorMission = Braletro.Common.Helper.Caching.Cache<string>.Get("ra_Error_Mission_" + ID);
            // Each key is a fixed prefix plus the request ID; for example, ID 7 reads
            // ra_Error_Source_7.
            ErrorSource = Braletro.Common.Helper.Caching.Cache<string>.Get("ra_Error_Source_" + ID);
            ErrorReturn = Braletro.Common.Helper.Caching.Cache<string>.Get("ra_Error_Return_" + ID);
            ErrorException = Braletro.Common.Helper.Caching.Cache<Exception>.Get("ra_Error_Exception_" + ID);

            // Deleting right after reading makes each stored error one-shot.
            Braletro.Common.Helper.Caching.Cache<string>.Delete("ra_Error_Mission_" + ID);
            Braletro.Common.Helper.Caching.Cache<string>.Delete("ra_Error_Source_" + ID);
            Braletro.Common.Helper.Caching.Cache<string>.Delete("ra_Error_Return_" + ID);
            Braletro.Common.Helper.Caching.Cache<Exception>.Delete("ra_Error_Exception_" + ID);

            //验证获得的错误信息
            if (string.IsNullOrEmpty(ErrorMission))
            {
                // An empty mission shows a generic unknown-error text, while an empty source or
                // return value becomes an empty string rather than null.
                ErrorMission = "未知错误";
            }
            if (string.IsNullOrEmpty(ErrorSource))
            {
                ErrorSource = string.Empty;
            }
            if (string.IsNullOrEmpty(ErrorReturn))
            {
                ErrorReturn = string.Empty;
            }
            if (ErrorException == null)
            {
                // A placeholder exception lets the markup always read a Message.
                ErrorException = new Exception("未知错误");
            }
        }
    }
}
