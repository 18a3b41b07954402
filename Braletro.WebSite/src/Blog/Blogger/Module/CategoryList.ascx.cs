/*
 * Renders the current blog's article categories as a sidebar list. Page_Load sets a default title
 * when none is configured and binds the repeater, and rpCategory_ItemCreated fills IconHtml and
 * MyCategoryData for each row as it is created, so the item template reads values that belong to
 * that row while it binds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Braletro.Blog.Web.ControlBase;

using Braletro.Blog.BusinessRules;
using Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blog.Blogger.Module
{
    public class CategoryList : BloggerModule
    {
        /// <summary>
        /// Defaults to a line break; markup can override it through the public property.
        /// </summary>
        private string _SeparatorTemplate = "<br />";
        public string SeparatorTemplate
        {
            get
            {
                return _SeparatorTemplate;
            }
            set
            {
                _SeparatorTemplate = value;
            }
        }
        protected string IconHtml;
        protected DataRow MyCategoryData;
        protected System.Web.UI.WebControls.Repeater rpCategory;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The title is filled in only when none was set, so a title given in markup is kept.
            if (string.IsNullOrEmpty(this.Title))
            {
                this.Title = "日志分类";
            }

            Braletro.Public.BusinessRules.Category MyCategory = new Braletro.Public.BusinessRules.Category();

            DataSet MyCategoryDataSet = MyCategory.LoadDataSet("Braletro.Blog.Article", MyPage.MyBlogData.ID, -1, 0, -1);
            this.rpCategory.DataSource = MyCategoryDataSet;
            this.rpCategory.DataBind();
        }
        /// <summary>
        /// Runs once per created item, before that item is data-bound, so the shared fields are
        /// overwritten row by row and are valid only during that row's binding.
        /// </summary>
        protected void rpCategory_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null for items rebuilt from view state and for header or footer items,
            // so the icon is computed only while binding real rows.
            if (e.Item.DataItem != null)
            {
                MyCategoryData = ((DataRowView)e.Item.DataItem).Row;
                this.IconHtml = MyCategoryData["Icon"].ToString();
                // An icon file name such as "a.gif" becomes an img tag whose source is AppUrl
                // followed by "/Global/Common/Images/Icon/a.gif"; an empty name produces no
                // markup.
                if (!string.IsNullOrEmpty(this.IconHtml))
                {
                    this.IconHtml = "<img src=\"" + MyPage.AppUrl + "/Global/Common/Images/Icon/" + this.IconHtml + "\" alt=\"\" class=\"Sidebar_Icon\" />";
                }
                else
                {
                    this.IconHtml = string.Empty;
                }

            }
        }
    }
}
