/*
 * Lists one page of comments for a module type, module ID and parent ID, and renders each
 * comment's author as HTML. On first load only, MyDataBind sizes the pager from the total count,
 * takes the requested page from the URL, loads just that page's rows and binds them to the
 * repeater. For each data item, rpComment_ItemCreated stores the row and builds AuthorHtml in
 * instance fields for the item's markup to read.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Blog.Web;
using Braletro.Blog.Web.ControlBase;
using Braletro.Common;
using Braletro.Public.BusinessRules;

namespace Braletro.WebSite.Blogger.Module
{
    public partial class CommentList : BloggerControl
    {
        /// <summary>
        /// Defaults to the type named Braletro.Article. The setter swaps in the ModuleType returned
        /// by ModuleType.Get, and that object's TypeName is what both queries receive.
        /// </summary>
        ModuleType ModuleType = ModuleType.Get("Braletro.Article");
        /// <summary>
        /// 模块类型
        /// </summary>
        public string ModuleTypeName
        {
            set { ModuleType = ModuleType.Get(value); }
            get { return ModuleType.TypeName; }
        }

        private int _ModuleID = 0;
        /// <summary>
        /// 模块ID
        /// </summary>
        public int ModuleID
        {
            set { _ModuleID = value; }
            get { return _ModuleID; }
        }

        private int _ParentID = 0;
        /// <summary>
        /// 父ID
        /// </summary>
        public int ParentID
        {
            set { _ParentID = value; }
            get { return _ParentID; }
        }

        protected string NowAuthorUrl = string.Empty;
        protected string AuthorHtml = string.Empty;
        protected DataRow MyCommentData;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                MyDataBind();
            }
        }

        protected void MyDataBind()
        {
            Braletro.Public.BusinessRules.Comment _Comment = new Braletro.Public.BusinessRules.Comment();
            Pager.RecordCount = _Comment.RecordCount(ModuleType.TypeName, ModuleID, ParentID);
            int PageIndex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);
            // A positive page index parsed from the URL overrides the pager's current page;
            // otherwise the pager keeps its own index.
            if (PageIndex > 0 && PageIndex != Pager.CurrentPageIndex) Pager.CurrentPageIndex = PageIndex;
            // Rows are fetched by offset and count. With a page size of 10 on page 3, the query
            // skips (3 - 1) * 10 = 20 rows and takes 10.
            rpComment.DataSource = _Comment.LoadDataSet(ModuleType.TypeName, ModuleID, ParentID, 2, string.Empty, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpComment.DataBind();
        }

        protected void rpComment_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items, and items rebuilt on postback, carry no
            // DataItem, so they leave the shared fields untouched.
            if (e.Item.DataItem != null)
            {
                MyCommentData = ((System.Data.DataRowView)e.Item.DataItem).Row;

                // Order of choice: no name gives the anonymous label; otherwise an author URL wins
                // over an e-mail address, and with neither the name links to #. Names are
                // HTML-encoded, and URLs and addresses are attribute-encoded.
                if (string.IsNullOrEmpty(MyCommentData["AuthorName"].ToString()))
                {
                    AuthorHtml = "匿名";
                }
                else
                {
                    if (!string.IsNullOrEmpty(MyCommentData["AuthorUrl"].ToString()))
                    {
                        NowAuthorUrl = MyCommentData["AuthorUrl"].ToString();
                        if (NowAuthorUrl.IndexOf("http") == 0)
                        {
                            this.AuthorHtml = "<a href=\"" + HttpUtility.HtmlAttributeEncode(NowAuthorUrl) + "\">" + HttpUtility.HtmlEncode(MyCommentData["AuthorName"].ToString()) + "</a>";
                        }
                        else
                        {
                            this.AuthorHtml = "<a href=\"http://" + HttpUtility.HtmlAttributeEncode(NowAuthorUrl) + "\">" + HttpUtility.HtmlEncode(MyCommentData["AuthorName"].ToString()) + "</a>";
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(MyCommentData["AuthorMail"].ToString()))
                        {
                            this.AuthorHtml = "<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(MyCommentData["AuthorMail"].ToString()) + "\">" + HttpUtility.HtmlEncode(MyCommentData["AuthorName"].ToString()) + "</a>";
                        }
                        else
                        {
                            this.AuthorHtml = "<a href=\"#\">" + HttpUtility.HtmlEncode(MyCommentData["AuthorName"].ToString()) + "</a>";
                        }
                    }
                }
            }
        }
    }
}
