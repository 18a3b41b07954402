/*
 * Gives derived user controls typed access to their hosting page: OnInit stores the page in
 * RootPage when it derives from RootPage, and otherwise reports a fatal error through
 * Handler.Error with the request URL and an empty redirect. base.OnInit runs in both cases.
 */
using System;
using System.Web;
using System.Web.UI;

using Braletro.Public.Web.PageBase;
using Braletro.Public.Entity;

using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Entity;

namespace Braletro.Public.Web.ControlBase
{
    /// <summary>
    /// 定位根控件
    /// </summary>
    public class RootControl: UserControl
    {
        /// <summary>
        /// 当前页面
        /// </summary>
        protected RootPage RootPage;

        protected override void OnInit(EventArgs e)
        {
            if (Page is RootPage)
            {
                RootPage = (RootPage)Page;
            }
            else
            {
                Handler.Error("系统致命错误", Request.Url.ToString(), string.Empty, new Braletro.Common.Exception.Other("当前访问的页面没有从RootPage或子类继承,但其中有部分控件必须要求由此继承才可使用,您发现此错误后请与管理员联系解决,感谢您的支持!"));
            }

            base.OnInit(e);
        }
    }
}
