/*
 * Base page for one user's blog. After the Blog setup, OnPreInit loads the blog named by the
 * "Blogger" request parameter. It then resolves the skin, the date and time formats, and whether
 * the signed-in member owns the blog. Pages with IsOwnerPage set, as BloggerAdmin does in its
 * constructor, are then permission-checked. A request that passes records a view count and its
 * referrer. Each failure goes through Common.Web.Handler.Error and returns at once, skipping all
 * later steps. Modules reach these values through BloggerModule.MyPage.
 */
using System;
using Braletro.Common;
using Braletro.Public.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.BusinessRules;
using Caltenix.Web;

namespace Braletro.Blog.Web.PageBase
{
    /// <summary>
    /// 博客主页面根类
    /// 所有博客相关文件必须继承本类
    /// 负责页面初始化以及页面与页面之间的一些访问
    /// </summary>
    public class Blogger : Braletro.Blog.Web.PageBase.Blog
    {
        #region # 变量声明及属性

        #region < _IsOwnerPage >
        /// <summary>
        /// This must be set before OnPreInit, for example in a constructor, because the permission
        /// check reads it there.
        /// </summary>
        private bool _IsOwnerPage;
        /// <summary>
        /// 是否为博客站长页面
        /// </summary>
        /// <value>是否为博客站长页面</value>
        /// <remarks>Blogger页面均为公开访问页面，通过设置_IsOwnerPage，
        /// 使该页面只允许博客站长访问，
        /// 如博客的后台管理页面</remarks>
        public bool IsOwnerPage
        {
            get
            {
                return _IsOwnerPage;
            }
            set
            {
                _IsOwnerPage = value;
            }
        }
        #endregion

        #region < _IsBlogOwnerMember >
        /// <summary>
        /// OnPreInit only ever sets this to true, so it stays false for visitors and for other
        /// members.
        /// </summary>
        private bool _IsBlogOwnerMember;
        /// <summary>
        /// 是不是博客的拥有者
        /// </summary>
        /// <value>当前会员是否为该博客的拥有者</value>
        public bool IsBlogOwnerMember
        {
            get
            {
                return _IsBlogOwnerMember;
            }
            set
            {
                _IsBlogOwnerMember = value;
            }
        }
        #endregion

        #region <_BlogData>

        private bgBlog _BlogData;
        public bgBlog MyBlogData
        {
            get
            {
                return _BlogData;
            }
        }

        #endregion

        #region <_MyBloggerUrl>

        /// <summary>
        /// For example, a BloggerUrl of "/app/u" and a blog name of "tom" give "/app/u/tom".
        /// </summary>
        private String _MyBloggerUrl;
        public String MyBloggerUrl
        {
            get
            {
                return _MyBloggerUrl;
            }
        }

        #endregion

        #region < _SkinInfo >
        /// <summary>
        /// The skin is taken in order from the Blog_SkinPath cookie, then the blog's own SkinPath,
        /// then the configured DefaultSkin.
        /// </summary>
        private Entity.Skin _SkinInfo;//用户皮肤
        public Entity.Skin SkinInfo
        {
            get
            {
                return _SkinInfo;
            }
        }
        #endregion

        #region < _DateFormat >
        private String _DateFormat;
        /// <summary>
        /// 日期格式
        /// </summary>
        /// <value>日期格式</value>
        /// <remarks>
        /// 包含：
        /// <ol>
        /// <li>年y</li>
        /// <li>月M</li>
        /// <li>日d</li>
        /// </ol>
        /// <b>大小写表示不同意义，请注意大小写</b>
        /// 
        /// 例：yyyy-MM-dd
        /// </remarks>
        public String DateFormat
        {
            get
            {
                return _DateFormat;
            }
        }
        #endregion

        #region < _TimeFormat >
        private String _TimeFormat;
        /// <summary>
        /// 时间格式
        /// </summary>
        /// <value>时间格式</value>
        /// <remarks>
        /// 包含：
        /// <ol>
        /// <li>时H</li>
        /// <li>分m</li>
        /// <li>秒s</li>
        /// </ol>
        /// <b>大小写表示不同意义，请注意大小写</b>
        /// 
        /// 例：HH:mm:ss
        /// </remarks>
        public String TimeFormat
        {
            get
            {
                return _TimeFormat;
            }
        }
        #endregion

        #region < _DateTimeFormat >
        /// <summary>
        /// This is DateFormat and TimeFormat joined by one space.
        /// </summary>
        private String _DateTimeFormat;
        /// <summary>
        /// 日期时间格式
        /// </summary>
        /// <value>日期时间格式</value>
        /// <remarks>
        /// 包含：
        /// <ol>
        /// <li>年y</li>
        /// <li>月M</li>
        /// <li>日d</li>
        /// <li>时H</li>
        /// <li>分m</li>
        /// <li>秒s</li>
        /// </ol>
        /// <b>大小写表示不同意义，请注意大小写</b>
        /// <p>注意：日期格式与时间格式用空格分开</p>
        /// 
        /// 例：yyyy-MM-dd HH:mm:ss
        /// </remarks>
        public String DateTimeFormat
        {
            get
            {
                return _DateTimeFormat;
            }
        }
        #endregion
        #endregion

        /**** 初始化页面 ****/
        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);

            // When the parameter is missing, the name is an empty string and that is passed to
            // LoadData.
            String BloggerName = Caltenix.Web.Request.ReadParamsString("Blogger", String.Empty);

            Braletro.Blog.BusinessRules.Blog blogBR = new Braletro.Blog.BusinessRules.Blog();
            _BlogData = blogBR.LoadData(BloggerName);

            // After the error call, the early return leaves the skin, the formats and the URL
            // fields unset.
            if (MyBlogData == null)
            {
                Common.Web.Handler.Error("对不起，您访问的博客不存在！", Request.RawUrl, BlogUrl + "/Default" + this.ExtensionName, new Exception("您访问的博客不存在！"));
                return;
            }

            _MyBloggerUrl = this.BloggerUrl + "/" + MyBlogData.Name;

            //皮肤
            Braletro.Blog.BusinessRules.Skin blogSkinBR = new Braletro.Blog.BusinessRules.Skin();
            // This is the same per-domain cookie that Blog.OnPreInit reads, but here the
            // Blog_SkinPath key is used.
            System.Web.HttpCookie c = System.Web.HttpContext.Current.Request.Cookies["BraletroCookies_" + Common.AppSetting.DomainID];
            if (c != null)
            {
                if (c["Blog_SkinPath"] != null)//创建变量
                {
                    _SkinInfo = blogSkinBR.LoadData(c["Blog_SkinPath"]);
                }
            }
            if (_SkinInfo == null)
            {
                _SkinInfo = blogSkinBR.LoadData(MyBlogData.SkinPath);
            }
            // This last fallback is reached when the blog's own SkinPath also loaded as null, and
            // its result may itself be null.
            if (_SkinInfo == null)
            {
                _SkinInfo = blogSkinBR.LoadData(Common.Config.Get("Blog", "DefaultSkin"));
            }

            blogSkinBR = null;

            //日期格式
            if (!String.IsNullOrEmpty(MyBlogData.DateFormat))
            {
                _DateFormat = MyBlogData.DateFormat;
            }
            else
            {
                _DateFormat = "yyyy-MM-dd";
            }

            if (!String.IsNullOrEmpty(MyBlogData.TimeFormat))
            {
                _TimeFormat = MyBlogData.TimeFormat;
            }
            else
            {
                _TimeFormat = "HH:mm:ss";
            }

            // With both defaults this gives "yyyy-MM-dd HH:mm:ss".
            _DateTimeFormat = DateFormat + " " + TimeFormat;

            //博客拥有者
            if (this.Member != null)
            {
                if (MyBlogData.MemberID == this.Member.ID)
                {
                    this.IsBlogOwnerMember = true;
                }
            }

            #region 权限验证
            // This check runs after the ownership test, because one branch below depends on
            // IsBlogOwnerMember.
            if (_IsOwnerPage)//博客拥有者的页面
            {
                MemberGroup MemberGroupBR = new MemberGroup();

                // The results are read by position. Going by the comments below, [1] grants
                // management of all blogs and [0] grants blog management in general.
                bool[] AuthCodes = MemberGroupBR.PowerCheck("blog", this.Member.MemberGroupID, new int[] { 2, 11 });

                // A member with [1] passes for any blog, and one with only [0] passes just for
                // their own blog. For example, [0]=true, [1]=false on someone else's blog gives
                // the "owner only" error; [0]=false, [1]=false gives the "insufficient permission"
                // error.
                if (!AuthCodes[1])//如果没有管理博客的所有权限
                {
                    if (!AuthCodes[0])//如果没有管理博客的权限
                    {
                        Common.Web.Handler.Error("博客管理", Request.RawUrl, this.MyBloggerUrl + "/Default.aspx", new Exception("权限不足，没有管理博客的权限！"));
                        return;
                    }
                    else
                    {
                        if (!this.IsBlogOwnerMember)
                        {
                            Common.Web.Handler.Error("博客管理", Request.RawUrl, this.MyBloggerUrl + "/Default.aspx", new Exception("此页面只允许博客的拥有者进入！"));
                            return;
                        }
                    }
                }
            }
            #endregion

            #region # 记录访问信息
            // This runs on every Blogger page request that passed the checks above, owner pages
            // included, using the client IP.
            blogBR.UpdateViewCount(MyBlogData.ID, Caltenix.Web.Request.GetClientIP(true));

            Referers refererBR = new Referers();

            // UrlReferrer is null when the request has no Referer header, and an empty string is
            // passed in that case.
            if (Request.UrlReferrer != null)
            {
                // The third argument is the request host followed by the raw path and query.
                refererBR.Deal(MyBlogData.ID, Request.UrlReferrer.AbsoluteUri, System.Web.HttpContext.Current.Request.Url.Authority + Request.RawUrl);
            }
            else
            {
                refererBR.Deal(MyBlogData.ID, string.Empty, System.Web.HttpContext.Current.Request.Url.Authority + Request.RawUrl);
            }
            #endregion
        }
    }
}
