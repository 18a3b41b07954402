/*
 * Builds the blog portal home page. On a first request, Page_Load joins the blog-star rows into
 * three parallel pipe-separated strings and binds the commended, newest, most-viewed,
 * most-commented, channel and friend-link repeaters. PostState is 1 by default and 2 for logged-in
 * visitors, and every article query passes it. Each ItemCreated handler copies its current row
 * into its own group of fields and derives a blogger path and a post file from it. The fields
 * therefore describe only the item being created at that moment. One brArticle instance serves
 * every query, so each caller sets SortOrder and SortAsc before loading.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Caltenix.DataType;
using Braletro.Common;
using Braletro.Public;
using Braletro.Public.BusinessRules;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;

using Braletro.Blog.Web.PageBase;

using Braletro.Article.BusinessRules;

namespace Braletro.WebSite.Blog
{
    /// <summary>
    /// Blog_Default 的摘要说明
    /// </summary>
    public class Blog_Default : Braletro.Blog.Web.PageBase.Blog
    {
        /// <summary>
        /// 日志状态 （默认只显示已发布的）
        /// </summary>
        public short PostState = 1;
        /// <summary>
        /// 博客之星图片
        /// </summary>
        public string BlogStar_Image = string.Empty;
        /// <summary>
        /// 博客之星链接
        /// </summary>
        public string BlogStar_Url = string.Empty;
        /// <summary>
        /// 博客之星文字
        /// </summary>
        public string BlogStar_Text = string.Empty;

        /// <summary>
        /// Shared by Page_Load and every ItemCreated handler to look up the blog that owns a row's
        /// BlogID.
        /// </summary>
        Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
        /// <summary>
        /// Sort settings stay on this instance between calls, so each query sets both SortOrder and
        /// SortAsc first.
        /// </summary>
        Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();

        protected Repeater rphvPost;
        protected Repeater rphcPost;
        protected Repeater rpCommendArticle;
        protected Repeater rpNewPost;
        protected Repeater rpChannel;
        protected Repeater rpFriendLink;

        /// <summary>
        /// These are filled by rpBlogStar_ItemCreated and overwritten on each data item.
        /// </summary>
        protected string BlogStar_Title = string.Empty;
        protected string BlogStar_Name = string.Empty;
        protected DataRow drBlogStarData = null;
        protected bgBlog BlogStar_Data = null;

        /// <summary>
        /// These are the newest-post values for the current rpNewPost item, replaced on each item.
        /// </summary>
        protected DataRow drNewArticleData = null;
        protected DateTime NewPostTime;
        protected string NewPostFile;
        protected string NewPostType;
        protected string NewPostPath;
        protected bgBlog NewPost_Blogger = null;

        /// <summary>
        /// These are the commended-post values for the current rpCommendArticle item.
        /// </summary>
        protected DataRow drCommendArticleData = null;
        protected DateTime CommendPostTime;
        protected string CommendPostFile;
        protected string CommendPostType;
        protected string CommendPostPath;
        protected bgBlog CommendPost_Blogger = null;

        /// <summary>
        /// These are the values for the current rphvPost item, the list sorted by ViewCount.
        /// </summary>
        protected DataRow drhvArticleData = null;
        protected DateTime hvPostTime;
        protected string hvPostFile;
        protected string hvPostType;
        protected string hvPostPath;
        protected bgBlog hvPost_Blogger = null;

        /// <summary>
        /// These are the values for the current rphcPost item, the list sorted by CommentCount.
        /// </summary>
        protected DataRow drhcArticleData = null;
        protected DateTime hcPostTime;
        protected string hcPostFile;
        protected string hcPostType;
        protected string hcPostPath;
        protected bgBlog hcPost_Blogger = null;

        /// <summary>
        /// These are the values for the current item handled by rpChannelPost_ItemCreated.
        /// </summary>
        protected DataRow drChannelArticleData = null;
        protected DateTime ChannelPostTime;
        protected string ChannelPostFile;
        protected string ChannelPostType;
        protected string ChannelPostPath;
        protected bgBlog ChannelPost_Blogger = null;


        #region /*加载数据*/
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "首页";
            if (IsLogin)
            {
                // Logged-in visitors query with state 2 instead of the default 1, and the change
                // reaches every LoadDataSet call below as well as LoadChannelPost.
                PostState = 2;
            }
            // Data is loaded and bound only on the first request; postbacks skip all of it.
            if (!IsPostBack)
            {
                BlogStar brBlogStar = new BlogStar();
                // Rows come from the first table of the result, and each row's BlogID is resolved
                // below.
                DataTable dt = brBlogStar.LoadDataSet(1, 0, 5).Tables[0];
                Braletro.Blog.Entity.bgBlog eBlog;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    eBlog = brBlog.LoadData((int)dt.Rows[i]["BlogID"]);
                    // A star whose blog cannot be loaded adds nothing to any of the three strings,
                    // so position i in one list still matches position i in the others.
                    if (eBlog == null)
                    {
                        continue;
                    }
                    // Each piece gets a trailing pipe, so two stars give "a.jpg|b.jpg|" before
                    // trimming.
                    BlogStar_Image = BlogStar_Image + dt.Rows[i]["Image"].ToString() + "|";
                    // With BloggerPath "Blogger" and blog name "tom", this appends AppUrl +
                    // "/Blogger/tom/Default" + ExtensionName + "|".
                    BlogStar_Url = BlogStar_Url + AppUrl + "/" + this.Config["BloggerPath"] + "/" + eBlog.Name + "/Default" + ExtensionName + "|";
                    BlogStar_Text = BlogStar_Text + eBlog.Title + "|";
                }
                // Only the final separator is dropped, giving "a.jpg|b.jpg". With no stars, all
                // three strings stay empty.
                BlogStar_Image = BlogStar_Image.TrimEnd('|');
                BlogStar_Url = BlogStar_Url.TrimEnd('|');
                BlogStar_Text = BlogStar_Text.TrimEnd('|');

                // Sorts descending by CommendOrder; this differs from the calls below by the extra
                // leading argument 2 and the extra pair of date bounds.
                brArticle.SortOrder = "CommendOrder";
                brArticle.SortAsc = false;
                this.rpCommendArticle.DataSource = brArticle.LoadDataSet(-1, -1, -1, 2, String.Empty, PostState, true, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, ConstValue.MixDateTime, ConstValue.MaxDateTime, String.Empty, String.Empty, 0, 13);
                this.rpCommendArticle.DataBind();

                // The sort is reset here because brArticle still holds CommendOrder from the
                // previous call.
                brArticle.SortOrder = "AddTime";
                brArticle.SortAsc = false;
                this.rpNewPost.DataSource = brArticle.LoadDataSet(-1, -1, -1, String.Empty, PostState, true, ConstValue.MixDateTime, ConstValue.MaxDateTime, String.Empty, String.Empty, 0, 13);
                this.rpNewPost.DataBind();

                // Sorts descending by ViewCount for the most-viewed list.
                brArticle.SortOrder = "ViewCount";
                brArticle.SortAsc = false;
                rphvPost.DataSource = brArticle.LoadDataSet(-1, -1, -1, String.Empty, PostState, true, ConstValue.MixDateTime, ConstValue.MaxDateTime, String.Empty, String.Empty, 0, 7);
                this.rphvPost.DataBind();

                // Sorts descending by CommentCount for the most-commented list.
                brArticle.SortOrder = "CommentCount";
                brArticle.SortAsc = false;
                rphcPost.DataSource = brArticle.LoadDataSet(-1, -1, -1, String.Empty, PostState, true, ConstValue.MixDateTime, ConstValue.MaxDateTime, String.Empty, String.Empty, 0, 7);
                this.rphcPost.DataBind();

                Braletro.Public.BusinessRules.Channel br = new Braletro.Public.BusinessRules.Channel();
                this.rpChannel.DataSource = br.LoadDataSet(1, 1, -1, -1);
                this.rpChannel.DataBind();


                // The friend-link category ID comes from the site config through the Caltenix
                // converter.
                int FriendLinkID = Caltenix.DataType.Convert.ToInt32(this.Config["FriendLinkID"], 1, int.MaxValue, 0);
                Braletro.Public.BusinessRules.LinkCategory lc = new Braletro.Public.BusinessRules.LinkCategory();
                Braletro.Public.Entity.pbLinkCategory lcEntity = lc.LoadData(FriendLinkID);
                // When no category loads for that ID, the friend-link repeater is never bound.
                if (lcEntity != null)
                {
                    Braletro.Public.BusinessRules.Link l = new Braletro.Public.BusinessRules.Link();
                    // The category's ListLimit is cast to int and passed as the last argument.
                    System.Data.DataSet ds =
                    l.LoadDataSet(
                        FriendLinkID,
                        0,
                        (int)lcEntity.ListLimit
                        );
                    this.rpFriendLink.DataSource = ds;
                    this.rpFriendLink.DataBind();
                }
            }
        }
        #endregion

        #region /*频道信息数据*/
        /// <summary>
        /// 数据绑定中（加载数据）
        /// </summary>
        protected DataSet LoadChannelPost(int ChannelID)
        {
            // Returns posts for one channel, newest first, with the page's current PostState. The
            // sort is set here on every call because brArticle still carries the settings of
            // whichever query ran last.
            brArticle.SortOrder = "AddTime";
            brArticle.SortAsc = false;
            return brArticle.LoadDataSet(
                ChannelID,
                -1,
                -1,
                String.Empty,
                PostState,
                true,
                ConstValue.MixDateTime,
                ConstValue.MaxDateTime,
                String.Empty,
                String.Empty,
                -1,
                7
                );
        }
        #endregion

        #region /*博客之星 数据绑定*/
        protected void rpBlogStar_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // A repeater raises ItemCreated for header, footer and separator items too, and their
            // DataItem is null, so only data rows are processed.
            if (e.Item.DataItem != null)
            {
                // The cast requires the bound source to yield DataRowView items, as a DataSet or
                // DataTable does.
                drBlogStarData = ((DataRowView)e.Item.DataItem).Row;
                // When the blog does not load, BlogStar_Name and BlogStar_Title keep the values
                // from the previous item.
                BlogStar_Data = brBlog.LoadData((int)drBlogStarData["BlogID"]);
                if (BlogStar_Data != null)
                {
                    BlogStar_Name = BlogStar_Data.Name;
                    BlogStar_Title = BlogStar_Data.Title;
                }
            }
        }
        #endregion

        #region /*最新日志 数据绑定*/
        /// <summary>
        /// Derives the newest post's path and file from its row: the blogger's URL, then PostType,
        /// then the post Name or a date-based path.
        /// </summary>
        protected void rpNewPost_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drNewArticleData = ((DataRowView)e.Item.DataItem).Row;
                NewPost_Blogger = brBlog.LoadData((int)drNewArticleData["BlogID"]);
                // PostTime is cast directly, so the column must hold a DateTime value and not
                // DBNull.
                NewPostTime = (DateTime)drNewArticleData["PostTime"];
                NewPostFile = drNewArticleData["Name"].ToString();
                NewPostType = drNewArticleData["PostType"].ToString();
                // The path and file prefix are rebuilt only when the blogger loads. Otherwise
                // NewPostPath keeps the previous item's value and NewPostFile stays the raw Name.
                if (NewPost_Blogger != null)
                {
                    NewPostPath = Braletro.Blog.Web.Helper.GetMyBloggerUrl(NewPost_Blogger);
                    // A post without a Name falls back to four-digit year, two-digit month and
                    // two-digit day folders plus the row ID, such as "yyyy/MM/dd/42".
                    if (NewPostFile == string.Empty)
                    {
                        NewPostFile = NewPostTime.ToString("yyyy") + "/" + NewPostTime.ToString("MM") + "/" + NewPostTime.ToString("dd") + "/" + drNewArticleData["ID"].ToString();
                    }
                    // With PostType "p", the result is "p/yyyy/MM/dd/42" + ExtensionName, or "p/"
                    // + Name + ExtensionName when a Name exists.
                    NewPostFile = NewPostType + "/" + NewPostFile + ExtensionName;
                }
            }
        }
        #endregion

        #region /*推荐日志 数据绑定*/
        /// <summary>
        /// Applies the same path and file derivation as rpNewPost_ItemCreated to the commended-post
        /// rows.
        /// </summary>
        protected void rpCommendArticle_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drCommendArticleData = ((DataRowView)e.Item.DataItem).Row;
                CommendPost_Blogger = brBlog.LoadData((int)drCommendArticleData["BlogID"]);
                CommendPostTime = (DateTime)drCommendArticleData["PostTime"];
                CommendPostFile = drCommendArticleData["Name"].ToString();
                CommendPostType = drCommendArticleData["PostType"].ToString();
                if (CommendPost_Blogger != null)
                {
                    CommendPostPath = Braletro.Blog.Web.Helper.GetMyBloggerUrl(CommendPost_Blogger);
                    if (CommendPostFile == string.Empty)
                    {
                        CommendPostFile = CommendPostTime.ToString("yyyy") + "/" + CommendPostTime.ToString("MM") + "/" + CommendPostTime.ToString("dd") + "/" + drCommendArticleData["ID"].ToString();
                    }
                    CommendPostFile = CommendPostType + "/" + CommendPostFile + ExtensionName;
                }
            }
        }
        #endregion

        #region /*访问最高日志 数据绑定*/
        /// <summary>
        /// Applies the same derivation to the rows sorted by ViewCount.
        /// </summary>
        protected void rphvPost_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drhvArticleData = ((DataRowView)e.Item.DataItem).Row;
                hvPost_Blogger = brBlog.LoadData((int)drhvArticleData["BlogID"]);
                hvPostTime = (DateTime)drhvArticleData["PostTime"];
                hvPostFile = drhvArticleData["Name"].ToString();
                hvPostType = drhvArticleData["PostType"].ToString();

                if (hvPost_Blogger != null)
                {
                    hvPostPath = Braletro.Blog.Web.Helper.GetMyBloggerUrl(hvPost_Blogger);
                    if (hvPostFile == string.Empty)
                    {
                        hvPostFile = hvPostTime.ToString("yyyy") + "/" + hvPostTime.ToString("MM") + "/" + hvPostTime.ToString("dd") + "/" + drhvArticleData["ID"].ToString();
                    }
                    hvPostFile = hvPostType + "/" + hvPostFile + ExtensionName;
                }
            }
        }

        #endregion

        #region /*评论最高日志 数据绑定*/
        /// <summary>
        /// Applies the same derivation to the rows sorted by CommentCount.
        /// </summary>
        protected void rphcPost_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drhcArticleData = ((DataRowView)e.Item.DataItem).Row;
                hcPost_Blogger = brBlog.LoadData((int)drhcArticleData["BlogID"]);
                hcPostTime = (DateTime)drhcArticleData["PostTime"];
                hcPostFile = drhcArticleData["Name"].ToString();
                hcPostType = drhcArticleData["PostType"].ToString();

                if (hcPost_Blogger != null)
                {
                    hcPostPath = Braletro.Blog.Web.Helper.GetMyBloggerUrl(hcPost_Blogger);
                    if (hcPostFile == string.Empty)
                    {
                        hcPostFile = hcPostTime.ToString("yyyy") + "/" + hcPostTime.ToString("MM") + "/" + hcPostTime.ToString("dd") + "/" + drhcArticleData["ID"].ToString();
                    }
                    hcPostFile = hcPostType + "/" + hcPostFile + ExtensionName;
                }
            }
        }
        #endregion

        #region /*频道 数据绑定*/
        /// <summary>
        /// Applies the same derivation to channel post rows, filling the Channel* fields.
        /// </summary>
        protected void rpChannelPost_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drChannelArticleData = ((DataRowView)e.Item.DataItem).Row;
                ChannelPost_Blogger = brBlog.LoadData((int)drChannelArticleData["BlogID"]);
                ChannelPostTime = (DateTime)drChannelArticleData["PostTime"];
                ChannelPostFile = drChannelArticleData["Name"].ToString();
                ChannelPostType = drChannelArticleData["PostType"].ToString();

                if (ChannelPost_Blogger != null)
                {
                    ChannelPostPath = Braletro.Blog.Web.Helper.GetMyBloggerUrl(ChannelPost_Blogger);
                    if (ChannelPostFile == string.Empty)
                    {
                        ChannelPostFile = ChannelPostTime.ToString("yyyy") + "/" + ChannelPostTime.ToString("MM") + "/" + ChannelPostTime.ToString("dd") + "/" + drChannelArticleData["ID"].ToString();
                    }
                    ChannelPostFile = ChannelPostType + "/" + ChannelPostFile + ExtensionName;
                }
            }
        } 
        #endregion
    }
}
