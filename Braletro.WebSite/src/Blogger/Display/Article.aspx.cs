/*
 * Renders the display page for one blog article. On the first load, OnLoad builds the HTML
 * fragments the markup shows: the source line, the tag links and the category link, with stored
 * values passed through HtmlEncode. LayoutLoad then runs on every request. It adds the comment
 * list and comment form controls for this article and loads the blog's sidebar web parts.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Caltenix.DataType;
using Braletro.Article.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Common;
using Braletro.Public.Entity;
using Braletro.WebSite.Blogger.Module;

namespace Braletro.WebSite.Blogger.Display
{
    public partial class Article : Braletro.Article.Web.PageBase.Display
    {
        protected HtmlForm MainForm;
        protected PlaceHolder phCommentList;
        protected PlaceHolder phCommentAdd;
        protected PlaceHolder phSidebar;
        protected string Source;
        protected string CategoryHtml;
        protected string TagHtml = string.Empty;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!IsPostBack)
            {
                MyTitle = TextCheck.HtmlClean(ArticleData.Title) + " - ";
                CurrentLocation = "查看日志:" + ArticleData.Title;
                Source = string.Empty;
                // A named source links to its URL when one is given and otherwise appears as plain
                // text. With no source name, the article is credited to this blog, linked to the
                // blog's home page, and labelled original only when IsOriginal is set.
                if (!string.IsNullOrEmpty(ArticleData.SourceName))
                {
                    if (!string.IsNullOrEmpty(ArticleData.SourceUrl))
                    {
                        Source += "<a href=\"" + Server.HtmlEncode(ArticleData.SourceUrl) + "\">" + Server.HtmlEncode(ArticleData.SourceName) + "</a>";
                    }
                    else
                    {
                        Source += Server.HtmlEncode(ArticleData.SourceName);
                    }
                }
                else
                {
                    Source += "<a href=\"" + MyBloggerUrl + "/Default" + ExtensionName + "\">";
                    if (ArticleData.IsOriginal)
                    {
                        Source += "本站原创";
                    }
                    else
                    {
                        Source += "本站";
                    }
                    Source += "</a>";
                }
                if (!string.IsNullOrEmpty(ArticleData.Tag))
                {
                    TagHtml = string.Empty;
                    // Tags are comma separated. Each tag becomes a link to the blog home filtered
                    // by that tag; it is URL-encoded for the query and then HTML-encoded for the
                    // attribute. For "c#,asp" the loop builds two links, each followed by ", ",
                    // and TrimEnd removes the final separator.
                    string[] tagArray = ArticleData.Tag.Split(',');
                    for (int i = 0; i < tagArray.Length; i++)
                    {
                        TagHtml += "<a href=\"" + MyBloggerUrl + "/Default" + ExtensionName + "?Tag=" + Server.HtmlEncode(Server.UrlEncode(tagArray[i])) + "\">" + Server.HtmlEncode(tagArray[i]) + "</a>, ";
                    }
                    TagHtml = TagHtml.TrimEnd(',', ' ');
                    // The icon and heading are added only when the article has tags, so TagHtml
                    // stays empty for untagged articles.
                    TagHtml = "<br /><img src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/icon_tag.gif\" /><strong>Tags:</strong> " + TagHtml;
                }
                Category bllCategory = new Category();
                pbCategory categoryEntity = bllCategory.LoadData(ArticleData.CategoryID);
                CategoryHtml = string.Empty;
                // When no category record is found for CategoryID, the page falls back to an
                // uncategorised link to the blog's category index.
                if (categoryEntity != null)
                {
                    CategoryHtml += "<a href=\"" + MyBloggerUrl + "/Category/" + Server.HtmlEncode(categoryEntity.Name) + "/default" + ExtensionName + "\" title=\"" + Server.HtmlEncode(categoryEntity.Description) + "\">";
                    if (!string.IsNullOrEmpty(categoryEntity.Icon))
                    {
                        CategoryHtml += "<img src=\"" + AppUrl + "/Common/Images/Icon/" + Server.HtmlEncode(categoryEntity.Icon) + "\" alt=\"\" class=\"Sidebar_Icon\" /> ";
                    }
                    CategoryHtml += Server.HtmlEncode(categoryEntity.DisplayName) + "</a>";
                }
                else
                {
                    CategoryHtml += "<a href=\"" + MyBloggerUrl + "/Category/default" + ExtensionName + "\" title=\"没有分类的所有日志\">未分类</a>";
                }
            }
            // This runs outside the IsPostBack check because ASP.NET does not keep controls added
            // at run time between requests. They must be recreated on each request, including the
            // comment form's own postback.
            LayoutLoad();
        }

        protected void LayoutLoad()
        {
            // Both comment controls get the module type, the blog ID as ModuleID and the article
            // ID as ParentID, which tie them to this article.
            var commentListCtrl = (CommentList)LoadControl("../Module/CommentList.ascx");
            commentListCtrl.ModuleTypeName = "Braletro.Article";
            commentListCtrl.ModuleID = MyBlogData.ID;
            commentListCtrl.ParentID = ArticleData.ID;
            phCommentList.Controls.Add(commentListCtrl);
            var commentAddCtrl = (CommentAdd)LoadControl("../Module/CommentAdd.ascx");
            commentAddCtrl.ModuleTypeName = "Braletro.Article";
            commentAddCtrl.ModuleID = MyBlogData.ID;
            commentAddCtrl.ParentID = ArticleData.ID;
            commentAddCtrl.ContentTitle = ArticleData.Title;
            phCommentAdd.Controls.Add(commentAddCtrl);
            var layoutBLL = new Braletro.Public.BusinessRules.WebPart.Layout();
            var myLayoutBLL = new WebPart();
            // The blog's own layout for its default page is used first. When it has none, the
            // site-wide layouts stored under ID 0 for the article display page are used instead.
            var layoutList = layoutBLL.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blogger.Default");
            if (layoutList.Count < 1)
            { layoutList = layoutBLL.LoadDataList(0, "Braletro.WebSite.Blogger.ArticleDisplay"); }
            foreach (wpLayout item in layoutList)
            {
                // Only layouts placed in the sidebar are loaded; entries for any other place are
                // skipped.
                switch (item.Place)
                {
                    case "sidebar":
                        myLayoutBLL.LoadPageLayout(this, phSidebar, item.Layout);
                        break;
                }
            }
        }
    }
}
