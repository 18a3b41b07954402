/*
 * Form page for adding a link to one of the current blog's link categories. On first load it fills
 * the category, icon, rating and target dropdowns and preselects a category passed in the query
 * string. On every request it sends the user to category management when the blog has no
 * categories. btSave_Click reads the form, passes all values to the link business object in one
 * Add call and then shows a success page with three return links.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Dictionary;
using RBD = Braletro.Blog.Plugins.RenteVex.BusinessRules;
using PBD = Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blog.Blogger.Plugins.RenteVex.Admin
{
    public partial class LinkAdd : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        /// <summary>
        /// Calls the base PreInit first, then swaps in the blog admin master page. ASP.NET accepts
        /// a MasterPageFile change only up to PreInit.
        /// </summary>
        new protected void Page_PreInit(object sender, EventArgs e)
        {
            base.Page_PreInit(sender, e);
            this.MasterPageFile = "~/" + SysType.GetPath("Blog") + "/Blogger/Admin/BloggerAdmin.master";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "添加链接";

            if (!base.IsPostBack)
            {
                RBD::LinkCategory Category = new RBD::LinkCategory();
                this.ddlLinkCategory.DataSource = Category.LoadDataSet(base.MyBlogData.ID);
                this.ddlLinkCategory.DataTextField = "Name";
                this.ddlLinkCategory.DataValueField = "ID";
                this.ddlLinkCategory.DataBind();

                //初始化：链接图标
                this.ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + base.AppUrl + "/Global/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                this.ddlIcon.DataSource = Icon.Get();
                this.ddlIcon.DataTextField = "Key";
                this.ddlIcon.DataValueField = "Value";
                this.ddlIcon.DataBind();
                // This item is inserted after DataBind so binding does not clear it. Its empty
                // value stands for no icon.
                this.ddlIcon.Items.Insert(0, new ListItem("无图标", string.Empty));

                //初始化：链接等级
                this.ddlRating.DataSource = Rating.Get();
                this.ddlRating.DataTextField = "Value";
                this.ddlRating.DataValueField = "Key";
                this.ddlRating.DataBind();

                //初始化：打开目标窗口
                this.ddlTarget.DataSource = LinkTarget.Get();
                this.ddlTarget.DataTextField = "Value";
                this.ddlTarget.DataValueField = "Key";
                this.ddlTarget.DataBind();

                string CategoryID = Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty);
                if (this.ddlLinkCategory.Items.FindByValue(CategoryID) != null)
                {
                    // The current selection is cleared first because a DropDownList with two
                    // selected items throws when rendered.
                    this.ddlLinkCategory.SelectedItem.Selected = false;
                    this.ddlLinkCategory.Items.FindByValue(CategoryID).Selected = true;
                }
            }

            // This check runs on postbacks too. A blog without categories gets an alert and is
            // redirected to LinkCategoryManage.aspx.
            if (this.ddlLinkCategory.Items.Count < 1)
            {
                base.Response.Write("<script>alert(\"对不起，您还没有建立链接分类，不允许建立链接，页面将自动跳转到链接分类管理页面！\");location=\"./LinkCategoryManage.aspx\"</script>");
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                RBD::Link Link = new RBD::Link();

                // The selected category and rating are converted with lower bound 1 and fallback
                // 0.
                int CategoryID = Caltenix.DataType.Convert.ToInt32(this.ddlLinkCategory.SelectedValue, 1, int.MaxValue, 0);
                short Rating = Caltenix.DataType.Convert.ToInt16(this.ddlRating.SelectedValue, 1, 32767, 0);
                // link_rel is read from the raw request parameters, not from a server control.
                string LinkRel = Caltenix.Web.Request.ReadParamsString("link_rel", string.Empty);

                Link.Add(base.MyBlogData.ID, CategoryID, Rating, this.cbxVisible.Checked, this.tbName.Text, this.tbUrl.Text, this.ddlIcon.SelectedValue, this.tbImage.Text, this.ddlTarget.SelectedValue, this.tbDescription.Text, LinkRel, this.tbRssUrl.Text, this.tbNotes.Text);

                string[] Text = { "返回链接管理", "返回控制面板", "返回博客首页" };
                string[] Url = { base.MyBloggerUrl + "/Plugins/RenteVex/Admin/Default" + base.ExtensionName, base.MyBloggerUrl + "/Admin/Default" + base.ExtensionName, base.MyBloggerUrl + "/Default" + base.ExtensionName };
                Handler.Succeed("添加链接成功！", Text, Url);
            }
            catch (Exception exp)
            {
                Handler.Error("添加链接", Request.RawUrl, Request.RawUrl, exp);
            }
        }
    }
}
