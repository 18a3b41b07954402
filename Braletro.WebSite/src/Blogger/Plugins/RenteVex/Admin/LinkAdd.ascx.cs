/*
 * Admin page where a blogger adds a link to one of their link categories. On the first request
 * Page_Load fills the category, icon, rating and target lists and preselects a category from the
 * CategoryID query value. On every request it warns and redirects to category management when the
 * blog has no categories. btSave_Click passes the form to the link business rules and shows a
 * success page with three return links, or an error page if anything throws.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Caltenix.Web;
using Caltenix.Data.SqlClient;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.Web.ControlBase;
using BusinessRules = Braletro.Blog.Plugins.RenteVex.BusinessRules;
using Entity = Braletro.Blog.Plugins.RenteVex.Entity;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Admin
{
	public class LinkAdd : Braletro.Blog.Web.PageBase.BloggerAdmin
	{
		protected System.Web.UI.HtmlControls.HtmlForm MainForm;
		protected System.Web.UI.WebControls.DropDownList ddlIcon;
		protected System.Web.UI.WebControls.TextBox tbName;
		protected System.Web.UI.WebControls.TextBox tbUrl;
		protected System.Web.UI.WebControls.TextBox tbDescription;
		protected System.Web.UI.WebControls.DropDownList ddlLinkCategory;
		protected System.Web.UI.WebControls.Button btSave;
		protected System.Web.UI.WebControls.TextBox tbImage;
		protected System.Web.UI.WebControls.TextBox tbRssUrl;
		protected System.Web.UI.WebControls.TextBox tbNotes;
		protected System.Web.UI.WebControls.DropDownList ddlRating;
		protected System.Web.UI.WebControls.DropDownList ddlTarget;
		protected System.Web.UI.WebControls.CheckBox cbxVisible;

		
        public LinkAdd()  {}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			this.MyTitle = "添加链接";

            // The lists are bound only on the first request; on postback their items and
            // selections come back from view state.
            if (!IsPostBack)
            {
                BusinessRules.LinkCategory lcBr = new BusinessRules.LinkCategory();
                ddlLinkCategory.DataSource = lcBr.LoadDataSet(this.MyBlogData.ID);
                ddlLinkCategory.DataTextField = "Name";
                ddlLinkCategory.DataValueField = "ID";
                ddlLinkCategory.DataBind();

                // Client script that shows the LinkIconPreview image from the site's icon folder
                // for the chosen file, and hides it when the empty "no icon" item is picked.
                ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + this.AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                ddlIcon.DataSource = Braletro.Common.Dictionary.Icon.Get();
                // Icons bind with Key as the shown text and Value as the submitted value, the
                // reverse of the rating and target lists below.
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // Inserted after DataBind so the empty entry comes first and is selected by
                // default.
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));

                ddlRating.DataSource = Braletro.Common.Dictionary.Rating.Get();
                ddlRating.DataTextField = "Value";
                ddlRating.DataValueField = "Key";
                ddlRating.DataBind();

                ddlTarget.DataSource = Braletro.Common.Dictionary.LinkTarget.Get();
                ddlTarget.DataTextField = "Value";
                ddlTarget.DataValueField = "Key";
                ddlTarget.DataBind();

                string CategoryID = Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty);
                if (ddlLinkCategory.Items.FindByValue(CategoryID) != null)
                {
                    // A DropDownList allows only one selected item, so the current selection (the
                    // first item after binding) is cleared before the match is selected. An
                    // unknown or missing CategoryID leaves the first category selected.
                    ddlLinkCategory.SelectedItem.Selected = false;
                    ddlLinkCategory.Items.FindByValue(CategoryID).Selected = true;
                }
            }

			// Runs on every request, so a postback with no categories also gets the alert script
			// and redirect.
			if (ddlLinkCategory.Items.Count < 1)
			{
				Response.Write("<script>alert(\"对不起，您还没有建立链接分类，不允许建立链接，页面将自动跳转到链接分类管理页面！\");location=\"./LinkCategoryManage.aspx\"</script>");
			}
		}

		protected void btSave_Click(object sender, EventArgs e)
		{
			try
			{
				BusinessRules.Link lBr = new BusinessRules.Link();
				int CategoryID = Convert.ToInt32(ddlLinkCategory.SelectedValue, 1, int.MaxValue, 0);
				short Rating = Convert.ToInt16(ddlRating.SelectedValue, (short)1, short.MaxValue, (short)0);
				// The rel value is read straight from the posted link_rel field, not from a server
				// control.
				string Rel = Caltenix.Web.Request.ReadParamsString("link_rel", string.Empty);
				
				lBr.Add(this.MyBlogData.ID, CategoryID, Rating, cbxVisible.Checked, tbName.Text, tbUrl.Text, ddlIcon.SelectedValue, tbImage.Text, ddlTarget.SelectedValue, tbDescription.Text, Rel, tbRssUrl.Text, tbNotes.Text);

				// Titles and Address are parallel arrays: each title goes with the address at the
				// same index.
				string[] Titles = new string[3];
				string[] Address = new string[3];
				Titles[0] = "返回链接管理";
				Address[0] = this.MyBloggerUrl + "/Plugins/RenteVex/Admin/Default" + this.ExtensionName;
				Titles[1] = "返回控制面板";
				Address[1] = this.MyBloggerUrl + "/Admin/Default" + this.ExtensionName;
				Titles[2] = "返回博客首页";
				Address[2] = this.MyBloggerUrl + "/Default" + this.ExtensionName;
				Handler.Succeed("添加链接成功！", Titles, Address);
			}
			catch (Exception Err)
			{
				Handler.Error("添加链接", CurrentUrl, CurrentUrl, Err);
			}
		}
		
	}

}
