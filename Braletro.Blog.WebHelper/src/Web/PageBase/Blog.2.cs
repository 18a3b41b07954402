/*
 * Page base that resolves, before the page builds, the system skin used by special pages: a skin
 * path stored in the site cookie is tried first, then the SySkin entry from configuration.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Braletro.Blog.Web.PageBase
{
    /// <summary>
    /// 用于不需要到数据库内读该用户的页面，如：登录页面。
    /// </summary>
    public class Blog : Braletro.Public.Web.PageBase.RootPage
    {
        /// <summary>
        /// 获取系统的Skin信息，用于特殊页面
        /// </summary>
        Braletro.Blog.Entity.Skin _SySkinInfo;
        /// <summary>
        /// 获取系统的Skin信息，用于特殊页面
        /// </summary>
        public Braletro.Blog.Entity.Skin SySkinInfo
        {
            get
            {
                // Null until OnPreInit has run.
                return _SySkinInfo;
            }
        }

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            Braletro.Blog.BusinessRules.Skin MyBLL = new Braletro.Blog.BusinessRules.Skin();//取得该页所需皮肤信息
            MyBLL.SySkin = true;//通过SySkin=true获取到的是系统页面所需的Skin信息
            // The cookie name carries the domain id, so each configured domain reads its own
            // cookie.
            HttpCookie SkinCookies = System.Web.HttpContext.Current.Request.Cookies["BraletroCookies_" + Braletro.Common.AppSetting.DomainID];
            if (SkinCookies != null && SkinCookies["Blog_SySkinPath"] != null)//先通过cookies读取
            {
                _SySkinInfo = MyBLL.LoadData(SkinCookies["Blog_SySkinPath"]);
            }
            // Also reached when the cookie held a path but LoadData gave back null for it.
            if (_SySkinInfo == null)//如果在cookies上没有该信息，则读取站点默认的SySkin
            {
                _SySkinInfo = MyBLL.LoadData(Config["SySkin"].ToString());
            }
            MyBLL = null;
        }

    }
}
