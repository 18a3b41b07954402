/*
 * Page bases for showing and managing one blog, chosen by the Blogger request parameter. In
 * pre-init the blog is loaded, then its URL, skin and date and time formats are resolved. After
 * that, ownership by the signed-in member is detected, owner pages check group permissions, and
 * the visit and its referrer are recorded. Later page code reads these values through read-only
 * properties, which are set only if pre-init gets that far.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Caltenix.Web;
using Braletro.Blog.BusinessRules;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Common;

namespace Braletro.Blog.Web.PageBase
{
    /// <summary>
    /// 负责首先判断其页面使用权限，管理操作应继承此页面
    /// </summary>
    public class BloggerAdmin : Blogger
    {
        /// <summary>
        /// The constructor runs before OnPreInit, so the flag is already on when the permission
        /// check reads it.
        /// </summary>
        public BloggerAdmin()
        {
            this.IsOwnerPage = true;
        }
    }

    /// <summary>
    /// Its OnPreInit calls Blog's first, so both the system skin and the blog's own skin are
    /// resolved for every blog page.
    /// </summary>
    public class Blogger : Blog
    {
        #region 一些属性[虽复杂加费解，但多功能][至于为什么不把它们写到其它页面，那是因为：需要简化页面代码,]
        /// <summary>
        /// 是否是主控页面(管理与博客主人各自的页面都视为主控页面，朋友与路人的访问为非主控页面)。只允许在页面初始化的时候更改该值。
        /// </summary>
        bool _IsOwnerPage;
        /// <summary>
        /// 是否是主控页面(管理与博客主人各自的页面都视为主控页面)，朋友与路人的访问为非主控页面。只允许在页面初始化的时候更改该值。
        /// </summary>
        public bool IsOwnerPage
        {
            set { this._IsOwnerPage = value; }
            get { return this._IsOwnerPage; }
        }

        /// <summary>
        /// 是否为该博客的拥有者会员。在OnPreInit初始化后可用。
        /// </summary>
        bool _IsBlogOwnerMember;
        /// <summary>
        /// 是否为该博客的拥有者。在OnPreInit初始化后可用。
        /// </summary>
        public bool IsBlogOwnerMember
        {
            set { this._IsBlogOwnerMember = value; }
            get { return this._IsBlogOwnerMember; }
        }

        /// <summary>
        /// 当前博客用户的信息。在OnPreInit初始化后可用。
        /// </summary>
        bgBlog _BlogData;
        /// <summary>
        /// 当前博客用户的信息。在OnPreInit初始化后可用。
        /// </summary>
        public bgBlog MyBlogData
        {
            get { return this._BlogData; }
        }

        /// <summary>
        /// 当前博客用户的Url。在OnPreInit初始化后可用。
        /// </summary>
        string _MyBloggerUrl;
        /// <summary>
        /// 当前博客用户的Url
        /// </summary>
        public string MyBloggerUrl
        {
            get { return this._MyBloggerUrl; }
        }

        /// <summary>
        /// 当前博客所需Skin的信息。在OnPreInit初始化后可用。
        /// </summary>
        Braletro.Blog.Entity.Skin _SkinInfo;
        /// <summary>
        /// 当前博客所需Skin的信息
        /// </summary>
        public Braletro.Blog.Entity.Skin SkinInfo
        {
            get { return _SkinInfo; }
        }

        /// <summary>
        /// 当前博客日期的显示格式
        /// </summary>
        string _DateFormat;
        /// <summary>
        /// 当前博客日期的显示格式
        /// </summary>
        public string DateFormat
        {
            get { return _DateFormat; }
        }

        /// <summary>
        /// 当前博客时间的显示格式
        /// </summary>
        string _TimeFormat;
        /// <summary>
        /// 当前博客时间的显示格式
        /// </summary>
        public string TimeFormat
        {
            get { return _TimeFormat; }
        }

        /// <summary>
        /// 当前博客日期+时间的显示格式
        /// </summary>
        string _DateTimeFormat;
        /// <summary>
        /// 当前博客日期+时间的显示格式
        /// </summary>
        public string DateTimeFormat
        {
            get { return _DateTimeFormat; }
        }
        #endregion

        #region 获取博客基本信息并初始化权限

        /// <summary>
        /// Each failing check calls Handler.Error and returns at once, leaving later fields unset
        /// and skipping the view count; the blog URL is built before the checks because their error
        /// links use it.
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);//判断用户权限及会员登录等
            #region 获取用户权限及博客基本信息

            //博客当前状态判断
            string MyBloggerName = Caltenix.Web.Request.ReadParamsString("Blogger", string.Empty);
            Braletro.Blog.BusinessRules.Blog BlogBLL = new Braletro.Blog.BusinessRules.Blog();
            _BlogData = BlogBLL.LoadData(MyBloggerName);
            // Nothing that depends on the blog is filled in here, so MyBloggerUrl, SkinInfo and
            // the formats stay null.
            if (MyBlogData == null)
            {
                Handler.Error("对不起，您访问的博客不存在！", //标题
                CurrentUrl, //记录该异常的Url
                AppUrl,//解决方案
                new Exception("您访问的博客不存在！"));//日志
                return;
            }
            _MyBloggerUrl = Helper.GetMyBloggerUrl(MyBlogData);

            //取得该页所需皮肤信息
            Braletro.Blog.BusinessRules.Skin MyBLL = new Braletro.Blog.BusinessRules.Skin();
            //先通过cookies读取
            HttpCookie SkinCookies = System.Web.HttpContext.Current.Request.Cookies["BraletroCookies_" + Braletro.Common.AppSetting.DomainID];
            // Fallbacks run in order: cookie path, the blog's own SkinPath, then the site
            // DefaultSkin; each later step runs only while the result is still null, so a cookie
            // skin overrides the blog's choice.
            if (SkinCookies != null && SkinCookies["Blog_SkinPath"] != null)
            {
                _SkinInfo = MyBLL.LoadData(SkinCookies["Blog_SkinPath"]);
            }
            //否则通过博客的默认Skin路径读取
            if (_SkinInfo == null)
            {
                _SkinInfo = MyBLL.LoadData(MyBlogData.SkinPath);
            }
            //否则则通过系统的默认Skin读取
            if (_SkinInfo == null)
            {
                _SkinInfo = MyBLL.LoadData(Braletro.Common.Config.Get("DefaultSkin"));
            }
            MyBLL = null;

            //--博客皮肤所需的日期/时间格式化
            //-日期格式
            if (!string.IsNullOrEmpty(MyBlogData.DateFormat))
            {
                _DateFormat = MyBlogData.DateFormat;
            }
            else
            {
                // Null or empty blog formats fall back to defaults; with neither set,
                // DateTimeFormat becomes yyyy-MM-dd HH:mm:ss.
                _DateFormat = "yyyy-MM-dd";
            }
            //-时间格式
            if (!string.IsNullOrEmpty(MyBlogData.TimeFormat))
            {
                _TimeFormat = MyBlogData.TimeFormat;
            }
            else
            {
                _TimeFormat = "HH:mm:ss";
            }
            //-日期+时间格式
            _DateTimeFormat = _DateFormat + " " + _TimeFormat;


            //判断是否为博客拥有者会员
            if (this.Member != null && MyBlogData.MemberID == this.Member.ID)
            {
                // The flag is only ever set to true here and stays false when no member is signed
                // in.
                this.IsBlogOwnerMember = true;
            }

            //是否为主控页面判断
            if (_IsOwnerPage)//如果是主控页面
            {
                //判断博客使用权限
                MemberGroup MyMG = new MemberGroup();
                // Results are read by position, [0] for id 12 and [1] for id 85, so the array
                // order must stay in step with the checks below.
                bool[] MyActivity = MyMG.PowerCheck(this.Member.MemberGroupID, new int[] { 12, 85 });
                // Holding id 85 skips both checks, so such a member may enter any blog's owner
                // pages; holding only id 12 still requires owning this blog.
                if (MyActivity[1] != true)//没有管理权限
                {
                    if (MyActivity[0] != true)//也无访问权限
                    {
                        // The error's link leads back to the blog's default page, e.g. the blog
                        // URL followed by /Default.aspx.
                        Handler.Error("博客管理", //标题
                        CurrentUrl, //记录该异常的Url
                        MyBloggerUrl + "/Default.aspx",//解决方案
                        new Exception("权限不足，没有管理博客的权限！"));//日志
                        return;
                    }
                    else
                    {
                        if (!this.IsBlogOwnerMember)//不是该博客的拥有者
                        {
                            Handler.Error("博客管理", //标题
                            CurrentUrl, //记录该异常的Url
                            MyBloggerUrl + "/Default.aspx",//解决方案
                            new Exception("此页面只允许博客的拥有者进入！"));//日志
                            return;
                        }
                    }
                }
            }

            #endregion

            //改变浏览计数和源地址计数
            BlogBLL.UpdateViewCount(MyBlogData.ID, Caltenix.Web.Request.GetClientIP(true));//改变访问计数
            Referers referres = new Referers();
            // A request without a Referer header is passed on as an empty string rather than null.
            referres.Deal(MyBlogData.ID, Request.UrlReferrer == null ? string.Empty : Request.UrlReferrer.AbsoluteUri, this.CurrentUrl);
        }

        #endregion

    }
}
