/*
 * Receives a trackback ping for an article. It checks that the request body is form-encoded, reads
 * the ping fields and stores them as a trackback on the current blog. It answers with an XML
 * response whose error element is 0 on success, or 1 with a message on failure.
 */
using System;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Public.BusinessRules;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blogger
{
    public class Trackback : Braletro.Blog.Web.PageBase.Blogger
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentType = "text/xml";

            Response.Write("<?xml version=\"1.0\" encoding=\"" + AppSetting.ResponseEncoding + "\"?>\n"); //响应Xml报头

            if (!Request.ContentType.StartsWith("application/x-www-form-urlencoded")) //判断MIME类型
            {
                Response.Write(
                    "<response>\n<error>1</error>\n<message>Trackback Ping请求的MIME类型错误,请不要直接在浏览器里访问Trackback地址或者使用下载工具进行下载。</message> \n</response>");
                return;
            }

            int tbID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("tbID", string.Empty), 1, Int32.MaxValue, 0);
            string title = Caltenix.Web.Request.ReadParamsString("title", string.Empty);
            string url = Caltenix.Web.Request.ReadParamsString("url", string.Empty);
            string excerpt = Caltenix.Web.Request.ReadParamsString("excerpt", string.Empty);
            string blogName = Caltenix.Web.Request.ReadParamsString("blog_name", string.Empty);

            try
            {
                Comment comment = new Comment();
                // Any exception from storing the ping is turned into the error response below
                // instead of a server error page.
                comment.AddTrackback("Braletro.Article", MyBlogData.ID, tbID, blogName, Request.UserHostAddress, url, title, excerpt);
                Response.Write("<response>\n<error>0</error>\n</response>");
            }
            catch (Exception error)
            {
                //引发错误,返回错误信息
                Response.Write(
                    "<response>\n<error>1</error>\n<message>" + error.Message + "</message> \n</response>");
                return;
            }
        }
    }
}
