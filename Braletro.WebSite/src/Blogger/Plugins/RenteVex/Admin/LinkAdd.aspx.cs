/*
 * Admin page that adds a link to the current blog. On the first load, Page_Load fills the category
 * list with this blog's categories, fills the icon, rating and target lists from shared
 * dictionaries, and preselects a category named in the request. On every load it sends the user to
 * category management when no category exists. btSave_Click collects the form values, passes them
 * to the Link business rule and shows a success page with navigation choices, or reports any
 * exception through the error handler.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Admin
{
	/// <summary>
	///		链接添加 的摘要说明。
	/// </summary>
	public class LinkAdd : Braletro.Blog.Web.PageBase.BloggerAdmin
	{
		protected HtmlForm MainForm;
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

		#region 事件处理
		protected void Page_Load(object sender, System.EventArgs e)
		{
			this.MyTitle="添加链接";
			
			if(!this.IsPostBack)
				{
					//显示该主人的链接分类
					Braletro.Blog.Plugins.RenteVex.BusinessRules.LinkCategory br=new Braletro.Blog.Plugins.RenteVex.BusinessRules.LinkCategory();
					this.ddlLinkCategory.DataSource=br.LoadDataSet(this.MyBlogData.ID);
					this.ddlLinkCategory.DataTextField="Name";
					this.ddlLinkCategory.DataValueField="ID";
					this.ddlLinkCategory.DataBind();
					//图标绑定事件
					this.ddlIcon.Attributes.Add("onchange","if(this.value!=''){document.images['LinkIconPreview'].src='"+this.AppUrl+"/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
					//读取图标列表
						this.ddlIcon.DataSource=Braletro.Common.Dictionary.Icon.Get();
						// Icon items show the dictionary key and post its value, which the
						// onchange script adds to the icon image folder path to preview the icon;
						// the rating and target lists below map the other way round.
						this.ddlIcon.DataTextField="Key";
						this.ddlIcon.DataValueField="Value";
						this.ddlIcon.DataBind();
						// The empty-valued first item lets the user choose no icon, and the
						// onchange script hides the preview for it.
						this.ddlIcon.Items.Insert(0,new ListItem("无图标",""));
					//读取喜好级别列表
						this.ddlRating.DataSource=Braletro.Common.Dictionary.Rating.Get();
						this.ddlRating.DataTextField="Value";
						this.ddlRating.DataValueField="Key";
						this.ddlRating.DataBind();
					//读取打开方式列表
						this.ddlTarget.DataSource=Braletro.Common.Dictionary.LinkTarget.Get();
						this.ddlTarget.DataTextField="Value";
						this.ddlTarget.DataValueField="Key";
						this.ddlTarget.DataBind();
					//选中当前链接
						string CategoryID=Caltenix.Web.Request.ReadParamsString("CategoryID",string.Empty);
					// The current selection is cleared first because a DropDownList raises an
					// error when more than one item is selected. An unknown or missing CategoryID
					// leaves the default selection in place.
					if(this.ddlLinkCategory.Items.FindByValue(CategoryID)!=null)
						{
							this.ddlLinkCategory.SelectedItem.Selected=false;
							this.ddlLinkCategory.Items.FindByValue(CategoryID).Selected=true;
						}
                    }
				
			// This check also runs on postbacks, where the list still holds the items restored
			// from the first load.
			if(this.ddlLinkCategory.Items.Count<1)
				{
					this.Response.Write("<script>alert(\"对不起，您还没有建立链接分类，不允许建立链接，页面将自动跳转到链接分类管理页面！\");location=\"./LinkCategoryManage.aspx\"</script>");
                    }
		}
		#endregion

		#region 按钮事件处理
		protected void btSave_Click(object sender, System.EventArgs e)
		{
			try
			{
					Braletro.Blog.Plugins.RenteVex.BusinessRules.Link br=new Braletro.Blog.Plugins.RenteVex.BusinessRules.Link();
					//分类
					int CategoryID=Caltenix.DataType.Convert.ToInt32(this.ddlLinkCategory.SelectedValue,1,int.MaxValue,0);
					//评价
					short Rating=Caltenix.DataType.Convert.ToInt16(this.ddlRating.SelectedValue,(short)1,short.MaxValue,(short)0);
					//rel属性
					string rel=Caltenix.Web.Request.ReadParamsString("link_rel",string.Empty);
				// The rel value comes from the raw link_rel request field rather than a server
				// control; all other values are read straight from the form controls.
				int NewID=br.Add(this.MyBlogData.ID,CategoryID,Rating,this.cbxVisible.Checked,this.tbName.Text,this.tbUrl.Text,this.ddlIcon.SelectedValue,this.tbImage.Text,this.ddlTarget.SelectedValue,this.tbDescription.Text,rel,this.tbRssUrl.Text,this.tbNotes.Text);
					// Action and ActionUrl are parallel arrays: the label at each index goes with
					// the URL at the same index, so both must be changed together.
					string[] Action={"返回链接管理","返回控制面板","返回博客首页"};
					string[] ActionUrl={this.MyBloggerUrl+"/Plugins/RenteVex/Admin/Default"+this.ExtensionName,this.MyBloggerUrl+"/Admin/Default"+this.ExtensionName,this.MyBloggerUrl+"/Default"+this.ExtensionName};
				Braletro.Common.Web.Handler.Succeed("添加链接成功！",Action,ActionUrl);
                    }
			catch(Exception ex)
				{
					// Any failure, including one from br.Add, is reported with the current URL
					// passed for both location arguments.
					Braletro.Common.Web.Handler.Error("添加链接",this.CurrentUrl,this.CurrentUrl,ex);
                    }
		}
    }
    #endregion
}
