/*
 * Lets a blog owner edit their blog's announcement text. The first request loads MyBlogData.News
 * into the HTML editor. Saving writes the editor text back under MyBlogData.ID, the same record
 * that was loaded, and then shows a success page with three return links.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Braletro.WebSite.Blogger.Admin
{
    /// <summary>
    /// 功能：修改系统公告
    /// 创建日期：2007-11-07
    /// </summary>
    public class NewsEdit : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected HtmlForm MainForm;
        protected Braletro.WebSite.UserControl.HtmlEditor MyEditor;
        protected Button btSave;
        protected Braletro.WebSite.Blogger.Admin.UserControl.Upload Upload1;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "修改系统公告";

            #region pageload
            if (!IsPostBack)
            {
                // Loading only on the first request keeps a postback from replacing the edited
                // text before btSave_Click reads MyEditor.Text.
                MyEditor.Text = MyBlogData.News;
            }
            #endregion pageload
        }

        /// <summary>
        /// 保存修改的系统公告
        /// </summary>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Blog.BusinessRules.Blog MyData = new Braletro.Blog.BusinessRules.Blog();
                MyData.UpdateNews(MyBlogData.ID, MyEditor.Text);

                // Caption[i] and Url[i] form one link, so the two arrays must keep the same length
                // and order.
                string[] Caption = new string[3];
                Caption[0] = "返回公告修改";
                Caption[1] = "返回控制面板";
                Caption[2] = "返回博客首页";
                string[] Url = new string[3];
                Url[0] = MyBloggerUrl + "/Admin/NewsEdit" + ExtensionName;
                Url[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                Url[2] = MyBloggerUrl + "/Default" + ExtensionName;
                Braletro.Common.Web.Handler.Succeed("修改系统公告成功！", Caption, Url);
            }
            catch (Exception ex)
            {
                // On failure the error page links back to this same page so the edit can be
                // retried.
                Braletro.Common.Web.Handler.Error("修改系统公告", CurrentUrl, CurrentUrl, ex);
            }
        }
    }
}
