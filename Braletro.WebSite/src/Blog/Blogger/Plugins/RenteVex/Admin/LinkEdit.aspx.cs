/*
 * Edits one link of the RenteVex plugin for the current blog. Page_PreInit points the page at the
 * blog admin master page. On the first request Page_Load loads the link named by LinkID, fills the
 * category, icon, rating and target drop-downs, preselects the stored values, copies the text
 * fields into the form and splits Rel into RelList. btSave_Click reloads the link, reads the
 * posted controls plus the raw link_rel parameter and passes them to Link.Update. It then reports
 * success or the caught exception through the shared handlers.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Braletro.Common;
using Braletro.Blog.Plugins.RenteVex.BusinessRules;
using Braletro.Blog.Plugins.RenteVex.Entity;
using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.Blog.Blogger.Plugins.RenteVex.Admin
{
    public class LinkEdit : BloggerAdmin
    {
        protected Braletro.Blog.Plugins.RenteVex.Entity.bgLink LinkEntity;
        protected System.Collections.Generic.IList<string> RelList;
        protected DropDownList ddlIcon;
        protected TextBox tbName;
        protected TextBox tbUrl;
        protected TextBox tbDescription;
        protected DropDownList ddlLinkCategory;
        protected Button btSave;
        protected TextBox tbImage;
        protected TextBox tbRssUrl;
        protected TextBox tbNotes;
        protected DropDownList ddlRating;
        protected DropDownList ddlTarget;
        protected CheckBox cbxVisible;

        protected void Page_PreInit(object sender, EventArgs e)
        {
            base.Page_PreInit(sender, e);

            // ASP.NET accepts a MasterPageFile change only in PreInit or earlier. The path is
            // rooted at the folder that GetPath returns for "Blog".
            this.MasterPageFile = "~/" + Braletro.Common.SysType.GetPath("Blog") + "/Blogger/Admin/BloggerAdmin.master";
        }

        /// <summary>
        /// 页面装载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "编辑链接";

            //加载并验证数据
            if (!IsPostBack)
            {
                int linkID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("LinkID", string.Empty), 1, int.MaxValue, 0);
                Link linkParser = new Link();
                LinkEntity = linkParser.LoadData(linkID);
                if (LinkEntity == null)
                {
                    Braletro.Common.Web.Handler.Error("编辑链接", Request.RawUrl, Request.RawUrl, new Exception("编辑的链接不存在"));
                    return;
                }

                //加载下拉菜单数据
                LinkCategory categoryParser = new LinkCategory();
                // Only the current blog's categories are listed. Their ID is the item value, so
                // the stored CategoryID can be matched with FindByValue below.
                ddlLinkCategory.DataSource = categoryParser.LoadDataSet(MyBlogData.ID);
                ddlLinkCategory.DataTextField = "Name";
                ddlLinkCategory.DataValueField = "ID";
                ddlLinkCategory.DataBind();

                // The client script shows the chosen icon from the shared Icon folder in the
                // LinkIconPreview image and hides that image when the value is empty.
                ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Global/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                ddlIcon.DataSource = Braletro.Common.Dictionary.Icon.Get();
                // The icon dictionary is bound with Key as text and Value as value, which is the
                // reverse of the rating and target dictionaries below.
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // The empty-valued item at index 0 becomes the default choice. Its empty value is
                // what makes the script hide the preview.
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));

                ddlRating.DataSource = Braletro.Common.Dictionary.Rating.Get();
                ddlRating.DataTextField = "Value";
                ddlRating.DataValueField = "Key";
                ddlRating.DataBind();

                ddlTarget.DataSource = Braletro.Common.Dictionary.LinkTarget.Get();
                ddlTarget.DataTextField = "Value";
                ddlTarget.DataValueField = "Key";
                ddlTarget.DataBind();

                //选择当前项
                if (ddlIcon.Items.FindByValue(LinkEntity.Icon) != null)
                {
                    // A DropDownList fails to render when more than one item is Selected, so the
                    // current selection is cleared first. If the stored value is not offered, the
                    // null test leaves the default selection in place; the same pattern repeats
                    // for category, rating and target.
                    ddlIcon.SelectedItem.Selected = false;
                    ddlIcon.Items.FindByValue(LinkEntity.Icon).Selected = true;
                }

                tbName.Text = LinkEntity.Name;
                tbDescription.Text = LinkEntity.Description;
                tbUrl.Text = LinkEntity.Url;

                if (ddlLinkCategory.Items.FindByValue(LinkEntity.CategoryID.ToString()) != null)
                {
                    ddlLinkCategory.SelectedItem.Selected = false;
                    ddlLinkCategory.Items.FindByValue(LinkEntity.CategoryID.ToString()).Selected = true;
                }
                tbImage.Text = LinkEntity.Image;

                tbRssUrl.Text = LinkEntity.RssUrl;
                tbNotes.Text = LinkEntity.Notes;

                if (ddlRating.Items.FindByValue(LinkEntity.Rating.ToString()) != null)
                {
                    ddlRating.SelectedItem.Selected = false;
                    ddlRating.Items.FindByValue(LinkEntity.Rating.ToString()).Selected = true;
                }

                if (ddlTarget.Items.FindByValue(LinkEntity.Target) != null)
                {
                    ddlTarget.SelectedItem.Selected = false;
                    ddlTarget.Items.FindByValue(LinkEntity.Target).Selected = true;
                }

                cbxVisible.Checked = LinkEntity.Visible;

                //Rel属性赋值
                RelList = new System.Collections.Generic.List<string>();
                // Rel is split on single spaces, so "nofollow me" gives two entries. An empty Rel
                // gives one empty entry, and double spaces add empty entries.
                foreach (string rel in LinkEntity.Rel.Split(new char[] { ' ' }))
                {
                    RelList.Add(rel);
                }
            }
        }

        /// <summary>
        /// 编辑保存链接数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                //初始化
                Link linkParser = new Link();

                //获取提交数据
                int linkID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("LinkID", string.Empty), 1, int.MaxValue, 0);
                // The link is reloaded by ID because LinkEntity from the first request does not
                // survive the postback.
                LinkEntity = linkParser.LoadData(linkID);
                // Saving also stops when the link's current category is not among the drop-down
                // items present on this postback.
                if (LinkEntity == null || ddlLinkCategory.Items.FindByValue(LinkEntity.CategoryID.ToString()) == null)
                {
                    throw new Exception("编辑的链接不存在");
                }
                // Category is parsed with the same bounds as the ID, and rating is parsed as a
                // short between 1 and short.MaxValue.
                int categoryID = Caltenix.DataType.Convert.ToInt32(ddlLinkCategory.SelectedValue, 1, int.MaxValue, 0);
                short rating = Caltenix.DataType.Convert.ToInt16(ddlRating.SelectedValue, (short)1, short.MaxValue, (short)0);
                // Rel comes from the raw link_rel request parameter, not from a server control, so
                // it is not checked against any list here.
                string rel = Caltenix.Web.Request.ReadParamsString("link_rel", string.Empty);
                // Many of these arguments are plain strings, so the order must match Update's
                // parameter list exactly; a swapped pair would still compile.
                linkParser.Update(linkID, categoryID, rating, cbxVisible.Checked, tbName.Text, tbUrl.Text, ddlIcon.SelectedValue, tbImage.Text, ddlTarget.SelectedValue, tbDescription.Text, rel, tbRssUrl.Text, tbNotes.Text);

                string[] showText = new string[3];
                string[] showUrl = new string[3];
                showText[0] = "返回链接管理";
                showUrl[0] = MyBloggerUrl + "/Plugins/RenteVex/Admin/Default" + ExtensionName;
                showText[1] = "返回控制面板";
                showUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
                showText[2] = "返回博客首页";
                showUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
                // As on the delete page, each caption pairs with the URL at the same index.
                Braletro.Common.Web.Handler.Succeed("编辑链接成功！", showText, showUrl);
            }
            catch (Exception ex)
            {
                Braletro.Common.Web.Handler.Error("编辑链接", Request.RawUrl, Request.RawUrl, ex);
            }
        }
    }
}
