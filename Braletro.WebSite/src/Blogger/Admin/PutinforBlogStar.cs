/*
 * Lets a blog owner apply to the featured-blogger programme. On first load it looks up the current
 * blog's BlogStar record and shows one of three panels. The Enter button stores a new application
 * from the image and note text boxes. Success and failure both end in Common.Web.Handler, which
 * receives the message and return links.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blogger.Admin
{
    public class PutinforBlogStar : Braletro.Blog.Web.PageBase.BloggerAdmin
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
            // Both panels are hidden on every request and reopened only in the first-load branch
            // below, so after a postback neither shows.
            phPutinfor.Visible = false;
            phNotIsValid.Visible = false;
            if (!IsPostBack)
            {
                var dbBlogStar = new Braletro.Blog.BusinessRules.BlogStar();
                Braletro.Blog.Entity.bgBlogStar BlogStarData = dbBlogStar.LoadDataByBlogID(MyBlogData.ID);
                // No record shows the application form, an unvalidated record shows phNotIsValid,
                // and a validated one shows phIsValid.
                if (BlogStarData == null)
                {
                    phPutinfor.Visible = true;
                }
                else if (!BlogStarData.IsValid)
                {
                    phNotIsValid.Visible = true;
                }
                else if (BlogStarData.IsValid)
                {
                    phIsValid.Visible = true;
                }
            }
        }

        protected void btEnter_Click(object sender, EventArgs e)
        {
            try
            {
                var bs = new Braletro.Blog.BusinessRules.BlogStar();
                bs.Add(MyBlogData.ID, tbImage.Text, tbNote.Text, false);
                // The three arrays are parallel: index i pairs a button title with its URL, each
                // built from MyBloggerUrl and ExtensionName.
                string[] btTitle = new string[3];
                string[] btUrl = new string[3];
                btTitle[0] = "返回博客之星";
                btUrl[0] = MyBloggerUrl + "/Admin/PutinforBlogStar" + ExtensionName;
                btTitle[1] = "返回控制面板";
                btUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                btTitle[2] = "返回博客首页";
                btUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
                Braletro.Common.Web.Handler.Succeed("已经成功的申请参加了博客之星活动！", btTitle, btUrl);
            }
            catch (Exception ex)
            {
                // An exception from Add or from building the links shows the error page, with
                // CurrentUrl passed for both URL arguments.
                Braletro.Common.Web.Handler.Error("申请参加博客之星", CurrentUrl, CurrentUrl, ex);
                return;
            }
        }
    }
}
