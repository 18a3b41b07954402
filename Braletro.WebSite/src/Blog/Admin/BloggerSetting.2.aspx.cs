/*
 * Lets an administrator view and edit one member's blog record, chosen by the BloggerID request
 * parameter. Page_Load first checks that the current member's group holds the EditBlog power. On
 * the first request it then loads the blog through the Blog business object and copies its fields
 * into the form. btSave_Click reads the same parameter again, parses every form field and passes
 * them all to Blog.Update in one call. The outcome, success or a caught exception, is reported
 * through Handler.
 */
using System;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Common;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blog.Admin
{
    public class BloggerSetting : Braletro.Blog.Web.PageBase.BlogAdmin
    {
        protected System.Web.UI.WebControls.TextBox tbMemberID;
        protected System.Web.UI.WebControls.TextBox tbName;
        protected System.Web.UI.WebControls.TextBox tbEmail;
        protected System.Web.UI.WebControls.DropDownList ddlState;
        protected System.Web.UI.WebControls.CheckBox cbxIsAggregated;
        protected System.Web.UI.WebControls.CheckBox cbxAllowMyDomainName;
        protected System.Web.UI.WebControls.TextBox tbViewCount;
        protected System.Web.UI.WebControls.TextBox tbPostCount;
        protected System.Web.UI.WebControls.TextBox tbCommentCount;
        protected System.Web.UI.WebControls.TextBox tbTrackbackCount;
        protected System.Web.UI.WebControls.Button btSave;
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "修改会员博客设置";

            // The power check runs on every request, postbacks included, and in the ASP.NET
            // lifecycle Page_Load runs before btSave_Click. Only the first element of the
            // PowerCheck result is tested.
            if (!(new MemberGroup()).PowerCheck(Member.MemberGroupID, (int)PublicEnums.Power.EditBlog)[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck((int)PublicEnums.Power.EditBlog));
                return;
            }

            if (!IsPostBack)
            {
                // The parse is given bounds of 1 to int.MaxValue and 0 as its last argument. The
                // blog is looked up with the result, and a null record stops the page with an
                // error before any control is filled.
                int _BloggerID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BloggerID"), 1, int.MaxValue, 0);

                Braletro.Blog.BusinessRules.Blog mybus = new Braletro.Blog.BusinessRules.Blog();
                bgBlog mydata = mybus.LoadData(_BloggerID);
                if (mydata == null)
                {
                    Handler.Error("修改会员博客设置", CurrentUrl, CurrentUrl, new Exception("博客不存在"));
                    return;
                }

                // The state list is bound before any selection is made, because FindByValue can
                // only match items that already exist. Dictionary keys become the item values and
                // dictionary values become the shown text.
                ddlState.DataSource = Dictionary.BloggerState.Get();
                ddlState.DataTextField = "Value";
                ddlState.DataValueField = "Key";
                ddlState.DataBind();

                tbMemberID.Text = mydata.MemberID.ToString();
                tbName.Text = mydata.Name;
                tbEmail.Text = mydata.Email;
                // A DropDownList throws when more than one item is selected, so the default
                // selection (the first item) is cleared before the blog's stored state is
                // selected. A state missing from the dictionary leaves the default in place.
                if (ddlState.Items.FindByValue(mydata.BlogState.ToString()) != null)
                {
                    ddlState.SelectedItem.Selected = false;
                    ddlState.Items.FindByValue(mydata.BlogState.ToString()).Selected = true;
                }
                cbxIsAggregated.Checked = mydata.IsAggregated;
                cbxAllowMyDomainName.Checked = mydata.AllowMyDomainName;
                tbViewCount.Text = mydata.ViewCount.ToString();
                tbPostCount.Text = mydata.PostCount.ToString();
                tbCommentCount.Text = mydata.CommentCount.ToString();
                tbTrackbackCount.Text = mydata.TrackbackCount.ToString();
            }
        }
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The blog ID is taken from the request again rather than from the form, so the
                // postback URL must still carry BloggerID.
                int _ID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("BloggerID"), 1, int.MaxValue, 0);
                int _MemberID = Convert.ToInt32(tbMemberID.Text, 1, int.MaxValue, 0);
                // The state is parsed with 1 as its lower bound and -1 as its last argument, while
                // the four counters below accept 0 upward with 0 as their last argument.
                short _BlogState = Convert.ToInt16(ddlState.SelectedValue, (short)1, short.MaxValue, (short)-1);
                int _ViewCount = Convert.ToInt32(tbViewCount.Text, 0, int.MaxValue, 0);
                int _PostCount = Convert.ToInt32(tbPostCount.Text, 0, int.MaxValue, 0);
                int _CommentCount = Convert.ToInt32(tbCommentCount.Text, 0, int.MaxValue, 0);
                int _TrackbackCount = Convert.ToInt32(tbTrackbackCount.Text, 0, int.MaxValue, 0);

                Braletro.Blog.BusinessRules.Blog mybus = new Braletro.Blog.BusinessRules.Blog();
                // Name and email are passed to Update exactly as typed, and all eleven values are
                // written in this single call.
                mybus.Update(_ID, _MemberID, tbName.Text, tbEmail.Text, _BlogState, cbxIsAggregated.Checked, cbxAllowMyDomainName.Checked, _ViewCount, _PostCount, _CommentCount, _TrackbackCount);

                Handler.Succeed(
                    "修改会员博客设置成功！",
                    new string[] { "返回会员博客管理", "返回博客管理首页" },
                    new string[] { AppUrl + "/Admin/Blogger/BloggerManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName }
                    );
            }
            catch (Exception ex)
            {
                // Any exception thrown inside the try block, including one from Update, is shown
                // here instead of the success page with its two return links.
                Handler.Error("修改会员博客设置", CurrentUrl, RedirectUrl, ex);
            }
        }
    }
}
