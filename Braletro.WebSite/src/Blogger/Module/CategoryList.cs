/*
 * Sidebar module that lists the current blog's article categories in a repeater. Page_Load sets a
 * default title and binds the categories on every request. rpCategory_ItemCreated then fills
 * shared fields with the row and icon markup for each item as it is created.
 */
using System;
using System.Data;
using Braletro.Blog.Web.ControlBase;
using Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blogger.Module
{
    public class CategoryList : BloggerModule
    {
        public string SeparatorTemplate
        {
            get { return _SeparatorTemplate; }
            set
            { _SeparatorTemplate = value; }
        }
        /// <summary>
        /// Markup placed between entries; it defaults to a line break.
        /// </summary>
        private string _SeparatorTemplate = "<br />";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Title))
            {
                this.Title = "日志分类";
            }

            Category brCategory = new Category();

            DataSet ds = brCategory.LoadDataSet("Braletro.Article", this.MyPage.MyBlogData.ID, -1, 0, -1);
            rpCategory.DataSource = ds;
            rpCategory.DataBind();
        }

        protected System.Web.UI.WebControls.Repeater rpCategory;
        protected string IconHtml;

        protected DataRow MyCategoryData;
        protected void rpCategory_ItemCreated(Object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Items without a data item, such as headers and separators, leave the fields as the
            // last row set them.
            if (e.Item.DataItem != null)
            {
                MyCategoryData = ((DataRowView)e.Item.DataItem).Row;

                IconHtml = MyCategoryData["Icon"].ToString();
                // A stored file name such as x.png becomes an img tag under
                // AppUrl/Common/Images/Icon/, and an empty name yields no markup.
                if (!string.IsNullOrEmpty(IconHtml))
                {
                    IconHtml = "<img src=\"" + MyPage.AppUrl + "/Common/Images/Icon/" + IconHtml + "\" alt=\"\" class=\"Sidebar_Icon\" />";
                }
                else
                {
                    IconHtml = string.Empty;
                }
            }
        }
    }
}
