/*
 * Receives TrackBack pings for an article of the current blog and replies with a small XML
 * document: error 0 on success, or error 1 with a message. The ping fields are read from the
 * request and passed to Comment.AddTrackback together with the blog ID and the sender's IP
 * address.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blog.Blogger
{
    public class Trackback : Braletro.Blog.Web.PageBase.Blogger
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentType = "text/xml";
            Response.Write("<?xml version=\"1.0\" encoding=\"" + AppSetting.ResponseEncoding + "\"?>\n");

            // Only the media type before any ";" parameter is compared, so
            // "application/x-www-form-urlencoded; charset=utf-8" passes while a plain browser GET
            // does not.
            if (Request.ContentType.Split(';')[0].Trim() != "application/x-www-form-urlencoded")
            {
                Response.Write("<response>\n<error>1</error>\n<message>Trackback Ping请求的MIME类型错误,请不要直接在浏览器里访问Trackback地址或者使用下载工具进行下载。</message> \n</response>");
                return;
            }

            // An unreadable or out-of-range tbID becomes 0 and is passed on as is.
            int tbID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("tbID", string.Empty), 1, int.MaxValue, 0);
            string title = Caltenix.Web.Request.ReadParamsString("title", string.Empty);
            string url = Caltenix.Web.Request.ReadParamsString("url", string.Empty);
            string excerpt = Caltenix.Web.Request.ReadParamsString("excerpt", string.Empty);
            string blog_name = Caltenix.Web.Request.ReadParamsString("blog_name", string.Empty);

            try
            {
                Braletro.Public.BusinessRules.Comment Comment = new Braletro.Public.BusinessRules.Comment();
                Comment.AddTrackback("Braletro.Blog.Article", MyBlogData.ID, tbID, blog_name, Request.UserHostAddress, url, title, excerpt);

                // Written only after AddTrackback returns without throwing.
                Response.Write("<response>\n<error>0</error>\n</response>");
            }
            catch (Exception Err)
            {
                Response.Write("<response>\n<error>1</error>\n<message>" + Err.Message + "</message> \n</response>");
            }
        }
    }
}
