/*
 * Edits one link category of the current blog. On the first request it reads CategoryID from the
 * request and loads the record. It then fills an icon dropdown with a client-side preview and
 * copies the stored settings into the form. Saving reads the ID again, then reloads and rechecks
 * the record before updating. This way the existence and ownership check against MyBlogData runs
 * on both the display request and the save request. The result goes to Handler.Succeed or
 * Handler.Error, each with return links.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

using Braletro.Blog.Web.PageBase;//公共页面基类
using Braletro.Common.Web;

using Caltenix.DataType;
using Braletro.Blog.Plugins.RenteVex.Entity;
using Braletro.Blog.Plugins.RenteVex.BusinessRules;
using Caltenix;
using Braletro.Common;
using Braletro.Common.Exception;
using Caltenix.Web;

namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Admin
{
    public partial class LinkCategoryEdit : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "链接分类管理";
            if (!IsPostBack)
            {
                // The ID of the category to edit is read from the request on each request that
                // needs it.
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID",string.Empty), 1, int.MaxValue,0);//获取要编辑的对象ID
                LinkCategory bLink = new LinkCategory();
                Braletro.Blog.Plugins.RenteVex.Entity.bgLinkCategory LinkData = bLink.LoadData(CategoryID);
                // A missing category and one owned by another blog get the same error, so changing
                // the ID in the URL does not open another blog's category.
                if (LinkData == null || LinkData.BlogID != MyBlogData.ID)
                {
                    Handler.Error("编辑链接分类", CurrentUrl, CurrentUrl, new Exception("编辑的链接分类不存在"));
                    return;
                }

                // Client script: a non-empty choice sets the preview image's src to AppUrl +
                // /Common/Images/Icon/ + the value and shows it; the empty choice hides it. The
                // markup must contain an image named LinkIconPreview.
                ddlIcon.Attributes.Add("onchange", "if(this.value!=''){document.images['LinkIconPreview'].src='" + AppUrl + "/Common/Images/Icon/'+this.value;document.images['LinkIconPreview'].style.display=''}else{document.images['LinkIconPreview'].style.display='none'}");
                ddlIcon.DataSource = Braletro.Common.Dictionary.Icon.Get();
                ddlIcon.DataTextField = "Key";
                ddlIcon.DataValueField = "Value";
                ddlIcon.DataBind();
                // This item is inserted after DataBind because binding replaces the list items.
                // Its empty value stands for no icon and drives the hide branch of the preview
                // script.
                ddlIcon.Items.Insert(0, new ListItem("无图标", ""));


                // The current item is deselected first, since a DropDownList with two selected
                // items throws on render. If the stored icon is not in the list, the inserted
                // first item stays selected.
                if (ddlIcon.Items.FindByValue(LinkData.Icon) != null)
                {
                    ddlIcon.SelectedItem.Selected = false;
                    ddlIcon.Items.FindByValue(LinkData.Icon).Selected = true;
                }
                tbName.Text = LinkData.Name;
                cbxShowImages.Checked = LinkData.ShowImages;
                cbxShowDescription.Checked = LinkData.ShowDescription;
                cbxShowRating.Checked = LinkData.ShowRating;
                cbxShowUpdated.Checked = LinkData.ShowUpdated;
                // The same deselect-then-select step is used for the sort field; an unknown stored
                // value leaves the dropdown's default.
                if (ddlSortOrder.Items.FindByValue(LinkData.SortOrder) != null)
                {
                    ddlSortOrder.SelectedItem.Selected = false;
                    ddlSortOrder.Items.FindByValue(LinkData.SortOrder).Selected = true;
                }
                cbxSortAsc.Checked = LinkData.SortAsc;
                // The numeric limit is shown as text and converted back to a short on save.
                tbListLimit.Text = LinkData.ListLimit.ToString();
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                //编辑的分类
                int CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID",string.Empty), 1, int.MaxValue, 0);//获取要编辑的对象ID

                LinkCategory bLink = new LinkCategory();
                Braletro.Blog.Plugins.RenteVex.Entity.bgLinkCategory LinkData = bLink.LoadData(CategoryID);
                // The load-time check is repeated here because the postback carries the CategoryID
                // in the request again.
                if (LinkData == null || LinkData.BlogID != MyBlogData.ID)
                    throw new Exception("编辑的链接分类不存在");
                short ListLimit = Caltenix.DataType.Convert.ToInt16(tbListLimit.Text, 0, 32767, 0);
                // Every form field is written back in one Update call, including unchanged ones.
                // Succeed then offers links to category management, the control panel and the blog
                // home.
                bLink.Update(CategoryID, tbName.Text, cbxShowImages.Checked, cbxShowDescription.Checked, cbxShowRating.Checked, cbxShowUpdated.Checked, cbxSortAsc.Checked, ddlSortOrder.SelectedValue, ddlIcon.SelectedValue, ListLimit);
                Handler.Succeed("编辑链接分类成功！", new string[] { "返回链接分类管理", "返回控制面板", "返回博客首页" }, new string[] { MyBloggerUrl + "/Plugins/RenteVex/Admin/LinkCategoryManage" + ExtensionName, MyBloggerUrl + "/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName });
            }
            catch (Exception ex)
            {
                // Any failure, including the ownership exception thrown above, goes to the error
                // page with a link back to this URL.
                Handler.Error("编辑链接分类", CurrentUrl, CurrentUrl, ex);
            }
        }
    }
}
