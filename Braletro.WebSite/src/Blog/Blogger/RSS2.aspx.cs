using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Article.BusinessRules;

namespace Braletro.WebSite.Blog.Blogger
{
    public class RSS2 : Braletro.Blog.Web.PageBase.Blogger
    {
        /// <summary>
        /// 页面装载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Braletro.Public.BusinessRules.Category cateParser = new Braletro.Public.BusinessRules.Category();

            string postType = Caltenix.Web.Request.ReadParamsString("PostType", string.Empty);

            // -1 is both the lower bound and the value used when no category filter is requested.
            int categoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), -1, int.MaxValue, -1);
            string categoryName = Caltenix.Web.Request.ReadParamsString("CategoryName", string.Empty);
            //如果没有分类ID
            if (categoryID == -1 && !string.IsNullOrEmpty(categoryName))
            {
                // The name is looked up within this blog only. If no category matches, categoryID
                // stays -1, the same value as when neither parameter is given.
                Braletro.Public.Entity.pbCategory cateEntity = cateParser.LoadData(MyBlogData.ID, categoryName);
                if (cateEntity != null)
                {
                    categoryID = cateEntity.ID;
                }
                cateEntity = null;
            }
            Braletro.Public.BusinessRules.Member memberParser = new Braletro.Public.BusinessRules.Member();
            Braletro.Public.Entity.pbMember memberEntity = memberParser.LoadData(MyBlogData.MemberID);

            //输出RSS标题
            Response.ContentType = "text/xml";
            // The XML declaration names the configured response encoding, which should match the
            // encoding actually used to send the bytes.
            Response.Write("<?xml version=\"1.0\" encoding=\"" + AppSetting.ResponseEncoding + "\"?>\n");
            Response.Write("<rss version=\"2.0\">\n");
            Response.Write("    <channel>\n");
            Response.Write("        <title>" + HttpUtility.HtmlEncode(MyBlogData.Title) + "</title>\n");
            Response.Write("        <link>" + MyBloggerUrl + "/Default" + ExtensionName + "</link>\n");
            Response.Write("        <description><![CDATA[" + MyBlogData.SubTitle + "]]></description>\n");
            Response.Write("        <language>" + MyBlogData.Lang + "</language>\n");
            Response.Write("        <copyright><![CDATA[Copyright " + MyBlogData.AddTime.Year + " " + memberEntity.DisplayName + "]]></copyright>\n");
            Response.Write("        <webMaster><![CDATA[" + BlogConfig["AdminMail"] + "]]></webMaster>\n");
            Response.Write("        <managingEditor><![CDATA[" + memberEntity.Email + "]]></managingEditor>\n");
            Response.Write("        <generator>Braletro.Blog 1.0</generator>\n");
            Response.Write("        <image>\n");
            Response.Write("\t        <title>" + HttpUtility.HtmlEncode(MyBlogData.Title) + "</title>\n");
            Response.Write("\t        <url>logos</url>\n");
            Response.Write("            <link>" + MyBloggerUrl + "/Default" + ExtensionName + "</link>\n");
            Response.Write("\t        <description>" + HttpUtility.HtmlEncode(MyBlogData.Title) + "</description>\n");
            Response.Write("        </image>\n");

            //输出RSS正文
            int postPerRss = 0;
            // A blog with no positive PostPerRss setting gets 10 items.
            if (MyBlogData.PostPerRss > 0)
            {
                postPerRss = MyBlogData.PostPerRss;
            }
            else
            {
                postPerRss = 10;
            }

            string TargetPostUrl;
            string TargetPostName;
            string TargetPostType;
            string TargetExcerpt;

            string TargetSource, TargetCategory;
            System.DateTime postTime;
            Braletro.Blog.Article.BusinessRules.Article postParser = new Braletro.Blog.Article.BusinessRules.Article();
            // The category, post type and count resolved above are passed here unchanged;
            // postPerRss is the final argument.
            DataSet dsPost = postParser.LoadDataSet(-1, MyBlogData.ID, categoryID, postType, (short)1, true, DateTime.MinValue, DateTime.MaxValue, string.Empty, string.Empty, 0, postPerRss);
            foreach (DataRow post in dsPost.Tables[0].Rows)
            {
                postTime = (DateTime)post["PostTime"];
                TargetPostName = post["Name"].ToString();
                TargetPostType = post["PostType"].ToString();
                TargetPostUrl = MyBloggerUrl + "/" + TargetPostType;
                // Unnamed posts use their ID as the file name under a yyyy/MM/dd folder, and named
                // posts sit directly under PostType. For example, unnamed post 7 of type "post"
                // becomes ".../post/yyyy/MM/dd/7" plus ExtensionName.
                if (TargetPostName == string.Empty)
                {
                    TargetPostName = post["ID"].ToString();
                    TargetPostUrl = TargetPostUrl + "/" + postTime.ToString("yyyy") + "/" + postTime.ToString("MM") + "/" + postTime.ToString("dd");
                }
                TargetPostName += ExtensionName;

                // A post with any non-empty Password never has its Body written; it falls back to
                // Excerpt, just as every post does when the blog sets RssUseExcerpt.
                if (MyBlogData.RssUseExcerpt || !string.IsNullOrEmpty(post["Password"].ToString()))
                {
                    TargetExcerpt = post["Excerpt"].ToString();
                }
                else
                {
                    TargetExcerpt = post["Body"].ToString();
                }

                //来源
                TargetSource = string.Empty;
                // A source element is written only when SourceName is set. Without SourceUrl, the
                // blog's own address is used as its url.
                if (!string.IsNullOrEmpty(post["SourceName"].ToString()))
                {
                    if (!string.IsNullOrEmpty(post["SourceUrl"].ToString()))
                    {
                        TargetSource = "<source url=\"" + HttpUtility.HtmlEncode(post["SourceUrl"].ToString()) + "\">" + HttpUtility.HtmlEncode(post["SourceName"].ToString()) + "</source>";
                    }
                    else
                    {
                        TargetSource = "<source url=\"" + MyBloggerUrl + "\">" + HttpUtility.HtmlEncode(post["SourceName"].ToString()) + "</source>";
                    }
                }

                //栏目
                Braletro.Public.Entity.pbCategory cateEntity = cateParser.LoadData((int)post["CategoryID"]);
                // Each item loads its category separately, and posts whose category is not found
                // are labeled "未分类".
                if (cateEntity != null)
                {
                    TargetCategory = cateEntity.DisplayName;
                }
                else
                {
                    TargetCategory = "未分类";
                }

                //输出
                Response.Write("        <item>\n");
                Response.Write("            <link>" + TargetPostUrl + "/" + TargetPostName + "</link>\n");
                Response.Write("            <title><![CDATA[" + post["Title"] + "]]></title>\n");
                Response.Write("            <author>" + HttpUtility.HtmlEncode(post["AuthorName"].ToString()) + "</author>\n");
                Response.Write("            <category><![CDATA[" + TargetCategory + "]]></category>\n");
                // The "r" format writes the RFC 1123 date pattern used by RSS pubDate.
                Response.Write("            <pubDate>" + postTime.ToString("r") + "</pubDate>\n");
                if (!string.IsNullOrEmpty(TargetSource))
                {
                    Response.Write("            " + TargetSource + "\n");
                }
                // The guid repeats the item link, so feed readers identify items by their address.
                Response.Write("            <guid>" + TargetPostUrl + "/" + TargetPostName + "</guid>\n");
                Response.Write("            <description><![CDATA[" + TargetExcerpt + "]]></description>\n");
                Response.Write("        </item>\n");
            }

            //输出RSS结尾
            Response.Write("    </channel>\n");
            Response.Write("</rss>\n");
            // Response.End stops the rest of page processing, so nothing is appended after the
            // closing rss tag.
            Response.End();
        }
    }
}
