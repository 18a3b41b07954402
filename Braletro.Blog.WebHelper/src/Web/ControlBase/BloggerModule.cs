/*
 * Adds Title, HeaderTemplate and FooterTemplate string properties to the Blogger control base for
 * front-end plug-in modules. Each one starts as an empty string rather than null.
 */
using System;
using System.Web.UI;
using Braletro.Common.Web;
using System.Web;
using Caltenix.Web;

namespace Braletro.Blog.Web.ControlBase
{
    /// <summary>
    /// 插件模块前台呈现用的用户控件基类
    /// </summary>
    public class BloggerModule : BloggerControl
    {

        public String Title
        {
            get{return _Title;}
            set{_Title=value;}
        }
        /// <summary>
        /// Starts empty, so readers can concatenate it without a null check.
        /// </summary>
        private String _Title = String.Empty;

        
        public String HeaderTemplate
        {
            get { return _HeaderTemplate; }
            set { _HeaderTemplate = value; }
        }
        private String _HeaderTemplate = String.Empty;

        public String FooterTemplate
        {
            get { return _FooterTemplate; }
            set { _FooterTemplate = value; }
        }
        private String _FooterTemplate = String.Empty;
    }

}
