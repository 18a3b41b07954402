/*
 * Front-end page base that, during pre-init, loads the blog named by the Blogger request
 * parameter. It then prepares what blog pages and their controls read: the blog's address, skin,
 * date and time formats, and whether the signed-in member owns it. On owner pages it also checks
 * management powers. After every successful load it records a view and the referrer. IsOwnerPage
 * must be set in a constructor, since pre-init reads it.
 */
using System;
using Braletro.Blog.Entity;
using Braletro.Blog.BusinessRules;
using Caltenix.Web;
using System.Web;
using Braletro.Common.Web;
using Braletro.Common.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Common;

namespace Braletro.Blog.Web.PageBase
{
    public class Blogger : Blog
    {
        /*
         * 前台博客类
         * 
         */
        #region 属性

        /// <summary>
        /// 是否是博客拥有者的页面
        /// </summary>
        public bool IsOwnerPage
        {
            get { return _IsOwnerPage; }
            set { _IsOwnerPage = value; }
        }
        /// <summary>
        /// BloggerAdmin sets this in its constructor, before pre-init reads it.
        /// </summary>
        private bool _IsOwnerPage = false;

        /// <summary>
        /// 当前用户是否是当前博客拥有者
        /// </summary>
        public Boolean IsBlogOwnerMember
        {
            get { return _IsBlogOwnerMember; }
            set { _IsBlogOwnerMember = value; }
        }
        private Boolean _IsBlogOwnerMember = false;

        /// <summary>
        /// 所访问的博客信息
        /// </summary>
        public Entity.bgBlog MyBlogData
        {
            get { return _BlogData; }
        }
        private bgBlog _BlogData;

        /// <summary>
        /// 博客主地址
        /// </summary>
        /// <remarks>
        /// 地址格式不一样
        /// 启用泛域名解析：启用泛域名解析，并且设置博客的二级域名的格式为 Http://博客名.主域名 或者 Http://博客名.主域名:端口
        /// 未启用泛域名解析：格式为地址 目录 + （可选 + 博客名称）
        /// 
        /// </remarks>
        public string MyBloggerUrl
        {
            get { return _MyBloggerUrl; }
        }
        private string _MyBloggerUrl = null;

        /// <summary>
        /// 皮肤信息
        /// </summary>
        public Entity.Skin SkinInfo
        {
            get { return _SkinInfo; }
        }
        private Entity.Skin _SkinInfo = null;

        /// <summary>
        /// 日期格式
        /// </summary>
        public String DateFormat
        {
            get { return _DateFormat; }
        }
        private String _DateFormat = null;

        /// <summary>
        /// 时间格式
        /// </summary>
        public String TimeFormat
        {
            get { return _TimeFormat; }
        }
        private String _TimeFormat = null;

        /// <summary>
        /// 日期时间格式
        /// </summary>
        public String DateTimeFormat
        {
            get { return _DateTimeFormat; }
        }
        private String _DateTimeFormat = null;

        #endregion

        #region 方法

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);

            // A missing parameter yields an empty name, which is passed to LoadData as is.
            String BlogName = Caltenix.Web.Request.ReadParamsString("Blogger", string.Empty);

            BusinessRules.Blog BlogBLL = new BusinessRules.Blog();
            _BlogData = BlogBLL.LoadData(BlogName);

            if (MyBlogData == null)
            {
                // Everything below is skipped in this branch, so the address, skin and formats
                // stay null.
                Handler.Error("对不起，您访问的博客不存在！", CurrentUrl, AppUrl, new Exception("您访问的博客不存在！"));
            }
            else
            {
                //获取博客的主地址
                _MyBloggerUrl = Helper.GetMyBloggerUrl(MyBlogData);

                #region 皮肤信息

                //默认皮肤
                BusinessRules.Skin SkinBLL = new BusinessRules.Skin();

                //从cookie中获取页面信息
                HttpCookie SkinCookies = HttpContext.Current.Request.Cookies["BraletroCookies_" + AppSetting.DomainID];

                if (SkinCookies != null)
                {
                    if (SkinCookies["Blog_SkinPath"] != null)
                    {
                        _SkinInfo = SkinBLL.LoadData(SkinCookies["Blog_SkinPath"]);
                    }
                }

                // Each fallback runs only when the previous load returned null: first the cookie's
                // Blog_SkinPath, then the blog's own SkinPath, then the DefaultSkin config entry.
                if (_SkinInfo == null)
                {
                    _SkinInfo = SkinBLL.LoadData(MyBlogData.SkinPath);
                }

                if (_SkinInfo == null)
                {
                    _SkinInfo = SkinBLL.LoadData(Braletro.Common.Config.Get("DefaultSkin"));
                }

                SkinBLL = null;

                #endregion //皮肤信息

                #region 处理时间格式

                if (!string.IsNullOrEmpty(MyBlogData.DateFormat))
                {
                    _DateFormat = MyBlogData.DateFormat;
                }
                else
                {
                    _DateFormat = "yyyy-MM-dd";
                }

                if (!string.IsNullOrEmpty(MyBlogData.TimeFormat))
                {
                    _TimeFormat = MyBlogData.TimeFormat;
                }
                else
                {
                    _TimeFormat = "HH:mm:ss";
                }

                // For example, a blog with neither format set gets yyyy-MM-dd HH:mm:ss.
                _DateTimeFormat = _DateFormat + " " + _TimeFormat;

                #endregion

                #region 处理是否是博客的拥有者

                // Anonymous visitors leave IsBlogOwnerMember false; a member owns the blog when
                // the MemberIDs match.
                if (Member != null)
                {
                    if (MyBlogData.MemberID == Member.ID)
                    {
                        IsBlogOwnerMember = true;
                    }
                }

                #endregion

                #region 是博客主页则判断用户是否有进入管理模块的权限

                if (IsOwnerPage)
                {
                    MemberGroup MGBLL = new MemberGroup();
                    // Power[0] answers power 12 and Power[1] answers power 85, following the order
                    // of the array passed in.
                    bool[] Power = MGBLL.PowerCheck(Member.MemberGroupID, new int[] { 12, 85 });

                    /*
                     * PowerCheck 的方式只是检查出最大会员组有的权限，
                     * 所以确认有权限之后，需要进一步判断该会员是否有权 
                     */
                    if (!Power[1])
                    {
                        // Holding power 85 passes at once. Otherwise power 12 is required, and the
                        // member must also own this blog; for example, a member with 12 but not 85
                        // fails on someone else's blog.
                        if (!Power[0])
                        {
                            // Sends the visitor back to the blog's Default.aspx; the return also
                            // skips the view count and the referrer record.
                            Handler.Error("博客管理", CurrentUrl, MyBloggerUrl + "/Default.aspx", new Exception("权限不足，没有管理博客的权限！"));
                            return;
                        }

                        //进一步判断是否是博客的拥有者
                        if (!IsBlogOwnerMember)
                        {
                            Handler.Error("博客管理", CurrentUrl, MyBloggerUrl + "/Default.aspx", new Exception("此页面只允许博客的拥有者进入！"));
                            return;
                        }
                    }
                }

                #endregion

                //处理浏览数量
                BlogBLL.UpdateViewCount(MyBlogData.ID, Caltenix.Web.Request.GetClientIP(true));

                #region 处理来自引用的访问

                Referers RefererBLL = new Referers();

                // Without a Referer header an empty source is recorded. The target is CurrentUrl.
                if (Request.UrlReferrer != null)
                {
                    RefererBLL.Deal(MyBlogData.ID, Request.UrlReferrer.AbsoluteUri, CurrentUrl);
                }
                else
                {
                    RefererBLL.Deal(MyBlogData.ID, string.Empty, CurrentUrl);
                }
                #endregion
            }
        }

        #endregion
    }
}
