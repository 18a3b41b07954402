/*
 * Answers with JavaScript rather than HTML: every Response.Write emits a document.write statement,
 * so a script tag on another page can embed a list of articles. The request's filter and paging
 * parameters go to Article.LoadDataSet. The page then optionally writes a default style block
 * sized by Width, then a div and ul with one li per returned row. Each li links to the row's blog
 * URL plus a post-type and alias path. ToScriptHtml encodes every text value placed inside the
 * single-quoted document.write strings.
 */
namespace Braletro.WebSite
{
    using Caltenix.DataType;
    using System;
    using System.Data;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using Convert = Caltenix.DataType.Convert;

    public class ArticleQuote : Braletro.Blog.Web.PageBase.Blog
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int channelID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID"), -1, int.MaxValue, -1);
            int blogID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BlogID"), -1, int.MaxValue, -1);
            int categoryID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID"), -1, int.MaxValue, -1);
            short commend = Convert.ToInt16(Caltenix.Web.Request.ReadParamsString("Commend"), -1, 2, -1);
            string postType = Caltenix.Web.Request.ReadParamsString("PostType");
            short postState = Convert.ToInt16(Caltenix.Web.Request.ReadParamsString("PostState"), 1, 5, -1);
            bool postStateIn = Convert.ToBoolean(Caltenix.Web.Request.ReadParamsString("PostStateIn"), true);
            DateTime postDateMix = Convert.ToDateTime(Caltenix.Web.Request.ReadParamsString("PostDateMix"), ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime);
            DateTime postDateMax = Convert.ToDateTime(Caltenix.Web.Request.ReadParamsString("PostDateMax"), ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MaxDateTime);
            DateTime addTimeMix = Convert.ToDateTime(Caltenix.Web.Request.ReadParamsString("AddTimeMix"), ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime);
            DateTime addTimeMax = Convert.ToDateTime(Caltenix.Web.Request.ReadParamsString("AddTimeMax"), ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MaxDateTime);
            DateTime updateTimeMix = Convert.ToDateTime(Caltenix.Web.Request.ReadParamsString("UpdateTimeMix"), ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime);
            DateTime updateTimeMax = Convert.ToDateTime(Caltenix.Web.Request.ReadParamsString("UpdateTimeMax"), ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MaxDateTime);
            string tag = Caltenix.Web.Request.ReadParamsString("Tag");
            string keyword = Caltenix.Web.Request.ReadParamsString("Keyword");
            int firstResult = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("FirstResult"), 0, int.MaxValue, 0);
            int maxResults = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("MaxResults"), 1, 100, 10);
            bool customStyle = Convert.ToBoolean(Caltenix.Web.Request.ReadParamsString("CustomStyle"), false);
            string listStyleName = Caltenix.Web.Request.ReadParamsString("ListStyleName", "ArticleQuoteItemList");
            string itemStyleName = Caltenix.Web.Request.ReadParamsString("ItemStyleName", "ArticleQuoteItem");
            string targetName = Caltenix.Web.Request.ReadParamsString("Target", "_self");
            int titleLength = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("TitleLength"), 0, int.MaxValue, 0);
            int width = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Width"), 0, int.MaxValue, 300);
            Braletro.Article.BusinessRules.Article article = new Braletro.Article.BusinessRules.Article();
            // Only the first table of the returned set is used. FirstResult and MaxResults choose
            // which page of matches comes back.
            DataTable dtArticle = article.LoadDataSet(channelID, blogID, categoryID, commend, postType, postState, postStateIn, postDateMix, postDateMax, addTimeMix, addTimeMax, updateTimeMix, updateTimeMax, tag, keyword, firstResult, maxResults).Tables[0];
            // The built-in selectors name #ArticleQuoteItemList and .ArticleQuoteItem_a/_b
            // directly, so they match only while ListStyleName and ItemStyleName keep their
            // defaults. Custom names need CustomStyle and the embedding page's own CSS.
            if (!customStyle)
            {
                base.Response.Write("document.write('<style>');\n");
                // Width is an int, so it is concatenated into the style text without encoding.
                base.Response.Write("document.write('#ArticleQuoteItemList{margin: 0px;font: 12px/1.75em arial;width:" + width + "px;overflow:hidden;}');\n");
                base.Response.Write("document.write('#ArticleQuoteItemList ul{margin: 0px;}');\n");
                base.Response.Write("document.write('#ArticleQuoteItemList a:link,#ArticleQuoteItemList a:visited{color:#0049AA;text-decoration:none}');\n");
                base.Response.Write("document.write('#ArticleQuoteItemList a:hover{text-decoration:none;color:#1488FD;}');\n");
                base.Response.Write("document.write('.ArticleQuoteItem_a, .ArticleQuoteItem_b{list-style: none;width:" + width + "px;height:22px;line-height:22px;overflow:hidden;}');\n");
                base.Response.Write("document.write('.ArticleQuoteItem_a span, .ArticleQuoteItem_b span{margin-right: 10px;float:left;overflow:hidden;}');\n");
                base.Response.Write("document.write('</style>');\n");
            }
            base.Response.Write("document.write('<div id=\"" + ToScriptHtml(listStyleName) + "\"><ul>');\n");
            Braletro.Blog.BusinessRules.Blog blogBRO = new Braletro.Blog.BusinessRules.Blog();
            // A blog record is loaded for every row to build its blogger URL, so a page of
            // MaxResults rows makes that many LoadData calls.
            for (int i = 0; i < dtArticle.Rows.Count; i++)
            {
                string itemCssName;
                // Odd indexes get "a" and even ones "b", so the first row (i = 0) renders with
                // class ArticleQuoteItem_b and id ArticleQuoteItem_0 under the default item style.
                if ((i % 2) != 0)
                {
                    itemCssName = "a";
                }
                else
                {
                    itemCssName = "b";
                }
                // Column values are unboxed with direct casts, so a DBNull or differently typed
                // BlogID or PostTime throws here.
                Braletro.Blog.Entity.bgBlog blog = blogBRO.LoadData((int) dtArticle.Rows[i]["BlogID"]);
                DateTime postDateTime = (DateTime) dtArticle.Rows[i]["PostTime"];
                string alias = dtArticle.Rows[i]["Name"].ToString();
                string strPostType = dtArticle.Rows[i]["PostType"].ToString();
                string title = dtArticle.Rows[i]["Title"].ToString();
                string cutTitle = "";
                // With TitleLength 0, the default, the full title is shown. The title attribute
                // below always carries the uncut title, so hovering shows it whole.
                if (titleLength > 0)
                {
                    cutTitle = TextCheck.CutString(title, titleLength);
                }
                else
                {
                    cutTitle = title;
                }
                string bloggerUrl = Braletro.Blog.Web.Helper.GetMyBloggerUrl(blog);
                // A row with no Name gets a date-based alias, yyyy/MM/dd/ID, from its post time
                // and ID.
                if (alias == string.Empty)
                {
                    alias = string.Concat(new object[] { postDateTime.ToString("yyyy"), @"/", postDateTime.ToString("MM"), @"/", postDateTime.ToString("dd"), @"/", dtArticle.Rows[i]["ID"] });
                }
                // The final link is bloggerUrl + "/" + PostType + "/" + alias + ExtensionName, for
                // example {bloggerUrl}/{PostType}/{yyyy}/{MM}/{dd}/{ID}{ExtensionName} when Name
                // is empty.
                alias = strPostType + "/" + alias + this.ExtensionName;
                string itemStyle = ToScriptHtml(itemStyleName);
                // The index i and the yyyy-MM-dd date contain only digits and dashes, so they are
                // written unencoded. Every other inserted value goes through ToScriptHtml.
                object[] objArray1 = new object[] { "document.write('<li id=\"", itemStyle, @"_", i, "\" class=\"", itemStyle, @"_", itemCssName, "\"><span class=\"", itemStyle, "_Title\"><a target=\"", ToScriptHtml(targetName), "\" title=\"", ToScriptHtml(title), "\" href=\"", ToScriptHtml(bloggerUrl), @"/", ToScriptHtml(alias), "\">", ToScriptHtml(cutTitle), "</a></span><span class=\"", itemStyle, "_AuthorName\">", ToScriptHtml(dtArticle.Rows[i]["AuthorName"].ToString()), "</span><span class=\"", itemStyle, "_AddTime\">", postDateTime.ToString("yyyy-MM-dd"), "</span></li>');\n" };
                base.Response.Write(string.Concat(objArray1));
            }
            base.Response.Write("document.write('</ul></div>');");
        }

        /// <summary>
        /// The value is HTML-encoded first, so it is inert markup once document.write inserts it.
        /// The result is then JavaScript-string-encoded so quotes and backslashes cannot end the
        /// single-quoted literal. Reversing the order would leave the JavaScript escapes open to
        /// HTML encoding.
        /// </summary>
        private static string ToScriptHtml(string value)
        {
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(value));
        }
    }
}
