/*
 * Activation page for a logged-in member's blog. On the first request it fills the form from the
 * current member and binds the channel list; an anonymous visitor is sent through the error
 * handler to the login page. The button picks one of the two name boxes by configuration, creates
 * the blog, reloads it to build the link to the new blog, and shows a success page. Client
 * callbacks check a proposed name: ASP.NET calls RaiseCallbackEvent first, which leaves a message
 * in CallBackValue, then GetCallbackResult returns that message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Braletro.WebSite.Blog
{
    /// <summary>
    /// IsLogin, Member, Config, AppUrl, ExtensionName, CurrentUrl and MyTitle are not declared
    /// here, so they come from the blog page base class.
    /// </summary>
    public class Activation : Braletro.Blog.Web.PageBase.Blog, System.Web.UI.ICallbackEventHandler
    {
        protected HtmlForm Activation_Form;
        protected TextBox tbName1;
        protected TextBox tbName2;
        protected TextBox tbTitle;
        protected TextBox tbDescription;
        protected TextBox tbEmail;
        protected DropDownList ddlChannel;
        protected Button btActivation;
        /// <summary>
        /// Holds the decoded name during a callback and is then overwritten with the check result,
        /// which GetCallbackResult returns.
        /// </summary>
        private string CallBackValue = string.Empty;

        /// <summary>
        /// 激活博客
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "激活博客";

            #region pageload
            // Filling the fields only on the first request keeps a postback from overwriting what
            // the member typed before btActivation_Click reads it.
            if (!IsPostBack)
            {
                try
                {
                    Braletro.Public.BusinessRules.Member MyData = new Braletro.Public.BusinessRules.Member();

                    //判断是否已经登陆
                    if (!IsLogin)
                    {
                        // Names the login page as the way out; the return skips filling the fields
                        // from Member.
                        Braletro.Common.Web.Handler.Error("激活博客", CurrentUrl, AppUrl + "/Member/Login" + ExtensionName + "", new Exception("请先注册会员并登录！"));
                        return;
                    }

                    // Both name boxes start with the login name because the click handler reads
                    // only one of them, depending on configuration.
                    tbName1.Text = Member.LoginName;
                    tbName2.Text = Member.LoginName;
                    tbTitle.Text = Member.DisplayName;
                    tbEmail.Text = Member.Email;
                }
                catch (Exception ex)
                {
                    Braletro.Common.Web.Handler.Error("激活博客", CurrentUrl, "/Activation" + ExtensionName + "", ex);
                    return;
                }

                Braletro.Public.BusinessRules.Channel MyData2 = new Braletro.Public.BusinessRules.Channel();
                // This binding sits outside the try, so a failure here does not go through
                // Handler.Error.
                ddlChannel.DataSource = MyData2.LoadDataSet((short)1, (short)-1, -1, -1);
                ddlChannel.DataTextField = "DisplayName";
                ddlChannel.DataValueField = "ID";
                ddlChannel.DataBind();
            }
            #endregion pageload
        }

        /// <summary>
        /// 激活博客
        /// </summary>
        protected void btActivation_Click(object sender, EventArgs e)
        {
            try
            {
                int MyChannelID = Caltenix.DataType.Convert.ToInt32(ddlChannel.SelectedValue, 1, Int32.MaxValue, 0);
                string BlogName;
                // The && short-circuits, so DefaultAllowMyDomainName is parsed only when
                // BloggerDomainName is set; a value other than "true" or "false" makes
                // Boolean.Parse throw, and the catch below handles it.
                if (!string.IsNullOrEmpty(Config["BloggerDomainName"]) && Boolean.Parse(Config["DefaultAllowMyDomainName"]))
                {
                    BlogName = tbName1.Text;
                }
                else
                {
                    BlogName = tbName2.Text;
                }

                Braletro.Blog.BusinessRules.Blog MyData = new Braletro.Blog.BusinessRules.Blog();
                // The returned ID is used straight away to reload the new blog, because the URL
                // helper needs the entity.
                int BlogID = MyData.Activation(Member.ID, MyChannelID, 0, BlogName, tbTitle.Text, tbDescription.Text, tbEmail.Text);

                Braletro.Blog.Entity.bgBlog blog = MyData.LoadData(BlogID);
                string[] Caption = new string[2];
                string[] Url = new string[2];
                Caption[0] = "进入我的博客";
                Url[0] = Braletro.Blog.Web.Helper.GetMyBloggerUrl(blog) + "/Default" + ExtensionName;
                Caption[1] = "返回首页";
                Url[1] = AppUrl + "/Default" + ExtensionName;
                // Caption[i] and Url[i] together form one link, so both arrays must keep the same
                // length and order.
                Braletro.Common.Web.Handler.Succeed("激活博客成功！", Caption, Url);
            }
            catch (Exception ex)
            {
                Braletro.Common.Web.Handler.Error("激活博客", CurrentUrl, CurrentUrl, ex);
            }
        }

        /// <summary>
        /// 取得值
        /// </summary>
        string System.Web.UI.ICallbackEventHandler.GetCallbackResult()
        {
            return CallBackValue;
        }

        /// <summary>
        /// CallBack事件
        /// </summary>
        void System.Web.UI.ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
        {
            // Decoding first means the check sees plain text: %xx escapes become their characters
            // and '+' becomes a space.
            CallBackValue = Server.UrlDecode(eventArgument);

            try
            {
                Braletro.Blog.BusinessRules.Blog MyData = new Braletro.Blog.BusinessRules.Blog();
                // This call reports a name that is taken or invalid by throwing; returning
                // normally means the name is accepted.
                MyData.BlogNameUsedCheck(Member.ID, CallBackValue);

                CallBackValue = "该博客名称可以使用!";
            }
            catch (Exception ex)
            {
                // The exception text itself becomes the reply shown to the client.
                CallBackValue = ex.Message;
            }
        }
    }
}
