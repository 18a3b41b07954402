/*
 * Shows a sidebar list of the current blog's links through a repeater. Page_Load sets the title
 * and display settings, replacing them from a stored link category when LinkCategoryID is
 * positive, then loads up to ListLimit rows and binds them. Binding raises rpLink_ItemCreated for
 * each item, which fills the shared MyLinkData and IconHtml fields from that item's row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.Web;
using Braletro.Blog.Plugins.RenteVex.BusinessRules;

namespace Braletro.WebSite.Blog.Blogger.Plugins.RenteVex.Module
{
    public class LinkList : Braletro.Blog.Web.ControlBase.BloggerModule
    {
        protected Repeater rpLink;

        /// <summary>
        /// Defaults to -1, which skips the category lookup but is still passed to the link query as
        /// the category argument.
        /// </summary>
        private int _LinkCategoryID = -1;
        public int LinkCategoryID
        {
            get { return _LinkCategoryID; }
            set { _LinkCategoryID = value; }
        }

        private int _ListLimit = 20;
        public int ListLimit
        {
            get { return _ListLimit; }
            set { _ListLimit = value; }
        }

        private int _RepeatColumns = 1;
        public int RepeatColumns
        {
            get { return _RepeatColumns; }
            set { _RepeatColumns = value; }
        }

        private bool _ShowImage = false;
        public bool ShowImage
        {
            get { return _ShowImage; }
            set { _ShowImage = value; }
        }

        private string _SeparatorTemplate = "<br />";
        public string SeparatorTemplate
        {
            get { return _SeparatorTemplate; }
            set { _SeparatorTemplate = value; }
        }

        protected string IconHtml;

        private DataRow MyLinkData;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Title))
            {
                Title = "链接";
            }

            Braletro.Blog.Plugins.RenteVex.BusinessRules.LinkCategory MyLinkCategory;
            Braletro.Blog.Plugins.RenteVex.Entity.bgLinkCategory MyItemData;
            // Only a positive ID is looked up; if no category comes back, the values already set
            // on the module stay in effect.
            if (LinkCategoryID > 0)
            {
                MyLinkCategory = new Braletro.Blog.Plugins.RenteVex.BusinessRules.LinkCategory();
                MyItemData = MyLinkCategory.LoadData(LinkCategoryID);
                if (MyItemData != null)
                {
                    Title = MyItemData.Name;
                    ShowImage = MyItemData.ShowImages;
                    ListLimit = MyItemData.ListLimit;
                }
            }

            Braletro.Blog.Plugins.RenteVex.BusinessRules.Link MyLink = new Braletro.Blog.Plugins.RenteVex.BusinessRules.Link();
            // ListLimit is read after the category override, so a category with a limit of 10 caps
            // the list at 10 instead of the default 20.
            DataSet ds = MyLink.LoadDataSet(MyPage.MyBlogData.ID, LinkCategoryID, -1, ListLimit);
            rpLink.DataSource = ds;
            rpLink.DataBind();
        }

        protected void rpLink_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // Header and separator items carry no data item, so for them both fields keep the
            // previous row's values.
            if (e.Item.DataItem != null)
            {
                MyLinkData = ((DataRowView)e.Item.DataItem).Row;

                IconHtml = MyLinkData["Icon"].ToString();
                // A non-empty icon value becomes an img tag pointing into the application's shared
                // icon folder; an empty value gives no markup.
                if (!string.IsNullOrEmpty(IconHtml))
                {
                    IconHtml = "<img src=\"" + MyPage.AppUrl + "/Global/Common/Images/Icon/"
                        + IconHtml + "\" alt=\"\" class=\"Sidebar_Icon\" />";
                }
                else
                {
                    IconHtml = string.Empty;
                }
            }
        }
    }
}
