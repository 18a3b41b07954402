/*
 * Lets a blogger edit the system announcement of their blog. On the first request the editor is
 * filled from MyBlogData.News. On save, the editor text is written back through the Blog business
 * rules, keyed by the blog's ID. The user then goes to a success page with three return links, or
 * to an error page if anything throws.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Braletro.Blog.Web.PageBase;
using Braletro.Common.Web;
using Braletro.WebSite.Blog.Blogger.Admin.UserControl;
using Braletro.Blog.BusinessRules;

namespace Braletro.WebSite.Blog.Blogger.Admin
{
    /// <summary>
    /// 修改系统公告
    /// </summary>
    public class NewsEdit : BloggerAdmin
    {
        protected Braletro.WebSite.Global.HtmlEditor MyEditor;
        protected System.Web.UI.WebControls.Button btSave;
        protected Upload Upload1;

        /// <summary>
        /// 加载时执行
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //页面标题
            MyTitle = "修改系统公告";

            // The editor is filled only on the first request, so on postback the text the user
            // typed survives and is what btSave_Click saves.
            if (!IsPostBack)
            {
                MyEditor.Text = MyBlogData.News;
            }
        }
        /// <summary>
        /// 保存修改
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        protected void btSave_Click(object sender, EventArgs e)
        {
            // Any exception from the update or from building the links goes to Handler.Error, with
            // the current raw URL in both URL arguments.
            try
            {
                //创建系统博客管理类
                Braletro.Blog.BusinessRules.Blog Blog = new Braletro.Blog.BusinessRules.Blog();
                //修改系统公告
                Blog.UpdateNews(MyBlogData.ID, MyEditor.Text);

                // These local arrays hide the page's MyTitle property inside this method. Titles
                // and URLs are parallel: the title at index i labels the URL at index i.
                string[] MyTitle = new string[3];
                string[] MyUrl = new string[3];

                MyTitle[0] = "返回公告修改";
                // Each URL is the blogger root, then a path, then ExtensionName, so the links stay
                // valid whatever extension the site uses.
                MyUrl[0] = MyBloggerUrl + "/Admin/NewsEdit" + ExtensionName;
                MyTitle[1] = "返回控制面板";
                MyUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                MyTitle[2] = "返回博客首页";
                MyUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;

                Handler.Succeed("修改系统公告成功！", MyTitle, MyUrl);
            }
            catch (Exception Err)
            {
                //出错处理
                Handler.Error("修改系统公告", Request.RawUrl, Request.RawUrl, Err);
            }
        }
    }
}
