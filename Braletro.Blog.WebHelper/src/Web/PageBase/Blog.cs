/*
 * Picks the site-wide skin before the page starts. After the root page's pre-init, it looks for a
 * skin path under the Blog_SySkinPath key of the per-domain cookie. If that fails, it loads the
 * path from the SySkin config entry. Derived pages call base.OnPreInit first, so SySkinInfo is
 * already set when their own pre-init runs.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Braletro.Blog.Entity;
using Braletro.Common.Entity;
using Braletro.Common;
using Caltenix.Web;
using Braletro.Blog.BusinessRules;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using System.Web.Security;

namespace Braletro.Blog.Web.PageBase
{
    /// <summary>
    /// 博客母版页面
    /// </summary>
    public class Blog : Braletro.Public.Web.PageBase.RootPage
    {
        /*
         * 博客自己的属性
         * 
         */

        #region 属性

        /// <summary>
        /// 站点皮肤信息
        /// </summary>
        public Entity.Skin SySkinInfo
        {
            get { return _SySkinInfo; }
        }

        /// <summary>
        /// 站点皮肤信息
        /// </summary>
        Entity.Skin _SySkinInfo = null;

        /// <summary>
        /// 博客配置（网站的全部配置项）
        /// </summary>
        public Dictionary<string, string> BlogConfig
        {
            get { return Config; }
        }

        /// <summary>
        /// 网站的博客根目录地址
        /// </summary>
        public string BlogUrl
        {
            get { return AppUrl + "/" + BlogDirectory; }
        }

        /// <summary>
        /// 网站的博客根目录
        /// </summary>
        public string BlogDirectory
        {
            get { return Braletro.Common.SysType.GetPath("Blog"); }
        }

        /// <summary>
        /// 博客用户的根地址（BloggerPath 未填写时与网站地址相同）
        /// </summary>
        public string BloggerUrl
        {
            get { return string.IsNullOrEmpty(Config["BloggerPath"]) ? AppUrl : AppUrl + "/" + Config["BloggerPath"]; }
        }
        
        #endregion

        #region 方法

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            
            //默认皮肤
            BusinessRules.Skin SkinBLL = new BusinessRules.Skin();
            // The flag is set before either load, so the cookie lookup and the config fallback
            // both run with it.
            SkinBLL.SySkin = true;

            //从cookie中获取页面信息
            HttpCookie SkinCookies = HttpContext.Current.Request.Cookies["BraletroCookies_" + AppSetting.DomainID];

            if (SkinCookies != null)
            {
                if (SkinCookies["Blog_SySkinPath"] != null)
                {
                    _SySkinInfo = SkinBLL.LoadData(SkinCookies["Blog_SySkinPath"]);
                }
            }

            // Reached when there is no cookie, no Blog_SySkinPath key, or that path loads nothing.
            if (_SySkinInfo == null)
                _SySkinInfo = SkinBLL.LoadData(Config["SySkin"].ToString());

            SkinBLL = null;
        }
        #endregion
    }
}
