/*
 * Builds the display page for one blog article. On the first request it composes HTML fragments
 * for the article's source, tags and category into protected string fields for the page markup to
 * write out, and it sets the title and location text. On every request, postbacks included,
 * LayoutLoad then adds the comment list and comment form controls for this blog and article, and
 * fills the sidebar from stored layout records. All of this reads ArticleData, MyBlogData and the
 * URL fields after base.OnLoad has run.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Braletro.WebSite.Blogger.Display
{
    /// <summary>
    /// 功能：日志页
    /// 创建日期：2007-11-16
    /// </summary>
    public class Article : Braletro.Article.Web.PageBase.Display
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

            #region pageload
            // The fragments are built only on the first request. On a postback, Source and
            // CategoryHtml stay null and TagHtml stays empty.
            if (!IsPostBack)
            {
                MyTitle = Caltenix.DataType.TextCheck.HtmlClean(ArticleData.Title) + " - ";

                CurrentLocation = "查看日志:" + ArticleData.Title;

                // Three cases. A source name with a URL gives an encoded link. A source name alone
                // gives encoded plain text. With no source name, the code links to the blog home
                // page and labels it "original on this site" or "this site", depending on
                // IsOriginal.
                Source = string.Empty;
                if (!string.IsNullOrEmpty(ArticleData.SourceName))
                {
                    if (!string.IsNullOrEmpty(ArticleData.SourceUrl))
                    {
                        Source = Source + "<a href=\"" + HttpUtility.HtmlAttributeEncode(ArticleData.SourceUrl) + "\">" + HttpUtility.HtmlEncode(ArticleData.SourceName) + "</a>";
                    }
                    else
                    {
                        Source += HttpUtility.HtmlEncode(ArticleData.SourceName);
                    }
                }
                else
                {
                    Source = Source + "<a href=\"" + MyBloggerUrl + "/Default" + ExtensionName + "\">";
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
                    // Each comma-separated tag becomes a link to the blog home page filtered by
                    // that tag. The tag is URL-encoded and then attribute-encoded for the query
                    // string, and HTML-encoded for the link text. For example, "a,b" gives two
                    // links joined by ", ". TrimEnd then removes the trailing ", " that the loop
                    // left behind.
                    string[] Tags = ArticleData.Tag.Split(',');
                    for (int i = 0; i < Tags.Length; i++)
                    {
                        TagHtml = TagHtml + "<a href=\"" + MyBloggerUrl + "/Default" + ExtensionName + "?Tag=" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(Tags[i])) + "\">" + HttpUtility.HtmlEncode(Tags[i]) + "</a>, ";
                    }
                    TagHtml = TagHtml.TrimEnd(',', ' ');
                    // The line break and the skin's tag icon are added only when tags exist.
                    // Otherwise TagHtml stays empty.
                    TagHtml = "<br /><img src=\"" + AppUrl + "/Skins/" + SkinInfo.SkinPath + "/icon_tag.gif\" /><strong>Tags:</strong> " + TagHtml;
                }

                Braletro.Public.Entity.pbCategory MyCategory = new Braletro.Public.BusinessRules.Category().LoadData(ArticleData.CategoryID);
                CategoryHtml = string.Empty;
                // When no category is found, the page shows an "uncategorized" link to the
                // category index instead.
                if (MyCategory != null)
                {
                    // The category name is path-encoded because it forms a URL segment. The
                    // description becomes the link's tooltip.
                    CategoryHtml = CategoryHtml + "<a href=\"" + MyBloggerUrl + "/Category/" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlPathEncode(MyCategory.Name)) + "/default" + ExtensionName + "\" title=\"" + HttpUtility.HtmlAttributeEncode(MyCategory.Description) + "\">";
                    if (!string.IsNullOrEmpty(MyCategory.Icon))
                    {
                        CategoryHtml = CategoryHtml + "<img src=\"" + AppUrl + "/Common/Images/Icon/" + HttpUtility.HtmlAttributeEncode(MyCategory.Icon) + "\" alt=\"\" class=\"Sidebar_Icon\" /> ";
                    }
                    CategoryHtml = CategoryHtml + HttpUtility.HtmlEncode(MyCategory.DisplayName) + "</a>";
                }
                else
                {
                    CategoryHtml = CategoryHtml + "<a href=\"" + MyBloggerUrl + "/Category/default" + ExtensionName + "\" title=\"没有分类的所有日志\">未分类</a>";
                }
            }
            #endregion pageload

            // LayoutLoad runs outside the first-request block, so the dynamically loaded controls
            // are recreated on every request, as ASP.NET needs for them to handle postbacks.
            LayoutLoad();
        }

        /// <summary>
        /// 加载页面布局
        /// </summary>
        protected void LayoutLoad()
        {
            #region MainControl
            //评论列表
            Braletro.WebSite.Blogger.Module.CommentList MyCommentList = (Braletro.WebSite.Blogger.Module.CommentList)LoadControl("../Module/CommentList.ascx");
            // The list and the form get the same module type, blog ID and article ID, so both work
            // on the same comment thread.
            MyCommentList.ModuleTypeName = "Braletro.Article";
            MyCommentList.ModuleID = MyBlogData.ID;
            MyCommentList.ParentID = ArticleData.ID;
            phCommentList.Controls.Add((Control)MyCommentList);

            //评论添加
            Braletro.WebSite.Blogger.Module.CommentAdd MyCommentAdd = (Braletro.WebSite.Blogger.Module.CommentAdd)LoadControl("../Module/CommentAdd.ascx");
            MyCommentAdd.ModuleTypeName = "Braletro.Article";
            MyCommentAdd.ModuleID = MyBlogData.ID;
            MyCommentAdd.ParentID = ArticleData.ID;
            MyCommentAdd.ContentTitle = ArticleData.Title;
            phCommentAdd.Controls.Add((Control)MyCommentAdd);
            #endregion MainControl

            #region Sidebar
            Braletro.Public.BusinessRules.WebPart.Layout brLayout = new Braletro.Public.BusinessRules.WebPart.Layout();
            Braletro.Public.Common.WebPart MyWebPart = new Braletro.Public.Common.WebPart();

            // The blog's own layout, stored under the Default page key, is tried first. If there
            // are no rows, the code falls back to the records for ID 0 under the ArticleDisplay
            // key.
            List<Braletro.Public.Entity.wpLayout> LayoutList = brLayout.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blogger.Default");
            if (LayoutList.Count < 1)
            {
                LayoutList = brLayout.LoadDataList(0, "Braletro.WebSite.Blogger.ArticleDisplay");
            }

            foreach (Braletro.Public.Entity.wpLayout MyLayout in LayoutList)
            {
                // Only records placed in "sidebar" are rendered, and they go into phSidebar in
                // list order. Any other Place value is ignored.
                switch (MyLayout.Place)
                {
                    case "sidebar":
                        MyWebPart.LoadPageLayout(this, phSidebar, MyLayout.Layout);
                        break;
                }
            }
            #endregion Sidebar
        }
    }
}
