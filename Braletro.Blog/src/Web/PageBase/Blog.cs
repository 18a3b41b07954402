/*
 * Base page for all blog pages. In OnPreInit it builds the blog root URL and the personal blog
 * base URL from the application URL, and it loads the "Blog" config section into a dictionary. It
 * then picks the system skin, trying a path saved in a per-domain cookie before the configured
 * SySkin. Blogger and BlogAdmin call base.OnPreInit first, so these values are ready before their
 * own setup runs. The properties are read-only views of fields set in that method; BlogDirectory
 * instead is computed on every access.
 */
using System;
using System.Collections.Generic;

namespace Braletro.Blog.Web.PageBase
{
    /// <summary>
    /// 博客页面根类
    /// 所有博客相关文件必须继承本类
    /// 负责页面初始化以及页面与页面之间的一些访问
    /// </summary>
    public class Blog : Public.Web.PageBase.RootPage
    {
        #region # 变量声明及属性

        #region < _BlogUrl >
        /// <summary>
        /// This is null until OnPreInit runs.
        /// </summary>
        private String _BlogUrl;
        /// <summary>
        /// 网站的博客根目录
        /// </summary>
        /// <value>网站博客根目录</value>
        /// <remarks>
        /// 该路径为：
        /// 
        /// 1<b>不包含</b>域名
        /// 
        /// 2<b>以左斜杠开头</b>
        /// 
        /// 例：/Blogs
        /// </remarks>
        public String BlogUrl
        {
            get
            {
                return _BlogUrl;
            }
        }
        #endregion

        #region < _BlogConfig >
        /// <summary>
        /// This public field and the read-only BlogConfig property refer to the same dictionary.
        /// Any code that replaces the field changes what later BlogConfig reads return.
        /// </summary>
        public Dictionary<String, String> _BlogConfig;
        /// <summary>
        /// 博客配置
        /// </summary>
        /// <value>获取config.xml&lt;Blog&gt;全部配置</value>
        /// <remarks>数组单元0,1,2将会分别获取：BloggerPath，DefaultSkin，SySkin
        /// <ul>
        /// <li>索引BloggerPath为用户博客目录</li>
        /// <li>索引DefaultSkin为默认的皮肤地址</li>
        /// <li>索引SySkin为默认的系统皮肤地址</li>
        /// </ul>
        /// </remarks>
        public Dictionary<String, String> BlogConfig
        {
            get
            {
                return _BlogConfig;
            }
        }
        #endregion

        #region < _BlogDirectory >
        /// <summary>
        /// 网站的博客根目录
        /// </summary>
        /// <value>网站博客根目录</value>
        /// <remarks>
        /// 该路径为：
        /// 
        /// 1<b>不包含</b>域名
        /// 
        /// 2<b>以左斜杠开头</b>
        /// 
        /// 3<b>以左斜杠结束</b>
        /// 
        /// 例：/Blogs/
        /// </remarks>
        public String BlogDirectory
        {
            get
            {
                // This is not prefixed with AppUrl, unlike BlogUrl, and it calls GetPath again on
                // every access.
                return Common.SysType.GetPath("Blog");
            }
        }
        #endregion

        #region < _SySkinInfo >
        /// <summary>
        /// This stays null if both the cookie path and the configured SySkin path load as null.
        /// </summary>
        private Entity.Skin _SySkinInfo;//系统皮肤文件
        public Entity.Skin SySkinInfo
        {
            get
            {
                return _SySkinInfo;
            }
        }
        #endregion

        #region < _BloggerUrl >
        /// <summary>
        /// This is the base for personal blog URLs. Blogger appends the blog name to it to build
        /// MyBloggerUrl.
        /// </summary>
        private String _BloggerUrl;
        public String BloggerUrl
        {
            get
            {
                return _BloggerUrl;
            }
        }
        #endregion 

        #endregion

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);

            // The application URL and the configured blog path are joined with a single "/".
            _BlogUrl = AppUrl + "/" + Common.SysType.GetPath("Blog");

            _BlogConfig = Common.Config.Get("Blog");

            // The Dictionary indexer throws KeyNotFoundException when the key is absent, so the
            // BloggerPath key must exist in the config even though its value may be empty.
            if (String.IsNullOrEmpty(BlogConfig["BloggerPath"]))
            {
                //如果博客目录未填写，博客路径与用户路径相同
                _BloggerUrl = this.AppUrl;
            }
            else
            {
                // For example, a BloggerPath of "u" gives AppUrl + "/u".
                _BloggerUrl = this.AppUrl + "/" + BlogConfig["BloggerPath"];
            }

            BusinessRules.Skin blogSkinBR = new Braletro.Blog.BusinessRules.Skin();
            // The flag is set before either LoadData call, so it applies to both the cookie load
            // and the config load.
            blogSkinBR.SySkin = true;

            // The cookie name is a fixed prefix plus DomainID. Blogger.OnPreInit reads the same
            // cookie for its Blog_SkinPath key.
            System.Web.HttpCookie c = System.Web.HttpContext.Current.Request.Cookies["BraletroCookies_" + Common.AppSetting.DomainID];
            if (c != null)
            {
                if (c["Blog_SySkinPath"] != null)//创建变量
                {
                    _SySkinInfo = blogSkinBR.LoadData(c["Blog_SySkinPath"]);
                }
            }
            // This fallback runs when there is no cookie, when the cookie lacks the key, or when
            // loading the cookie's path returned null.
            if (_SySkinInfo == null)
            {
                // The SySkin key must exist in the config section, or the indexer throws.
                _SySkinInfo = blogSkinBR.LoadData(this.BlogConfig["SySkin"].ToString());
            }

            blogSkinBR = null;
        }
    }
}
