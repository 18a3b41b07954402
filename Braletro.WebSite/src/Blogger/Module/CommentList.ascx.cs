/*
 * Lists the normal comments on one content item, chosen by module type name, module ID and parent
 * ID, one page at a time. The hosting page sets those three properties before the control loads.
 * On the first request the control asks the Comment business rules for the total count to size the
 * pager and takes the page number from the request. It then binds that page's rows to the
 * repeater. As each repeater item is created, the row and an author link are written into
 * protected fields, so those fields only ever hold the values of the most recent item.
 */
#region Using Namespaces

using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Braletro.Common;
using Braletro.Public.BusinessRules;
using Braletro.Blog.Web.ControlBase;
using Caltenix.Web;
using Caltenix.DataType;

#endregion

namespace Braletro.WebSite.Blogger.Module
{
    public class CommentList : BloggerControl
    {
        /// <summary>
        /// Comments default to the article module type until the ModuleTypeName setter replaces it
        /// with another looked-up type.
        /// </summary>
        private ModuleType ModuleType = ModuleType.Get("Braletro.Article");
        private int _ModuleID = 0;
        private int _ParentID = 0;
        protected DataRow MyCommentData;
        protected string NowAuthorUrl = string.Empty;
        protected string AuthorHtml = string.Empty;
        protected Repeater rpComment;
        protected Wuqi.Webdiyer.AspNetPager Pager;

        /// <summary>
        /// 模块类型名称
        /// </summary>
        public string ModuleTypeName
        {
            get { return this.ModuleType.TypeName; }
            // Setting the name looks the type up with ModuleType.Get, while the getter reads
            // TypeName back from that looked-up object.
            set { this.ModuleType = ModuleType.Get(value); }
        }

        /// <summary>
        /// 内容模块ID
        /// </summary>
        public int ModuleID
        {
            get { return this._ModuleID; }
            set { this._ModuleID = value; }
        }

        /// <summary>
        /// 被评论的内容的ID
        /// </summary>
        public int ParentID
        {
            get { return this._ParentID; }
            set { this._ParentID = value; }
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding happens only on the first request, so a postback leaves the repeater and
            // pager as they were without querying again.
            if (!IsPostBack)
            {
                this.MyDataBind();
            }
        }

        /// <summary>
        /// My Data Bind
        /// </summary>
        protected void MyDataBind()
        {
            Comment MyBr = new Comment();

            // 分页
            this.Pager.RecordCount = MyBr.RecordCount(this.ModuleType.TypeName, this.ModuleID, this.ParentID);
            // The page number comes from the request parameter the pager itself uses in its URLs,
            // with an empty string when the parameter is absent.
            int iNewCurrentPageIndex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(this.Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);
            // The index is applied only when it is positive and differs from the pager's current
            // one; for example a requested page 3 while on page 1 moves the pager to 3.
            if (!(iNewCurrentPageIndex <= 0 || iNewCurrentPageIndex == this.Pager.CurrentPageIndex))
            {
                this.Pager.CurrentPageIndex = iNewCurrentPageIndex;
            }

            // The skip count is (page - 1) × page size, so page 3 with 10 per page skips 20 rows
            // and takes 10, and only comments of type Normal are fetched.
            this.rpComment.DataSource =
                MyBr.LoadDataSet(this.ModuleType.TypeName, this.ModuleID, this.ParentID, (short)CommentType.Normal, string.Empty, (this.Pager.CurrentPageIndex - 1) * this.Pager.PageSize, this.Pager.PageSize);
            this.rpComment.DataBind();        
        }

        /// <summary>
        /// Handles the ItemCreated event of the rpComment control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.RepeaterItemEventArgs"/> instance containing the event data.</param>
        protected void rpComment_ItemCreated(Object sender, RepeaterItemEventArgs e)
        {
            // Items without a data row, such as header, footer or items rebuilt without binding,
            // are skipped.
            if (e.Item.DataItem != null)
            {
                this.MyCommentData = ((DataRowView)(e.Item.DataItem)).Row;
                // A missing author name shows the anonymous label in place of a link.
                if (string.IsNullOrEmpty(this.MyCommentData["AuthorName"].ToString()))
                {
                    this.AuthorHtml = "匿名";
                }
                else
                {
                    // The name is HTML-encoded before it goes between the anchor tags.
                    string authorName = System.Web.HttpUtility.HtmlEncode(this.MyCommentData["AuthorName"].ToString());
                    if (!string.IsNullOrEmpty(this.MyCommentData["AuthorUrl"].ToString()))
                    {
                        this.NowAuthorUrl = this.MyCommentData["AuthorUrl"].ToString();
                        if (this.NowAuthorUrl.IndexOf("http") == 0)
                        {
                            this.AuthorHtml = "<a href=\"" + System.Web.HttpUtility.HtmlAttributeEncode(this.NowAuthorUrl) + "\">" + authorName + "</a>";
                        }
                        else
                        {
                            this.AuthorHtml = "<a href=\"http://" + System.Web.HttpUtility.HtmlAttributeEncode(this.NowAuthorUrl) + "\">" + authorName + "</a>";
                        }
                    }
                    else if (!string.IsNullOrEmpty(this.MyCommentData["AuthorMail"].ToString()))
                    {
                        this.AuthorHtml = "<a href=\"mailto:" + System.Web.HttpUtility.HtmlAttributeEncode(this.MyCommentData["AuthorMail"].ToString()) + "\">" + authorName + "</a>";
                    }
                    else
                    {
                        // With neither URL nor mail, the name still sits in an anchor pointing at
                        // "#".
                        this.AuthorHtml = "<a href=\"#\">" + authorName + "</a>";
                    }

                }
            }
        }
    }
}
