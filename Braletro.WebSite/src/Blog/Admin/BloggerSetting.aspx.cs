/*
 * Lets an administrator edit one blog's settings and counters. Page_Load checks the
 * edit-blogger-setting power on every request. On first load it reads BloggerID, loads the blog
 * and copies its owner, name, email, state, flags and counters into the form. btSave_Click rereads
 * BloggerID, converts every field back and passes them all to the blog rules' Update in one call.
 * It then shows a success page with two return links.
 */
using System;
using System.Web;
using Braletro.Blog.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Common;
using Braletro.Blog.Entity;
using Braletro.Blog.BusinessRules;
using Braletro.Common;
using System.Web.UI;
using System.Web.UI.WebControls;
using Braletro.Public.BusinessRules;
using Braletro.Common.Exception;
using System.Web.UI.HtmlControls;

namespace Braletro.WebSite.Blog.Admin
{
    public class BloggerSetting : BlogAdmin
    {
        protected TextBox tbMemberID;
        protected TextBox tbName;
        protected TextBox tbEmail;
        protected DropDownList ddlState;
        protected CheckBox cbxIsAggregated;
        protected CheckBox cbxAllowMyDomainName;
        protected TextBox tbViewCount;
        protected TextBox tbPostCount;
        protected TextBox tbCommentCount;
        protected TextBox tbTrackbackCount;
        protected Button btSave;

        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "修改会员博客设置";

            //权限检查开始
            bool[] PowerCheckReturn = new MemberGroup().PowerCheck(AdminMember.MemberGroupID, new int[1] { PowerList.AllowEdit_BloggerSetting });
            if (!PowerCheckReturn[0])
            {
                Common.Web.Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl,
                    new Common.Exception.PowerCheck(PowerList.AllowEdit_BloggerSetting));
                return;
            }
            //权限检查结束

            if (!base.IsPostBack)
            {
                // 0 is the fallback for a missing id; the null check below handles a blog that
                // cannot be loaded.
                int BloggerID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BloggerID", string.Empty), 1, int.MaxValue, 0);
                Braletro.Blog.BusinessRules.Blog bol = new Braletro.Blog.BusinessRules.Blog();
                bgBlog BlogData = bol.LoadData(BloggerID);
                if (BlogData == null)
                {
                    Common.Web.Handler.Error("修改会员博客设置", base.CurrentUrl, base.CurrentUrl, new Exception("博客不存在"));
                    return;
                }
                #region 页面数据初始化
                //状态
                ddlState.DataSource = Braletro.Blog.Common.Dictionary.BloggerState.Get();
                // The state dictionary's Value is shown to the user. Its Key is the posted value
                // and is compared with BlogState below.
                ddlState.DataTextField = "Value";
                ddlState.DataValueField = "Key";
                ddlState.DataBind();

                tbMemberID.Text = BlogData.MemberID.ToString();
                tbName.Text = BlogData.Name;
                tbEmail.Text = BlogData.Email;

                // The default selection is cleared first because a DropDownList may not render two
                // selected items. If the stored state is not in the dictionary, the first item
                // stays selected.
                if (ddlState.Items.FindByValue(BlogData.BlogState.ToString()) != null)
                {
                    ddlState.SelectedItem.Selected = false;
                    ddlState.Items.FindByValue(BlogData.BlogState.ToString()).Selected = true;
                }
                cbxIsAggregated.Checked = BlogData.IsAggregated;
                cbxAllowMyDomainName.Checked = BlogData.AllowMyDomainName;
                tbViewCount.Text = BlogData.ViewCount.ToString();
                tbPostCount.Text = BlogData.PostCount.ToString();
                tbCommentCount.Text = BlogData.CommentCount.ToString();
                tbTrackbackCount.Text = BlogData.TrackbackCount.ToString();

                #endregion
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                int BloggerID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BloggerID", string.Empty), 1, int.MaxValue, 0);
                // The owner id comes from an editable text box, so a save can reassign the blog to
                // another member; 0 is its fallback.
                int MemberID = Caltenix.DataType.Convert.ToInt32(tbMemberID.Text, 1, int.MaxValue, 0);
                // State must be 1 or more, with -1 passed as the fallback; each counter allows 0
                // and up, with 0 as its fallback.
                short State = Caltenix.DataType.Convert.ToInt16(ddlState.SelectedValue, 1, short.MaxValue, -1);
                int ViewCount = Caltenix.DataType.Convert.ToInt32(tbViewCount.Text, 0, int.MaxValue, 0);
                int PostCount = Caltenix.DataType.Convert.ToInt32(tbPostCount.Text, 0, int.MaxValue, 0);
                int CommentCount = Caltenix.DataType.Convert.ToInt32(tbCommentCount.Text, 0, int.MaxValue, 0);
                int TrackbackCount = Caltenix.DataType.Convert.ToInt32(tbTrackbackCount.Text, 0, int.MaxValue, 0);

                Braletro.Blog.BusinessRules.Blog bol = new Braletro.Blog.BusinessRules.Blog();
                // Name and email are passed exactly as typed, with no conversion.
                bol.Update(BloggerID, MemberID, tbName.Text, tbEmail.Text, State, cbxIsAggregated.Checked, cbxAllowMyDomainName.Checked,
                    ViewCount, PostCount, CommentCount, TrackbackCount);

                string[] TitleText = new string[2];
                string[] TitleUrl = new string[2];

                TitleText[0] = "返回会员博客管理";
                // Return links are built from AppUrl, the site root, while blog-level pages use
                // the blogger's own URL.
                TitleUrl[0] = base.AppUrl + "/Admin/Blogger/BloggerManage" + base.ExtensionName;

                TitleText[1] = "返回博客管理首页";
                TitleUrl[1] = base.AppUrl + "/Admin/Default" + base.ExtensionName;

                Common.Web.Handler.Succeed("修改会员博客设置成功！", TitleText, TitleUrl);
            }
            catch (Exception ex)
            {
                // Conversion or Update failures land here and send the user on to RedirectUrl.
                Common.Web.Handler.Error("修改会员博客设置", base.CurrentUrl, base.RedirectUrl, ex);
            }
        }
    }
}
