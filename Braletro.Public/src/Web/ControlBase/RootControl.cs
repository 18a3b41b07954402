/*
 * Base class for user controls that need their hosting page as a RootPage. At init it keeps a
 * typed reference to the page, and if the page does not derive from RootPage it reports a fatal
 * error through Handler.Error.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Common.Web;
using Braletro.Common.Exception;

namespace Braletro.Public.Web.ControlBase
{
    /// <summary>
    /// 控件根类，必须从此类或其子类继承
    /// </summary>
    public class RootControl : UserControl
    {
        /// <summary>
        /// Stays null when the hosting page is not a RootPage.
        /// </summary>
        protected Web.PageBase.RootPage RootPage;

        protected override void OnInit(EventArgs e)
        {
            //判定是否继承RootPage或其子类 
            if (this.Page is Web.PageBase.RootPage)
            {
                RootPage = (Web.PageBase.RootPage)this.Page;
            }
            else
            {
                Handler.Error("系统致命错误", this.Page.Request.RawUrl, string.Empty, new Other("当前访问的页面没有从RootPage或子类继承,但其中有部分控件必须要求由此继承才可使用,您发现此错误后请与管理员联系解决,感谢您的支持!"));
            }

            base.OnInit(e);
        }
    }
}
