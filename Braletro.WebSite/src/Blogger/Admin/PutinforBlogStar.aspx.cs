/*
 * Lets a blogger apply to the blog star event and shows the state of an existing application. On
 * the first load it looks up the blog star record for the current blog. With no record it shows
 * the application form, with a record not yet valid it shows the pending notice, and with a valid
 * one it shows the accepted notice. Submitting the form adds a record from the image and note text
 * boxes and shows a success page with links back.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Common.Web;
using Braletro.Blog.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blogger.Admin
{
    public class PutinforBlogStar : BloggerAdmin
    {
        protected HtmlForm MainForm;
        protected PlaceHolder phPutinfor;
        protected TextBox tbImage;
        protected TextBox tbNote;
        protected Button btEnter;
        protected PlaceHolder phNotIsValid;
        protected PlaceHolder phIsValid;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "参加博客之星";
            // These two placeholders are hidden on every request, postbacks included, and shown
            // again only by the first-load branch.
            phPutinfor.Visible = false;
            phNotIsValid.Visible = false;
            if (!IsPostBack)
            {
                BlogStar brBlogStar = new BlogStar();
                bgBlogStar eBlogStar = brBlogStar.LoadDataByBlogID(MyBlogData.ID);
                if (eBlogStar == null)
                {
                    phPutinfor.Visible = true;
                    // Each return stops once one placeholder is visible, so this branch shows only
                    // one state.
                    return;
                }
                if (!eBlogStar.IsValid)
                {
                    phNotIsValid.Visible = true;
                    return;
                }
                if (eBlogStar.IsValid)
                {
                    phIsValid.Visible = true;
                }
            }
        }

        protected void btEnter_Click(object sender, EventArgs e)
        {
            try
            {
                BlogStar brBlogStar = new BlogStar();
                // The text box values are passed as typed, with false as the last argument.
                brBlogStar.Add(MyBlogData.ID, tbImage.Text, tbNote.Text, false);

                Handler.Succeed("已经成功的申请参加了博客之星活动！",
                    new string[] { "返回博客之星", "返回控制面板", "返回博客首页" },
                    new string[] { 
                        MyBloggerUrl + "/Admin/PutinforBlogStar" + ExtensionName, 
                        MyBloggerUrl + "/Admin/Default" + ExtensionName,
                        MyBloggerUrl + "/Default" + ExtensionName
                    }
                    );
            }
            catch (Exception ex)
            {
                Handler.Error("申请参加博客之星", CurrentUrl, CurrentUrl, ex);
            }
        }
    }
}
