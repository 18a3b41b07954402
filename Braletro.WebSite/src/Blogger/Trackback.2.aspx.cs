/*
 * Answers a trackback ping with a small XML document whose error element is 0 on success and 1 on
 * failure. The XML declaration is written first and uses the site's configured response encoding.
 * Requests that are not form-encoded are rejected before any parameters are read. Otherwise the
 * form fields are passed to the comment business layer, which stores the trackback against the
 * current blog's ID and the target entry's tbID.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Caltenix.DataType;
using Caltenix.Web.ControlHelper;
using Caltenix.Web;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Web;

namespace Braletro.WebSite.Blogger
{
    public class Trackback : Braletro.Blog.Web.PageBase.Blogger
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {

            Response.ContentType = "text/xml";

            Response.Write("<?xml version=\"1.0\" encoding=\"" + AppSetting.ResponseEncoding + "\"?>\n");

            // The test is an exact string match, so a content type that carries extra parameters,
            // such as a charset, is rejected as well.
            if (Request.ContentType != "application/x-www-form-urlencoded")
            {
                Response.Write("<response>\n<error>1</error>\n<message>Trackback Ping请求的MIME类型错误,请不要直接在浏览器里访问Trackback地址或者使用下载工具进行下载。</message> \n</response>");
                // Returning here keeps the rejection as the only response element and stops the
                // trackback from being stored.
                return;
            }

            // A missing or non-positive tbID becomes 0 and is still passed on to AddTrackback.
            int tbID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("tbID", string.Empty), 1, Int32.MaxValue, 0);
            string title = Caltenix.Web.Request.ReadParamsString("title", string.Empty);
            string url = Caltenix.Web.Request.ReadParamsString("url", string.Empty);
            string excerpt = Caltenix.Web.Request.ReadParamsString("excerpt", string.Empty);
            string blog_name = Caltenix.Web.Request.ReadParamsString("blog_name", string.Empty);

            try
            {
                Comment pubComment = new Comment();
                pubComment.AddTrackback("Braletro.Article", MyBlogData.ID, tbID, blog_name, Request.UserHostAddress, url, title, excerpt);
                Response.Write("<response>\n<error>0</error>\n</response>");
            }
            catch (System.Exception err)
            {
                // Any failure while storing the trackback is reported to the pinging site as error
                // 1, with the exception's message as its text.
                Response.Write("<response>\n<error>1</error>\n<message>" + err.Message + "</message> \n</response>");
            }
        }
    }
}
