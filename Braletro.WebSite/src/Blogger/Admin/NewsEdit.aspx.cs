/*
 * Edits the announcement text of the current blogger's own blog. The editor is filled with the
 * stored text only on the first load, so a postback keeps what the user typed. The save handler
 * writes the text back by blog ID and offers links to the edit page, the control panel and the
 * blog home.
 */
using System;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Web;
using Braletro.WebSite.Blogger.Admin.UserControl;
using Braletro.WebSite.UserControl;

namespace Braletro.WebSite.Blogger.Admin
{
    public partial class NewsEdit : BloggerAdmin
    {
        protected System.Web.UI.HtmlControls.HtmlForm MainForm;
        protected HtmlEditor MyEditor;
        protected System.Web.UI.WebControls.Button btSave;
        protected Upload Upload1;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "修改系统公告";
            if (!IsPostBack)
            {
                MyEditor.Text = MyBlogData.News;
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                var bBlogger = new Braletro.Blog.BusinessRules.Blog();
                bBlogger.UpdateNews(MyBlogData.ID, MyEditor.Text);
                Handler.Succeed("修改系统公告成功！", new string[] { "返回公告修改", "返回控制面板", "返回博客首页" }, new string[] { MyBloggerUrl + "/Admin/NewsEdit" + ExtensionName, MyBloggerUrl + "/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName });
            }
            catch (Exception ex)
            { Handler.Error("修改系统公告", CurrentUrl, CurrentUrl, ex); }
        }
    }
}
