/*
 * User control base that, during initialization, links itself to its hosting RootPage so derived
 * controls can reach page members through the RootPage field; any other host page is reported as a
 * fatal error.
 */
using System;
using Braletro.Common.Entity.Web;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.Web.PageBase;

namespace Braletro.Public.Web.ControlBase
{
    public class RootControl : System.Web.UI.UserControl
    {
        /// <summary>
        /// 当前所在的RootPage页面
        /// </summary>
        protected RootPage RootPage;

        protected override void OnInit(EventArgs e)
        {
            // If the host is not a RootPage, the field stays null, and base.OnInit runs only if
            // Handler.Error returns.
            if (Page is RootPage)
            {
                RootPage = (RootPage)Page;
            }
            else
            {
                Handler.Error(
                    "系统致命错误",
                    Request.Url != null ? Request.Url.ToString() : string.Empty,
                    string.Empty,
                    new Braletro.Common.Exception.Other(
                        "当前访问的页面没有从RootPage或子类继承,但其中有部分控件必须要求由此继承才可使用,您发现此错误后请与管理员联系解决,感谢您的支持!"
                        )
                    );
                //页面与控件，控件中需要访问RootPage中方法或属性时，页面需要继承自RootPage
            }
            base.OnInit(e);
        }
    }
}
