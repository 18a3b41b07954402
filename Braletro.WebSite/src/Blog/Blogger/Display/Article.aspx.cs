/*
 * Renders one blog article page with its paged comments and sidebar. On first load it builds HTML
 * strings for the source, tags and category from ArticleData and binds the current page of
 * comments; the layout is loaded on every request, postbacks included. rpComment_ItemCreated fills
 * AuthorHtml for each comment row as the repeater builds it, so the item template sees the value
 * for the current row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Blog.Article.Entity;
using Braletro.Common;
using Braletro.Public.BusinessRules;
using Braletro.Public.BusinessRules.WebPart;
using Braletro.Public.Common;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Blog.Blogger.Display {
    public partial class Article : Braletro.Blog.Article.Web.PageBase.Display {
        /// <summary>
        /// 评论Html文本储存
        /// </summary>
        protected string TagHtml = string.Empty, NowAuthorUrl = string.Empty;

        /// <summary>
        /// 当前页显示数据与设置
        /// </summary>
        protected string Source, CategoryHtml, AuthorHtml;
        protected DataRow MyCommentData;

        #region 设置母版页
        /// <summary>
        /// 页面预加载函数,用于载入模版
        /// </summary>
        protected void Page_PreInit(object sender, EventArgs e) {
            // Set in PreInit because the master page file can only be changed up to that stage;
            // the Blog folder comes from SysType.GetPath.
            MasterPageFile = "~/" + SysType.GetPath("Blog") + "/Blogger/Blogger.master";
        }
        #endregion

        /// <summary>
        /// 页面加载事件
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            if (!IsPostBack) {
                MyTitle = TextCheck.HtmlClean(ArticleData.Title) + " - ";
                CurrentLocation = "查看日志:" + ArticleData.Title;

                #region 获取日志来源
                // An external source with a URL becomes a link, one without a URL plain encoded
                // text; with no source name the article links back to the blogger's home and is
                // labelled either original or simply this site.
                Source = string.Empty;
                if (!string.IsNullOrEmpty(ArticleData.SourceName)) {
                    if (!string.IsNullOrEmpty(ArticleData.SourceUrl)) {
                        Source += "<a href=\"" + System.Web.HttpUtility.HtmlAttributeEncode(ArticleData.SourceUrl) + "\">" + System.Web.HttpUtility.HtmlEncode(ArticleData.SourceName) + "</a>";
                    } else {
                        Source += System.Web.HttpUtility.HtmlEncode(ArticleData.SourceName);
                    }
                } else {
                    Source += "<a href=\"" + MyBloggerUrl + "/Default" + ExtensionName + "\">";
                    if (ArticleData.IsOriginal) {
                        Source += "本站原创";
                    } else {
                        Source += "本站";
                    }
                    Source += "</a>";

                }
                #endregion

                #region 获取日志Tag
                if (!string.IsNullOrEmpty(ArticleData.Tag)) {
                    // Tags are comma separated; "a,b" gives two search links joined by ", ", and
                    // TrimEnd drops the last separator before the icon and label are prefixed.
                    string[] arrTag = ArticleData.Tag.Split(',');

                    TagHtml = string.Empty;
                    for (int i = 0; i < arrTag.Length; i++) {
                        TagHtml += "<a href=\"" + MyBloggerUrl + "/Default" + ExtensionName + "?Tag=" + System.Web.HttpUtility.UrlEncode(arrTag[i]) + "\">" + System.Web.HttpUtility.HtmlEncode(arrTag[i]) + "</a>, ";
                    }
                    TagHtml = TagHtml.TrimEnd(',', ' ');

                    TagHtml = "<br /><img src=\"" + BlogUrl + "/Skins/" + SkinInfo.SkinPath + "/icon_tag.gif\" /><strong>Tags:</strong> " + TagHtml;
                }
                #endregion

                #region 获取分类
                Category brCategory = new Category();
                pbCategory categoryData = brCategory.LoadData(ArticleData.CategoryID);

                CategoryHtml = string.Empty;
                // A missing category falls back to a link to the uncategorised listing.
                if (categoryData != null) {
                    CategoryHtml += "<a href=\"" + MyBloggerUrl + "/Category/" + categoryData.Name + "/default" + ExtensionName + "\" title=\"" + categoryData.Description + "\">";
                    if (!string.IsNullOrEmpty(categoryData.Icon)) {
                        CategoryHtml += "<img src=\"" + AppUrl + "/Global/Images/Icon/" + categoryData.Icon + "\" alt=\"\" class=\"Sidebar_Icon\" /> ";
                    }
                    CategoryHtml += categoryData.DisplayName + "</a>";
                } else {
                    CategoryHtml += "<a href=\"" + MyBloggerUrl + "/Category/default" + ExtensionName + "\" title=\"没有分类的所有日志\">未分类</a>";
                }
                #endregion

                MyDataBind();
            }

            LayoutLoad();
        }

        /// <summary>
        /// 数据绑定函数
        /// </summary>
        protected void MyDataBind() {
            Braletro.Public.BusinessRules.Comment brComment = new Comment();

            //载入记录数
            Pager.RecordCount = brComment.RecordCount("Braletro.Blog.Article", ArticleData.BlogID, ArticleData.ID);
            // The page number comes from the query parameter the pager uses for its index; a value
            // that doesn't parse into range gives 0 and leaves the pager's current index
            // unchanged.
            int nowIndex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);
            if (nowIndex > 0 && nowIndex != Pager.CurrentPageIndex) {
                Pager.CurrentPageIndex = nowIndex;
            }

            //载入数据
            this.rpComment.DataSource = brComment.LoadDataSet("Braletro.Blog.Article", ArticleData.BlogID, ArticleData.ID, 2, string.Empty, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            this.rpComment.DataBind();
        }

        /// <summary>
        /// 载入布局
        /// </summary>
        protected void LayoutLoad() {
            Layout brLayout = new Layout();
            WebPart webPart = new WebPart();

            // The blogger's own layout saved for the Default page is used when it exists;
            // otherwise the shared layout with owner 0 for ArticleDisplay is loaded.
            List<wpLayout> layouts = brLayout.LoadDataList(MyBlogData.ID, "Braletro.WebSite.Blog.Blogger.Default");
            if (layouts.Count < 1) {
                layouts = brLayout.LoadDataList(0, "Braletro.WebSite.Blog.Blogger.ArticleDisplay");
            }

            foreach (wpLayout layout in layouts) {
                // Only sidebar placements are rendered on this page; layouts for other places are
                // skipped.
                switch (layout.Place) {
                    case "sidebar":
                        webPart.LoadPageLayout(this, phSidebar, layout.Layout);
                        break;
                }
            }
        }

        #region 评论项处理
        /// <summary>
        /// 列表子项创建事件处理
        /// </summary>
        protected void rpComment_ItemCreated(object sender, RepeaterItemEventArgs e) {
            // DataItem is null when items are recreated from view state on postback, so the row is
            // only read during data binding.
            if (e.Item.DataItem != null) {
                this.MyCommentData = ((DataRowView)e.Item.DataItem).Row;

                #region 留言者设置
                // An empty author name shows as anonymous; otherwise the author links to their
                // URL, then to their mail address, then to # when neither is given.
                if (string.IsNullOrEmpty(MyCommentData["AuthorName"].ToString())) {
                    this.AuthorHtml = "匿名";
                } else {
                    // The name is HTML encoded once here and reused in each link form below.
                    string authorName = System.Web.HttpUtility.HtmlEncode(MyCommentData["AuthorName"].ToString());
                    if (!string.IsNullOrEmpty(MyCommentData["AuthorUrl"].ToString())) {
                        NowAuthorUrl = MyCommentData["AuthorUrl"].ToString();
                        if (NowAuthorUrl.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || NowAuthorUrl.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) {
                            this.AuthorHtml = "<a href=\"" + System.Web.HttpUtility.HtmlAttributeEncode(NowAuthorUrl) + "\">" + authorName + "</a>";
                        } else {
                            this.AuthorHtml = "<a href=\"http://" + System.Web.HttpUtility.HtmlAttributeEncode(NowAuthorUrl) + "\">" + authorName + "</a>";
                        }
                    } else {
                        if (!string.IsNullOrEmpty(MyCommentData["AuthorMail"].ToString())) {
                            this.AuthorHtml = "<a href=\"mailto:" + System.Web.HttpUtility.HtmlAttributeEncode(MyCommentData["AuthorMail"].ToString()) + "\">" + authorName + "</a>";
                        } else {
                            this.AuthorHtml = "<a href=\"#\">" + authorName + "</a>";
                        }
                    }
                }
                #endregion
            }
        }
        #endregion
    }
}
