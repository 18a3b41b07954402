/*
 * Builds the portal home page on first load. It joins the featured bloggers' images, links and
 * titles into three pipe-separated strings, and binds repeaters for the recommended, newest,
 * rphvPost and rphcPost article lists, the channel list and one friend-link category. All article
 * queries go through the single brArticle instance, so each list sets SortOrder and SortAsc right
 * before its own LoadDataSet call. The per-item ItemCreated handlers then load each row's blog and
 * work out the blog path and post file into page fields. Those fields hold only the values of the
 * item currently being created. On postback, Page_Load only sets the title and PostState.
 */
using System;
using System.Data;
namespace Braletro.WebSite.Blog
{
    public class Blog_Default : Braletro.Blog.Web.PageBase.Blog
    {
        /// <summary>
        /// Filter value passed to every article query. It is 1 for anonymous visitors, and
        /// Page_Load raises it to 2 when IsLogin is true, so logged-in users get lists built with
        /// the other value.
        /// </summary>
        public short PostState = 1;
        /// <summary>
        /// 博客之星 网络图片集
        /// </summary>
        public string BlogStar_Image = string.Empty;
        /// <summary>
        /// 博客之星 URL集
        /// </summary>
        public string BlogStar_Url=string.Empty;
        /// <summary>
        /// 博客之星 标题 集
        /// </summary>
        public string BlogStar_Text = string.Empty;

        /// <summary>
        /// Set per item by rpBlogStar_ItemCreated. When a row's blog cannot be loaded, these keep
        /// the previous item's values.
        /// </summary>
        protected string BlogStar_Title = string.Empty;
        protected string BlogStar_Name = string.Empty;
        protected DataRow drBlogStarData;
        protected Braletro.Blog.Entity.bgBlog BlogStar_Data;

        /// <summary>
        /// Fields for the rpNewPost item being created. rpNewPost_ItemCreated overwrites them row
        /// by row, so they describe one row at a time.
        /// </summary>
        protected DataRow drNewArticleData;
        protected DateTime NewPostTime;
        protected string NewPostFile;
        protected string NewPostType;
        protected string NewPostPath;
        protected Braletro.Blog.Entity.bgBlog NewPost_Blogger;

        /// <summary>
        /// Same per-item set, filled by rpCommendArticle_ItemCreated.
        /// </summary>
        protected DataRow drCommendArticleData;
        protected DateTime CommendPostTime;
        protected string CommendPostFile;
        protected string CommendPostType;
        protected string CommendPostPath;
        protected Braletro.Blog.Entity.bgBlog CommendPost_Blogger;

        /// <summary>
        /// Same per-item set, filled by rphvPost_ItemCreated.
        /// </summary>
        protected DataRow drhvArticleData;
        protected DateTime hvPostTime;
        protected string hvPostFile;
        protected string hvPostType;
        protected string hvPostPath;
        protected Braletro.Blog.Entity.bgBlog hvPost_Blogger;

        /// <summary>
        /// Same per-item set, filled by rphcPost_ItemCreated.
        /// </summary>
        protected DataRow drhcArticleData;
        protected DateTime hcPostTime;
        protected string hcPostFile;
        protected string hcPostType;
        protected string hcPostPath;
        protected Braletro.Blog.Entity.bgBlog hcPost_Blogger;

        /// <summary>
        /// Same per-item set, filled by rpChannelPost_ItemCreated.
        /// </summary>
        protected DataRow drChannelArticleData;
        protected DateTime ChannelPostTime;
        protected string ChannelPostFile;
        protected string ChannelPostType;
        protected string ChannelPostPath;
        protected Braletro.Blog.Entity.bgBlog ChannelPost_Blogger;

        protected System.Web.UI.WebControls.Repeater rphvPost;
        protected System.Web.UI.WebControls.Repeater rphcPost;
        protected System.Web.UI.WebControls.Repeater rpCommendArticle;
        protected System.Web.UI.WebControls.Repeater rpNewPost;
        protected System.Web.UI.WebControls.Repeater rpChannel;
        protected System.Web.UI.WebControls.Repeater rpFriendLink;

        /// <summary>
        /// Loads one blog per featured-blogger row and one per article row in the ItemCreated
        /// handlers.
        /// </summary>
        private Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
        /// <summary>
        /// Shared by Page_Load and LoadChannelPost. Its sort settings persist between calls, which
        /// is why every query first assigns SortOrder and SortAsc.
        /// </summary>
        private Braletro.Article.BusinessRules.Article brArticle = new Braletro.Article.BusinessRules.Article();
        protected void Page_Load(object sender, System.EventArgs e)
        {
            MyTitle = "首页";

            // Logged-in visitors switch every article list below to PostState 2.
            if (IsLogin)
            {
                PostState = 2;
            }
            // Lists are loaded and bound only on the first request; postbacks do not rebind them
            // here.
            if (!IsPostBack)
            {
                // 博客之星
                var brBlogStar = new Braletro.Blog.BusinessRules.BlogStar();
                // Each row supplies BlogID and Image; the loop looks up the blog by BlogID to get
                // its Name and Title.
                System.Data.DataTable dtBlogStarData = brBlogStar.LoadDataSet(1, 0, 5).Tables[0];
                for (int i = 0; i < dtBlogStarData.Rows.Count; i++)
                {
                    var Blogger = brBlog.LoadData((int)dtBlogStarData.Rows[i]["BlogID"]);
                    if (Blogger == null)
                    {
                        continue;
                    }
                    // Each pass whose blog loads appends one entry plus a '|' to each of the three strings, so they
                    // stay aligned by position. For two rows with images a.jpg and b.jpg,
                    // BlogStar_Image becomes "a.jpg|b.jpg|", and the trim below gives
                    // "a.jpg|b.jpg".
                    BlogStar_Image += dtBlogStarData.Rows[i]["Image"].ToString() + "|";
                    // Example: for blog name abc and ExtensionName ".aspx", the entry is AppUrl,
                    // "/", the BloggerPath setting, then "/abc/Default.aspx".
                    BlogStar_Url += AppUrl + "/" + Config["BloggerPath"] + "/" + Blogger.Name + "/Default" + ExtensionName + "|";
                    BlogStar_Text += Blogger.Title + "|";
                }
                // Drops the trailing separator. With no rows, all three strings stay empty.
                this.BlogStar_Image = BlogStar_Image.TrimEnd('|');
                this.BlogStar_Url = BlogStar_Url.TrimEnd('|');
                this.BlogStar_Text = BlogStar_Text.TrimEnd('|');

                // 推荐文章
                brArticle.SortOrder = "CommendOrder";
                // This uses the longer LoadDataSet overload, which adds the (Int16)2 argument and
                // takes three MixDateTime-to-MaxDateTime ranges instead of one.
                brArticle.SortAsc = false;
                this.rpCommendArticle.DataSource = brArticle.LoadDataSet(-1, -1, -1, (Int16)2, string.Empty, PostState, true, Caltenix.DataType.ConstValue.MixDateTime, Caltenix.DataType.ConstValue.MaxDateTime, Caltenix.DataType.ConstValue.MixDateTime, Caltenix.DataType.ConstValue.MaxDateTime, Caltenix.DataType.ConstValue.MixDateTime, Caltenix.DataType.ConstValue.MaxDateTime, string.Empty, string.Empty, 0, 13);
                this.rpCommendArticle.DataBind();

                // 最新发表
                brArticle.SortOrder = "AddTime";
                // The newest, rphvPost and rphcPost queries share the same filters. They differ
                // only in sort column and in passing 13 or 7 as the last argument.
                brArticle.SortAsc = false;
                this.rpNewPost.DataSource = brArticle.LoadDataSet(-1, -1, -1, string.Empty, PostState, true, Caltenix.DataType.ConstValue.MixDateTime, Caltenix.DataType.ConstValue.MaxDateTime, string.Empty, string.Empty, 0, 13);
                this.rpNewPost.DataBind();

                // 最热文章
                brArticle.SortOrder = "ViewCount";
                // Same query, sorted by ViewCount descending.
                brArticle.SortAsc = false;
                this.rphvPost.DataSource = brArticle.LoadDataSet(-1, -1, -1, string.Empty, PostState, true, Caltenix.DataType.ConstValue.MixDateTime, Caltenix.DataType.ConstValue.MaxDateTime, string.Empty, string.Empty, 0, 7);
                this.rphvPost.DataBind();

                // 最热评论
                brArticle.SortOrder = "CommentCount";
                // Same query, sorted by CommentCount descending.
                brArticle.SortAsc = false;
                this.rphcPost.DataSource = brArticle.LoadDataSet(-1, -1, -1, string.Empty, PostState, true, Caltenix.DataType.ConstValue.MixDateTime, Caltenix.DataType.ConstValue.MaxDateTime, string.Empty, string.Empty, 0, 7);
                this.rphcPost.DataBind();

                // 栏目文章列表
                Braletro.Public.BusinessRules.Channel brChannel = new Braletro.Public.BusinessRules.Channel();
                // Channel list. Per-channel posts come from LoadChannelPost, which re-sorts
                // brArticle by AddTime.
                this.rpChannel.DataSource = brChannel.LoadDataSet(1, 1, -1, -1);
                this.rpChannel.DataBind();


                // 友情链接
                int FriendLinkID = Caltenix.DataType.Convert.ToInt32(Config["FriendLinkID"], 1, int.MaxValue, 0);
                var brLinkCategory = new Braletro.Public.BusinessRules.LinkCategory();
                var LinkData = brLinkCategory.LoadData(FriendLinkID);
                // The friend-link repeater is bound only when the configured category loads;
                // otherwise it is left without data. The category's ListLimit is passed as the
                // last argument of the link query.
                if (LinkData != null)
                {
                    Braletro.Public.BusinessRules.Link brLink = new Braletro.Public.BusinessRules.Link();
                    this.rpFriendLink.DataSource = brLink.LoadDataSet(FriendLinkID, 0, (int)LinkData.ListLimit);
                    this.rpFriendLink.DataBind();
                }

            }
        }
        /// <summary>
        /// Returns one channel's posts, newest first, under the page's PostState filter. It changes
        /// brArticle's shared sort fields, so any later query must set its own.
        /// </summary>
        protected System.Data.DataSet LoadChannelPost(int ChannelID)
        {
            brArticle.SortOrder = "AddTime";
            brArticle.SortAsc = false;
            return brArticle.LoadDataSet(ChannelID, -1, -1, string.Empty, PostState, true, Caltenix.DataType.ConstValue.MixDateTime, Caltenix.DataType.ConstValue.MaxDateTime, string.Empty, string.Empty, -1, 7);
        }
        /// <summary>
        /// 博客之星
        /// </summary>
        protected void rpBlogStar_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // DataItem is present only while the repeater is being data-bound. Items recreated on
            // postback have none, so nothing is loaded for them.
            if (e.Item.DataItem != null)
            {
                drBlogStarData = ((System.Data.DataRowView)e.Item.DataItem).Row;
                // Name and Title are copied only when the blog row exists.
                BlogStar_Data = brBlog.LoadData((int)drBlogStarData["BlogID"]);
                if (BlogStar_Data != null)
                {
                    BlogStar_Name = BlogStar_Data.Name;
                    BlogStar_Title = BlogStar_Data.Title;
                }
            }
        }

        /// <summary>
        /// 新帖列表绑定
        /// </summary>
        protected void rpNewPost_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drNewArticleData = ((System.Data.DataRowView)e.Item.DataItem).Row;
                // Loads the author's blog for this row. If the lookup fails, NewPostPath keeps the
                // previous item's value and NewPostFile stays the raw Name.
                NewPost_Blogger = brBlog.LoadData((Int32)drNewArticleData["BlogID"]);
                NewPostTime = (DateTime)drNewArticleData["PostTime"];
                NewPostFile = drNewArticleData["Name"].ToString();
                NewPostType = drNewArticleData["PostType"].ToString();
                if (NewPost_Blogger != null)
                {
                    NewPostPath = Braletro.Blog.Web.Helper.GetMyBloggerUrl(NewPost_Blogger);
                    // A post without a Name gets a date-based path: PostTime as yyyy/MM/dd,
                    // followed by the row ID. For example, ID 42 with an empty Name becomes
                    // four-digit year/two-digit month/two-digit day/42.
                    if (NewPostFile == string.Empty)
                    {
                        this.NewPostFile = this.NewPostTime.ToString("yyyy") + "/" + this.NewPostTime.ToString("MM") + "/" + this.NewPostTime.ToString("dd") + "/" + drNewArticleData["ID"].ToString();
                    }
                    // The final file is PostType, a slash, the name or date path, then
                    // ExtensionName. For example, PostType t, Name hello and ExtensionName .aspx
                    // give t/hello.aspx.
                    NewPostFile = NewPostType + "/" + NewPostFile + this.ExtensionName;
                }
            }
        }
        /// <summary>
        /// 推荐文章
        /// </summary>
        protected void rpCommendArticle_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drCommendArticleData = ((System.Data.DataRowView)e.Item.DataItem).Row;
                // Same path and file rules as rpNewPost_ItemCreated, written into the Commend
                // fields.
                CommendPost_Blogger = brBlog.LoadData((Int32)drCommendArticleData["BlogID"]);
                CommendPostTime = (DateTime)drCommendArticleData["PostTime"];
                CommendPostFile = drCommendArticleData["Name"].ToString();
                CommendPostType = drCommendArticleData["PostType"].ToString();
                if (CommendPost_Blogger != null)
                {
                    CommendPostPath = Braletro.Blog.Web.Helper.GetMyBloggerUrl(CommendPost_Blogger);
                    if (CommendPostFile == string.Empty)
                    {
                        this.CommendPostFile = this.CommendPostTime.ToString("yyyy") + "/" + this.CommendPostTime.ToString("MM") + "/" + this.CommendPostTime.ToString("dd") + "/" + drCommendArticleData["ID"].ToString();
                    }
                    CommendPostFile = CommendPostType + "/" + CommendPostFile + this.ExtensionName;
                }
            }
        }
        /// <summary>
        /// 最热点击文章
        /// </summary>
        protected void rphvPost_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drhvArticleData = ((System.Data.DataRowView)e.Item.DataItem).Row;
                // Same path and file rules as rpNewPost_ItemCreated, written into the hv fields.
                hvPost_Blogger = brBlog.LoadData((Int32)drhvArticleData["BlogID"]);
                hvPostTime = (DateTime)drhvArticleData["PostTime"];
                hvPostFile = drhvArticleData["Name"].ToString();
                hvPostType = drhvArticleData["PostType"].ToString();
                if (hvPost_Blogger != null)
                {
                    hvPostPath = Braletro.Blog.Web.Helper.GetMyBloggerUrl(hvPost_Blogger);
                    if (hvPostFile == string.Empty)
                    {
                        this.hvPostFile = this.hvPostTime.ToString("yyyy") + "/" + this.hvPostTime.ToString("MM") + "/" + this.hvPostTime.ToString("dd") + "/" + drhvArticleData["ID"].ToString();
                    }
                    hvPostFile = hvPostType + "/" + hvPostFile + this.ExtensionName;
                }
            }
        }
        /// <summary>
        /// 最热评论
        /// </summary>
        protected void rphcPost_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drhcArticleData = ((System.Data.DataRowView)e.Item.DataItem).Row;
                // Same path and file rules as rpNewPost_ItemCreated, written into the hc fields.
                hcPost_Blogger = brBlog.LoadData((Int32)drhcArticleData["BlogID"]);
                hcPostTime = (DateTime)drhcArticleData["PostTime"];
                hcPostFile = drhcArticleData["Name"].ToString();
                hcPostType = drhcArticleData["PostType"].ToString();
                if (hcPost_Blogger != null)
                {
                    hcPostPath = Braletro.Blog.Web.Helper.GetMyBloggerUrl(hcPost_Blogger);
                    if (hcPostFile == string.Empty)
                    {
                        this.hcPostFile = this.hcPostTime.ToString("yyyy") + "/" + this.hcPostTime.ToString("MM") + "/" + this.hcPostTime.ToString("dd") + "/" + drhcArticleData["ID"].ToString();
                    }
                    hcPostFile = hcPostType + "/" + hcPostFile + this.ExtensionName;
                }
            }
        }

        /// <summary>
        /// 频道文章
        /// </summary>
        protected void rpChannelPost_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drChannelArticleData = ((System.Data.DataRowView)e.Item.DataItem).Row;
                // Same path and file rules as rpNewPost_ItemCreated, written into the Channel
                // fields.
                ChannelPost_Blogger = brBlog.LoadData((Int32)drChannelArticleData["BlogID"]);
                ChannelPostTime = (DateTime)drChannelArticleData["PostTime"];
                ChannelPostFile = drChannelArticleData["Name"].ToString();
                ChannelPostType = drChannelArticleData["PostType"].ToString();
                if (ChannelPost_Blogger != null)
                {
                    ChannelPostPath = Braletro.Blog.Web.Helper.GetMyBloggerUrl(ChannelPost_Blogger);
                    if (ChannelPostFile == string.Empty)
                    {
                        this.ChannelPostFile = this.ChannelPostTime.ToString("yyyy") + "/" + this.ChannelPostTime.ToString("MM") + "/" + this.ChannelPostTime.ToString("dd") + "/" + drChannelArticleData["ID"].ToString();
                    }
                    ChannelPostFile = ChannelPostType + "/" + ChannelPostFile + this.ExtensionName;
                }
            }
        }

    }
}
