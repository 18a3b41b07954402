/*
 * Admin page that shows the blog-wide settings in one form and saves them all in a single call.
 * Page_Load first checks that the member's group holds blog permission 21. Only on the first
 * request does it copy each BlogConfig value into its control, binding each lookup list and
 * selecting the stored value when the list contains it. On postback the form values survive in
 * view state. btSave_Click then converts the numeric fields, passes every value to
 * Main.UpdateSystemSetting and shows a success page with links back; any exception goes to
 * Handler.Error instead.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Braletro.Blog.Web.PageBase;
using Braletro.Common.Web;
using Caltenix.DataType;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blog.Admin
{
    /// <summary>
    /// 修改博客系统信息
    /// </summary>
    public class Setting : BlogAdmin
    {
        /// <summary>
        /// Server controls declared in the page markup; Page_Load fills them from BlogConfig and
        /// btSave_Click reads each one back as an argument to UpdateSystemSetting.
        /// </summary>
        protected TextBox tbSystemName;
        protected TextBox tbBloggerPath;
        protected DropDownList ddlPasswordEncode;
        protected TextBox tbAdminMail;
        protected TextBox tbKeyword;
        protected DropDownList ddlDefaultSkin;
        protected DropDownList ddlState;
        protected CheckBox cbxNewBlogger;
        protected CheckBox cbxPostCheck;
        protected CheckBox cbxSearchBody;
        protected CheckBox cbxGuestComment;
        protected TextBox tbMaxBadWord;
        protected TextBox tbPostTimeSpan;
        protected TextBox tbCommentTimeSpan;
        protected TextBox tbPostMaxWord;
        protected TextBox tbCommentMaxWord;
        protected CheckBox cbxCheckCodeByActivation;
        protected CheckBox cbxCheckCodeByComment;
        protected TextBox tbBloggerPageSize;
        protected TextBox tbPostPageSize;
        protected CheckBox cbxCommentDesc;
        protected DropDownList ddlMenuLinkID;
        protected DropDownList ddlFriendLinkID;
        protected Button btSave;

        /// <summary>
        /// 加载时执行
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //页面标题
            MyTitle = "博客系统参数设置";

            //判断用户组是否有博客系统设置的操作权限
            Braletro.Public.BusinessRules.MemberGroup MemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
            //判断用户组是否有操作权限
            bool[] check = MemberGroup.PowerCheck("Blog", Member.MemberGroupID, new int[] { 21 });
            // check[0] is read as the result for the single permission number passed in the array,
            // so only that entry matters here.
            if (!check[0])
            {
                //出错处理
                Handler.Error(MyTitle, Request.RawUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck("Blog", 21));
                // Returning here skips all control binding, so the form stays empty for a group
                // without the permission.
                return;
            }


            // Binding only on the first request matters: on postback the controls keep the values
            // the user edited, and rebinding here would overwrite them before btSave_Click reads
            // them.
            if (!IsPostBack)
            {
                tbSystemName.Text = BlogConfig["SystemName"];
                tbBloggerPath.Text = BlogConfig["BloggerPath"];
                ddlPasswordEncode.DataSource = Braletro.Common.Dictionary.PasswordEncode.Get();
                ddlPasswordEncode.DataTextField = "Value";
                ddlPasswordEncode.DataValueField = "Key";
                ddlPasswordEncode.DataBind();
                // A stored value that is not in the bound list is skipped, so the list keeps its
                // default first item; the same check guards every list below.
                if (ddlPasswordEncode.Items.FindByValue(BlogConfig["PasswordEncode"]) != null)
                {
                    // A DropDownList may render with only one selected item, and reading
                    // SelectedItem yields the first item when none is chosen yet, so that item is
                    // unselected before the configured one is marked.
                    ddlPasswordEncode.SelectedItem.Selected = false;
                    ddlPasswordEncode.Items.FindByValue(BlogConfig["PasswordEncode"]).Selected = true;
                }
                tbAdminMail.Text = BlogConfig["AdminMail"];
                tbKeyword.Text = BlogConfig["Keyword"];

                //创建皮肤对象
                Braletro.Blog.BusinessRules.Skin Skin = new Braletro.Blog.BusinessRules.Skin();
                //不只载入博客系统专用皮肤
                Skin.SySkin = false;

                ddlDefaultSkin.DataSource = Skin.LodaDataSet(-1, -1);
                ddlDefaultSkin.DataTextField = "SkinName";
                ddlDefaultSkin.DataValueField = "SkinPath";
                ddlDefaultSkin.DataBind();
                // Skins are matched on SkinPath, so the stored DefaultSkin must equal a path
                // exactly for it to be preselected.
                if (ddlDefaultSkin.Items.FindByValue(BlogConfig["DefaultSkin"]) != null)
                {
                    ddlDefaultSkin.SelectedItem.Selected = false;
                    ddlDefaultSkin.Items.FindByValue(BlogConfig["DefaultSkin"]).Selected = true;
                }

                // State keys come from the SystemState dictionary, and btSave_Click converts the
                // chosen key back to a short.
                ddlState.DataSource = Braletro.Blog.Common.Dictionary.SystemState.Get();
                ddlState.DataTextField = "Value";
                ddlState.DataValueField = "Key";
                ddlState.DataBind();
                if (ddlState.Items.FindByValue(BlogConfig["State"]) != null)
                {
                    ddlState.SelectedItem.Selected = false;
                    ddlState.Items.FindByValue(BlogConfig["State"]).Selected = true;
                }

                // bool.Parse accepts only "True" or "False" (any case, surrounding spaces
                // allowed), so a missing or differently written config entry throws here;
                // Page_Load has no try block.
                cbxNewBlogger.Checked = bool.Parse(BlogConfig["NewBlogger"]);
                cbxPostCheck.Checked = bool.Parse(BlogConfig["PostCheck"]);
                cbxSearchBody.Checked = bool.Parse(BlogConfig["SearchBody"]);
                cbxGuestComment.Checked = bool.Parse(BlogConfig["GuestComment"]);
                // The numeric settings are shown as raw text and are checked only when converted
                // in btSave_Click.
                tbMaxBadWord.Text = BlogConfig["MaxBadWord"];
                tbPostTimeSpan.Text = BlogConfig["PostTimeSpan"];
                tbCommentTimeSpan.Text = BlogConfig["CommentTimeSpan"];
                tbPostMaxWord.Text = BlogConfig["PostMaxWord"];
                tbCommentMaxWord.Text = BlogConfig["CommentMaxWord"];

                cbxCheckCodeByActivation.Checked = bool.Parse(BlogConfig["CheckCodeByActivation"]);
                cbxCheckCodeByComment.Checked = bool.Parse(BlogConfig["CheckCodeByComment"]);

                tbBloggerPageSize.Text = BlogConfig["BloggerPageSize"];
                tbPostPageSize.Text = BlogConfig["PostPageSize"];

                cbxCommentDesc.Checked = bool.Parse(BlogConfig["CommentDesc"]);


                // Menu and friend link lists are bound from two separate LinkCategory loads of the
                // same data set, matching the stored ID on the ID column.
                ddlMenuLinkID.DataSource = new Braletro.Public.BusinessRules.LinkCategory().LoadDataSet();
                ddlMenuLinkID.DataTextField = "Name";
                ddlMenuLinkID.DataValueField = "ID";
                ddlMenuLinkID.DataBind();
                if (ddlMenuLinkID.Items.FindByValue(BlogConfig["MenuLinkID"]) != null)
                {
                    ddlMenuLinkID.SelectedItem.Selected = false;
                    ddlMenuLinkID.Items.FindByValue(BlogConfig["MenuLinkID"]).Selected = true;
                }

                ddlFriendLinkID.DataSource = new Braletro.Public.BusinessRules.LinkCategory().LoadDataSet();
                ddlFriendLinkID.DataTextField = "Name";
                ddlFriendLinkID.DataValueField = "ID";
                ddlFriendLinkID.DataBind();
                if (ddlFriendLinkID.Items.FindByValue(BlogConfig["FriendLinkID"]) != null)
                {
                    ddlFriendLinkID.SelectedItem.Selected = false;
                    ddlFriendLinkID.Items.FindByValue(BlogConfig["FriendLinkID"]).Selected = true;
                }
            }
        }

        /// <summary>
        /// 保存修改的设置
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Each numeric field goes through Caltenix Convert with two range arguments and a
                // last argument of -1; State starts its range at 1, while the counts, time spans
                // and page sizes start at 0.
                short State = Convert.ToInt16(ddlState.SelectedValue, (short)1, short.MaxValue, (short)-1);
                short MaxBadWord = Convert.ToInt16(tbMaxBadWord.Text, (short)0, short.MaxValue, (short)-1);
                short PostTimeSpan = Convert.ToInt16(tbPostTimeSpan.Text, (short)0, short.MaxValue, (short)-1);

                short CommentTimeSpan = Convert.ToInt16(tbCommentTimeSpan.Text, (short)0, short.MaxValue, (short)-1);
                short PostMaxWord = Convert.ToInt16(tbPostMaxWord.Text, (short)0, short.MaxValue, (short)-1);
                short CommentMaxWord = Convert.ToInt16(tbCommentMaxWord.Text, (short)0, short.MaxValue, (short)-1);

                short BloggerPageSize = Convert.ToInt16(tbBloggerPageSize.Text, (short)0, short.MaxValue, (short)-1);
                short PostPageSize = Convert.ToInt16(tbPostPageSize.Text, (short)0, short.MaxValue, (short)-1);

                // The link category IDs use the int overload with the range starting at 1, like
                // State.
                int MenuLinkID = Convert.ToInt32(ddlMenuLinkID.SelectedValue, 1, int.MaxValue, -1);
                int FriendLinkID = Convert.ToInt32(ddlFriendLinkID.SelectedValue, 1, int.MaxValue, -1);

                Braletro.Blog.BusinessRules.Main MainSetting = new Braletro.Blog.BusinessRules.Main();
                // The argument order here must match UpdateSystemSetting's parameter list exactly,
                // since many neighbouring parameters share type short or bool and a swap would
                // still compile.
                MainSetting.UpdateSystemSetting(tbSystemName.Text, tbBloggerPath.Text, ddlPasswordEncode.SelectedValue, tbAdminMail.Text, tbKeyword.Text, ddlDefaultSkin.SelectedValue, State, cbxNewBlogger.Checked, cbxPostCheck.Checked, cbxSearchBody.Checked, cbxGuestComment.Checked, MaxBadWord, PostTimeSpan, CommentTimeSpan, PostMaxWord, CommentMaxWord, cbxCheckCodeByActivation.Checked, cbxCheckCodeByComment.Checked, BloggerPageSize, PostPageSize, cbxCommentDesc.Checked, MenuLinkID, FriendLinkID);

                // This local array hides the page's MyTitle property inside the try block; each
                // title pairs by index with the URL at the same position in MyUrl.
                string[] MyTitle = { "返回系统设置", "返回博客管理首页" };
                // Links are built from AppUrl, BlogDirectory and ExtensionName; if ExtensionName
                // were ".aspx", the first would end in "/Admin/Setting.aspx".
                string[] MyUrl = { AppUrl + "/" + BlogDirectory + "/Admin/Setting" + ExtensionName, AppUrl + "/" + BlogDirectory + "/Admin/Default" + ExtensionName };

                Handler.Succeed("修改系统设置成功！", MyTitle, MyUrl);

            }
            catch (Exception Err)
            {
                // Any exception from a conversion or from the update ends up here, and the error
                // page offers RedirectUrl as the way back.
                Handler.Error("修改系统设置", Request.RawUrl, RedirectUrl, Err);
            }
        }

        /// <summary>
        /// Filled each time the page object is created, before Page_Load runs; being protected, it
        /// can also be reached from the page's markup.
        /// </summary>
        protected Dictionary<string, string> BlogConfigNotes = Braletro.Common.Config.GetNotes("Blog");
    }
}
