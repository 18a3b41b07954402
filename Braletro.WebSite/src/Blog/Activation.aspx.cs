/*
 * Lets a signed-in member activate a blog. On the first load the page requires a member, prefills
 * the name, title and email fields from that member, and fills the channel list. The button
 * handler picks one of the two name boxes as the domain name, creates the blog and links to it. A
 * client callback checks a proposed blog name: RaiseCallbackEvent stores its answer in
 * CallBackValue, and GetCallbackResult returns it in the same request.
 */
using System;
using Caltenix.DataType;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blog
{
    public partial class Activation : Braletro.Blog.Web.PageBase.Blog, System.Web.UI.ICallbackEventHandler
    {
        protected System.Web.UI.HtmlControls.HtmlForm Activation_Form;
        protected System.Web.UI.WebControls.TextBox tbName1;
        protected System.Web.UI.WebControls.TextBox tbName2;
        protected System.Web.UI.WebControls.TextBox tbTitle;
        protected System.Web.UI.WebControls.TextBox tbDescription;
        protected System.Web.UI.WebControls.TextBox tbEmail;
        protected System.Web.UI.WebControls.DropDownList ddlChannel;
        protected System.Web.UI.WebControls.Button btActivation;

        private string CallBackValue = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "激活博客";
            if (!IsPostBack)
            {
                try
                {
                    var member = new Member();
                    // Without a signed-in member the page reports an error that points to the
                    // login page, and the form is left unfilled.
                    if (Member == null)
                    {
                        Handler.Error("激活博客", CurrentUrl, AppUrl + "/Member/Login" + ExtensionName + "", new System.Exception("请先注册会员并登录！"));
                        return;
                    }
                    tbName1.Text = Member.LoginName;
                    tbName2.Text = Member.LoginName;
                    tbTitle.Text = Member.DisplayName;
                    tbEmail.Text = Member.Email;
                }
                catch (System.Exception ex)
                {
                    // If reading the member fails, the error is reported against this page and the
                    // channel list is left unbound.
                    Handler.Error("激活博客", CurrentUrl, "/Activation" + ExtensionName + "", ex);
                    return;
                }

                var bChannel = new Channel();
                // Each option shows a channel's DisplayName and carries its ID as the value, which
                // the button handler reads back.
                ddlChannel.DataSource = bChannel.LoadDataSet((short)1, (short)-1, -1, -1);
                ddlChannel.DataTextField = "DisplayName";
                ddlChannel.DataValueField = "ID";
                ddlChannel.DataBind();
            }
        }

        protected void btActivation_Click(object sender, EventArgs e)
        {
            try
            {
                int channelId = Caltenix.DataType.Convert.ToInt32(ddlChannel.SelectedValue, 1, int.MaxValue, 0);
                string domainName;
                // bool.Parse throws on a missing or non-boolean DefaultAllowMyDomainName, and that
                // exception ends in the catch below. tbName1 is used only when a blogger domain is
                // configured and own domain names are allowed; otherwise tbName2 is used.
                if (string.IsNullOrEmpty(Config["BloggerDomainName"]) || !bool.Parse(Config["DefaultAllowMyDomainName"]))
                {
                    domainName = tbName2.Text;
                }
                else
                {
                    domainName = tbName1.Text;
                }
                var bllBlogger = new Braletro.Blog.BusinessRules.Blog();
                // Activation returns the new blog's ID. The blog is then reloaded by that ID so
                // the success link can point at the blog's own URL.
                int bloggerID = bllBlogger.Activation(Member.ID, channelId, 0, domainName, tbTitle.Text, tbDescription.Text, tbEmail.Text);
                var bloggerEntity = bllBlogger.LoadData(bloggerID);
                Handler.Succeed("激活博客成功！", new[] { "进入我的博客", "返回首页" }, new[] { Helper.GetMyBloggerUrl(bloggerEntity) + "/Default" + ExtensionName, AppUrl + "/Default" + ExtensionName });
            }
            catch (System.Exception ex)
            {
                Handler.Error("激活博客", CurrentUrl, CurrentUrl, ex);
            }
        }

        string System.Web.UI.ICallbackEventHandler.GetCallbackResult()
        {
            return CallBackValue;
        }

        void System.Web.UI.ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
        {
            // The argument arrives URL-encoded from the client script. ASP.NET calls this method
            // before GetCallbackResult, so this field carries the answer between the two calls.
            CallBackValue = Server.UrlDecode(eventArgument);
            try
            {
                var bllBlogger = new Braletro.Blog.BusinessRules.Blog();
                // If the check returns without throwing, the name is free. Any exception's message
                // is sent back to the browser as the reply instead.
                bllBlogger.BlogNameUsedCheck(Member.ID, CallBackValue);
                CallBackValue = "该博客名称可以使用!";
            }
            catch (System.Exception ex)
            {
                CallBackValue = ex.Message.ToString();
            }
        }
    }
}
