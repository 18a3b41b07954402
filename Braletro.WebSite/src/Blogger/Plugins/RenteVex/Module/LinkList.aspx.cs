/*
 * Sidebar module that lists the current blog's links from the RenteVex plugin. Its public
 * properties hold the module settings and their defaults. Page_Load may replace the title, image
 * flag and limit with those of a link category, then binds the links to rpLink. rpLink_ItemCreated
 * builds icon markup for each item into the shared IconHtml field that the item template reads.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.DataType;
using Braletro.Blog.Plugins.RenteVex.Entity;
using Braletro.Blog.Web.ControlBase;
using Braletro.Common;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Module
{
    public class LinkList : Braletro.Blog.Web.ControlBase.BloggerModule
    {
        public int LinkCategoryID
        {
            get
            {
                return _LinkCategoryID;
            }
            set
            {
                _LinkCategoryID = value;
            }
        }
        public int ListLimit
        {
            get
            {
                return _ListLimit;
            }
            set
            {
                _ListLimit = value;
            }
        }
        public int RepeatColumns
        {
            get
            {
                return _RepeatColumns;
            }
            set
            {
                _RepeatColumns = value;
            }
        }
        public bool ShowImage
        {
            get
            {
                return _ShowImage;
            }
            set
            {
                _ShowImage = value;
            }
        }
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

        /// <summary>
        /// These defaults apply when the module is configured without the matching settings:
        /// category -1, 20 links, one column, no images, and a line break between items.
        /// </summary>
        private bool _ShowImage = false;
        private int _LinkCategoryID = -1;
        private int _ListLimit = 20;
        private int _RepeatColumns = 1;
        private string _SeparatorTemplate = "<br />";
        protected string IconHtml;
        private DataRow MyLinkData;
        protected Repeater rpLink;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Title))
            {
                Title = "链接";
            }
            // A category is looked up only for positive IDs. If it exists, its name, ShowImages
            // and ListLimit replace the module's own settings. For example, a module set to 20
            // links placed in a category with ListLimit 5 passes 5 to LoadDataSet.
            if (LinkCategoryID > 0)
            {
                Braletro.Blog.Plugins.RenteVex.BusinessRules.LinkCategory mybus = new Braletro.Blog.Plugins.RenteVex.BusinessRules.LinkCategory();
                bgLinkCategory mydata = mybus.LoadData(LinkCategoryID);
                if (mydata != null)
                {
                    Title = mydata.Name;
                    ShowImage = mydata.ShowImages;
                    ListLimit = mydata.ListLimit;
                }
            }

            Braletro.Blog.Plugins.RenteVex.BusinessRules.Link mybus1 = new Braletro.Blog.Plugins.RenteVex.BusinessRules.Link();
            // MyPage, inherited from BloggerModule, must already have MyBlogData loaded, since the
            // query is scoped to that blog's ID.
            rpLink.DataSource = mybus1.LoadDataSet(MyPage.MyBlogData.ID, LinkCategoryID, -1, ListLimit);
            rpLink.DataBind();
        }
        protected void rpLink_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is set only while the repeater is being data-bound. For items rebuilt from
            // view state it is null, and IconHtml keeps its previous value.
            if (e.Item.DataItem != null)
            {
                MyLinkData = ((DataRowView)e.Item.DataItem).Row;
                // With icon "rss.gif" and AppUrl "/blog", the result is an img tag whose src is
                // "/blog/Common/Images/Icon/rss.gif". IconHtml and MyLinkData are overwritten for
                // each item, so the template must read them while that item is being bound.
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
