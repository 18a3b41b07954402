/*
 * Emits JavaScript rather than HTML: a series of document.write statements that write a filtered
 * list of articles into whatever page runs the script. Page_Load reads the filter and display
 * options from the request and loads the matching rows through the Article business rules. It can
 * write a default stylesheet first, then writes one list item per row, with a link built from the
 * owning blog's URL. ToScriptHtml HTML-encodes the request-supplied names, the target and the row
 * text, then escapes them so they can sit inside a single-quoted JavaScript string.
 */
using System;
using System.Data;
using System.Web;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Article.BusinessRules;
using Braletro.Blog.Web.PageBase;
using ConvertType = Caltenix.DataType;

namespace Braletro.WebSite
{
    /// <summary>
    /// Derives from the Blog page base, which supplies the ExtensionName appended to every article
    /// link below.
    /// </summary>
    public class ArticleQuote : Braletro.Blog.Web.PageBase.Blog
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //获得文章的参数
            int ChannelID = ConvertType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ChannelID"), -1, int.MaxValue, -1);
            int BlogID = ConvertType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BlogID"), -1, int.MaxValue, -1);
            int CategoryID = ConvertType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID"), -1, int.MaxValue, -1);
            short Commend = ConvertType.Convert.ToInt16(Caltenix.Web.Request.ReadParamsString("Commend"), (short)-1, (short)2, (short)-1);
            string PostType = Caltenix.Web.Request.ReadParamsString("PostType");
            short PostState = ConvertType.Convert.ToInt16(Caltenix.Web.Request.ReadParamsString("PostState"), (short)1, (short)5, (short)-1);
            bool PostStateIn = ConvertType.Convert.ToBoolean(Caltenix.Web.Request.ReadParamsString("PostStateIn"), true);
            // A missing date bound falls back to the edge of the MixDateTime..MaxDateTime range,
            // so that side of the filter spans the whole range.
            DateTime PostDateMix = ConvertType.Convert.ToDateTime(Caltenix.Web.Request.ReadParamsString("PostDateMix"), ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime);
            DateTime PostDateMax = ConvertType.Convert.ToDateTime(Caltenix.Web.Request.ReadParamsString("PostDateMax"), ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MaxDateTime);
            DateTime AddTimeMix = ConvertType.Convert.ToDateTime(Caltenix.Web.Request.ReadParamsString("AddTimeMix"), ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime);
            DateTime AddTimeMax = ConvertType.Convert.ToDateTime(Caltenix.Web.Request.ReadParamsString("AddTimeMax"), ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MaxDateTime);
            DateTime UpdateTimeMix = ConvertType.Convert.ToDateTime(Caltenix.Web.Request.ReadParamsString("UpdateTimeMix"), ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime);
            DateTime UpdateTimeMax = ConvertType.Convert.ToDateTime(Caltenix.Web.Request.ReadParamsString("UpdateTimeMax"), ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MaxDateTime);
            string Tag = Caltenix.Web.Request.ReadParamsString("Tag");
            string Keyword = Caltenix.Web.Request.ReadParamsString("Keyword");
            // Paging values: FirstResult starts at 0, and MaxResults is bounded to 1..100 and
            // defaults to 10 rows.
            int FirstResult = ConvertType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("FirstResult"), 0, int.MaxValue, 0);
            int MaxResults = ConvertType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("MaxResults"), 1, 100, 10);

            // When CustomStyle is true, the built-in CSS is skipped and the including page styles
            // the list itself, using ListStyleName and ItemStyleName.
            bool CustomStyle = ConvertType.Convert.ToBoolean(Caltenix.Web.Request.ReadParamsString("CustomStyle"), false);
            string ListStyleName = Caltenix.Web.Request.ReadParamsString("ListStyleName", "ArticleQuoteItemList");
            string ItemStyleName = Caltenix.Web.Request.ReadParamsString("ItemStyleName", "ArticleQuoteItem");
            string Target = Caltenix.Web.Request.ReadParamsString("Target", "_self");
            // A TitleLength of 0, the default, means titles are not shortened (see the check
            // further down).
            int TitleLength = ConvertType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("TitleLength"), 0, int.MaxValue, 0);

            // Width is used only inside the built-in stylesheet, for both the list box and each
            // item.
            int Width = ConvertType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Width"), 0, int.MaxValue, 300);

            //载入文章
            Braletro.Article.BusinessRules.Article bArticle = new Braletro.Article.BusinessRules.Article();
            // The loop below reads the columns BlogID, PostTime, Name, ID, PostType, Title and
            // AuthorName from the first table of the returned set.
            DataTable dt = bArticle.LoadDataSet(ChannelID, BlogID, CategoryID, Commend, PostType, PostState, PostStateIn, PostDateMix, PostDateMax, AddTimeMix, AddTimeMax, UpdateTimeMix, UpdateTimeMax, Tag, Keyword, FirstResult, MaxResults).Tables[0];

            DateTime dtPostTime;
            string strUrl;
            Braletro.Blog.Entity.bgBlog ebgBlog;
            string strStyle_1;
            string strStyle_2;
            string strStyle_3;
            string strStyle_4;
            Braletro.Blog.BusinessRules.Blog bBlog = new Braletro.Blog.BusinessRules.Blog();
            // The built-in rules target the fixed id ArticleQuoteItemList and the classes
            // ArticleQuoteItem_a and ArticleQuoteItem_b, so they only match when the default style
            // names are kept.
            if (!CustomStyle)
            {
                Response.Write("document.write('<style>');\n");
                Response.Write("document.write('#ArticleQuoteItemList{margin: 0px;font: 12px/1.75em arial;width:" + Width + "px;overflow:hidden;}');\n");
                Response.Write("document.write('#ArticleQuoteItemList ul{margin: 0px;}');\n");
                Response.Write("document.write('#ArticleQuoteItemList a:link,#ArticleQuoteItemList a:visited{color:#0049AA;text-decoration:none}');\n");
                Response.Write("document.write('#ArticleQuoteItemList a:hover{text-decoration:none;color:#1488FD;}');\n");
                Response.Write("document.write('.ArticleQuoteItem_a, .ArticleQuoteItem_b{list-style: none;width:" + Width + "px;height:22px;line-height:22px;overflow:hidden;}');\n");
                Response.Write("document.write('.ArticleQuoteItem_a span, .ArticleQuoteItem_b span{margin-right: 10px;float:left;overflow:hidden;}');\n");
                Response.Write("document.write('</style>');\n");
            }
            // These three request values are encoded once, here, because each is placed inside
            // HTML attributes within single-quoted document.write strings.
            ListStyleName = ToScriptHtml(ListStyleName);
            ItemStyleName = ToScriptHtml(ItemStyleName);
            Target = ToScriptHtml(Target);

            Response.Write("document.write('<div id=\"" + ListStyleName + "\"><ul>');\n");

            for(int i=0; i<dt.Rows.Count; i++)
            {
                // This alternates row classes: index 0 gets suffix b, index 1 gets a, index 2 gets
                // b, and so on, giving _a/_b striping.
                if (i % 2 != 0)
                {
                    strStyle_1 = "a";
                }
                else
                {
                    strStyle_1 = "b";
                }

                // Each row triggers its own blog lookup to build the blogger URL for that row's
                // BlogID.
                ebgBlog = bBlog.LoadData((int)dt.Rows[i]["BlogID"]);

                dtPostTime = (DateTime)dt.Rows[i]["PostTime"];

                strUrl = Braletro.Blog.Web.Helper.GetMyBloggerUrl(ebgBlog);

                // Name serves as the link slug. When it is empty, the path is built from the
                // zero-padded year, month and day of PostTime followed by the row ID, as
                // yyyy/MM/dd/ID.
                strStyle_2 = dt.Rows[i]["Name"].ToString();
                if (strStyle_2 == string.Empty)
                {
                    strStyle_2 = dtPostTime.ToString("yyyy") + "/" + dtPostTime.ToString("MM") + "/" + dtPostTime.ToString("dd") + "/" + dt.Rows[i]["ID"].ToString();
                }
                // Whichever path was chosen, it is prefixed with the row's PostType and suffixed
                // with ExtensionName to form the part after the blogger URL.
                strStyle_2 = dt.Rows[i]["PostType"] + "/" + strStyle_2 + ExtensionName;


                strStyle_3 = dt.Rows[i]["Title"].ToString();
                // Only the visible link text is shortened. The full title still goes into the
                // title attribute below.
                if (TitleLength > 0)
                {
                    strStyle_4 = TextCheck.CutString(strStyle_3, TitleLength);
                }
                else
                {
                    strStyle_4 = strStyle_3;
                }
                // The item id combines ItemStyleName with the row index, so ids stay distinct
                // within one list. Apostrophes in the title are first replaced with U+2019 so they
                // display as a typographic quote instead of the &#39; entity.
                Response.Write("document.write('<li id=\"" + ItemStyleName + "_" + i + "\" class=\"" + ItemStyleName + "_" + strStyle_1 + "\"><span class=\"" + ItemStyleName + "_Title\">" +
                    "<a target=\"" + Target + "\" title=\"" + ToScriptHtml(strStyle_3.Replace("'", "\u2019")) + "\" href=\"" + strUrl + "/" + strStyle_2 + "\">" + ToScriptHtml(strStyle_4.Replace("'", "\u2019")) + "</a></span><span class=\"" + ItemStyleName +
                    "_AuthorName\">" + ToScriptHtml(dt.Rows[i]["AuthorName"].ToString()) + "</span><span class=\"" + ItemStyleName + "_AddTime\">" + dtPostTime.ToString("yyyy-MM-dd") + "</span></li>');\n");
            }
            // This closes the div and list opened before the loop. Only this last statement has no
            // trailing newline.
            Response.Write("document.write('</ul></div>');");
        }

        /// <summary>
        /// A null input becomes an empty string. HtmlEncode handles the characters that would break
        /// the markup, and the apostrophe becomes &amp;#39; because a raw one would end the
        /// JavaScript string.
        /// </summary>
        private static string ToScriptHtml(string value)
        {
            string html = HttpUtility.HtmlEncode(value ?? string.Empty).Replace("'", "&#39;");
            // Backslashes are doubled first, so the backslashes added by the later replacements
            // are not doubled again. CR, LF, U+2028 and U+2029 are escaped because each ends a
            // JavaScript string literal; for example, a value of a'b followed by a newline comes
            // out as a&#39;b\n.
            return html.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
        }
    }
}
