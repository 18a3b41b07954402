/*
 * Base class for blog module controls. It carries a title and header and footer HTML that are set
 * from outside, and it links itself to the page that hosts it. During init it keeps a typed
 * reference to that page in MyPage when the page is a Blogger, so subclasses can read the blog's
 * data. On any other page it writes a failure message into the response and leaves MyPage null.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Braletro.Blog.Web.ControlBase
{
    /// <summary>
    /// 博客个人模块控件根类.
    /// 所有博客模块必须继承本类
    /// </summary>
    public class BloggerModule : Public.Web.ControlBase.RootControl
    {
        /// <summary>
        /// This stays null when the host page is not a Blogger, so subclasses must not assume it is
        /// set.
        /// </summary>
        protected Braletro.Blog.Web.PageBase.Blogger MyPage;

        /// <summary>
        /// 模块计算后标题，附加在HeaderTemplate中的#$ModuleTitle#
        /// </summary>
        private string _Title = string.Empty;
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        /// <summary>
        /// 模块头部HTML标签，模块内部表头部分，包括启用模块控制代码，用于编辑状态下，页面提交时侦查模块启用情况
        /// 该属性是博客皮肤文件设定的，若无该参数，该模块将无法进行启用和关闭操作
        /// </summary>
        private string _HeaderTemplate = string.Empty;
        public string HeaderTemplate
        {
            get { return _HeaderTemplate; }
            set { _HeaderTemplate = value; }
        }

        /// <summary>
        /// 模块尾部HTML标签，模块内部表尾部分
        /// 该属性是博客皮肤文件设定的，若无该参数，该模块将无法进行启用和关闭操作
        /// </summary>
        private string _FooterTemplate = string.Empty;
        public string FooterTemplate
        {
            get { return _FooterTemplate; }
            set { _FooterTemplate = value; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // The type test comes before the cast, so a foreign page produces a message rather
            // than an InvalidCastException.
            if (this.Page is Braletro.Blog.Web.PageBase.Blogger)
            {
                MyPage = (Braletro.Blog.Web.PageBase.Blogger)this.Page;
            }
            else
            {
                // Only a message is written and no exception is thrown, so the page lifecycle goes
                // on with MyPage still null.
                Response.Write("模块载入失败，该模块只允许Blogger页面使用！");
            }
        }
    }
}
