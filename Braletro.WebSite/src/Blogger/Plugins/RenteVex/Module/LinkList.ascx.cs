/*
 * Sidebar module that lists links from the current blog. Its public properties come from the
 * module's configuration. When a link category is set, Page_Load takes the title, image flag and
 * list limit from that category instead. It then loads and binds the blog's links. As each row is
 * created, its Icon column is turned into an image tag for the template.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Blog.Web.ControlBase;
using Braletro.Blog.Plugins.RenteVex.BusinessRules;
using Braletro.Blog.Plugins.RenteVex.Entity;
using Braletro.Common;

namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Module
{
    public class LinkList : BloggerModule
    {
        protected Repeater rpLink;

        #region 自定义属性
        /// <summary>
        /// -1 means no particular category; only values above 0 trigger the category lookup.
        /// </summary>
        private int _LinkCategoryID = -1;
        public int LinkCategoryID
        {
            get { return _LinkCategoryID; }
            set { _LinkCategoryID = value; }
        }
        /// <summary>
        /// Passed as the last argument of the link query; replaced by the category's own limit when
        /// a category is set.
        /// </summary>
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
        #endregion

        #region 模块事件处理
        protected void Page_Load(object sender, EventArgs e)
        {
            // The default title applies only when none was configured; a chosen category's name
            // replaces it below.
            if (string.IsNullOrEmpty(base.Title)) { base.Title = "链接"; }

            if (LinkCategoryID > 0)
            {
                LinkCategory bolLinkCategory = new LinkCategory();
                bgLinkCategory LinkCategoryData = bolLinkCategory.LoadData(LinkCategoryID);
                if (LinkCategoryData != null)
                {
                    base.Title = LinkCategoryData.Name;
                    ShowImage = LinkCategoryData.ShowImages;
                    ListLimit = LinkCategoryData.ListLimit;
                }
            }

            Link bol = new Link();
            // The query is scoped to the host page's blog id, so the module lists only that blog's
            // links.
            DataSet LinkDataSet = bol.LoadDataSet(base.MyPage.MyBlogData.ID, LinkCategoryID, -1, ListLimit);

            rpLink.DataSource = LinkDataSet;
            rpLink.DataBind();
        }
        #endregion

        protected string IconHtml;
        /// <summary>
        /// IconHtml and MyLinkData are single fields rewritten for each row as it is created, so
        /// they hold the current row's values only.
        /// </summary>
        private DataRow MyLinkData;
        protected void rpLink_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                MyLinkData = ((DataRowView)e.Item.DataItem).Row;

                // Icon holds a file name under /Common/Images/Icon; e.g. "rss.gif" becomes an img
                // tag whose src is AppUrl plus that path. An empty value produces no tag.
                IconHtml = MyLinkData["Icon"].ToString();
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
