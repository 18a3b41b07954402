// Stands in for the outside pager control Wuqi.Webdiyer.AspNetPager, which no package registry serves.
// Written from its callers in the site: only the members they use.
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    public delegate void PageChangedEventHandler(object src, PageChangedEventArgs e);

    public class PageChangedEventArgs : EventArgs
    {
        private readonly int newPageIndex;

        public PageChangedEventArgs(int newPageIndex)
        {
            this.newPageIndex = newPageIndex;
        }

        public int NewPageIndex
        {
            get { return newPageIndex; }
        }
    }

    /// <summary>
    /// Renders first/prev/page numbers/next/last links. Without UrlPageIndexName the links post back and
    /// PageChanged is raised (CurrentPageIndex already holds the new index); with it they are plain GET links
    /// carrying ?UrlPageIndexName=n.
    /// </summary>
    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        public event PageChangedEventHandler PageChanged;

        public AspNetPager() : base(HtmlTextWriterTag.Div)
        {
        }

        public int PageSize
        {
            get { object o = ViewState["PageSize"]; return o == null ? 10 : (int)o; }
            set { ViewState["PageSize"] = value; }
        }

        /// <summary>1-based.</summary>
        public int CurrentPageIndex
        {
            get { object o = ViewState["CurrentPageIndex"]; return o == null ? 1 : (int)o; }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        public int RecordCount
        {
            get { object o = ViewState["RecordCount"]; return o == null ? 0 : (int)o; }
            set { ViewState["RecordCount"] = value; }
        }

        public string UrlPageIndexName
        {
            get { object o = ViewState["UrlPageIndexName"]; return o == null ? String.Empty : (string)o; }
            set { ViewState["UrlPageIndexName"] = value; }
        }

        private int PageCount
        {
            get { return PageSize > 0 ? Math.Max(1, (RecordCount + PageSize - 1) / PageSize) : 1; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (UrlPageIndexName.Length > 0)
            {
                int n;
                if (Int32.TryParse(Page.Request.QueryString[UrlPageIndexName], out n) && n > 0)
                    CurrentPageIndex = n;
            }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            int n;
            if (!Int32.TryParse(eventArgument, out n)) return;
            n = Math.Max(1, Math.Min(n, PageCount));
            CurrentPageIndex = n;
            if (PageChanged != null)
                PageChanged(this, new PageChangedEventArgs(n));
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int count = PageCount;
            int current = Math.Max(1, Math.Min(CurrentPageIndex, count));
            int first = Math.Max(1, current - 5);
            int last = Math.Min(count, first + 9);
            first = Math.Max(1, last - 9);

            RenderLink(writer, "首页", 1, current > 1);
            RenderLink(writer, "上一页", current - 1, current > 1);
            for (int i = first; i <= last; i++)
                RenderLink(writer, i.ToString(), i, i != current);
            RenderLink(writer, "下一页", current + 1, current < count);
            RenderLink(writer, "尾页", count, current < count);
        }

        private void RenderLink(HtmlTextWriter writer, string text, int page, bool enabled)
        {
            if (enabled)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, PageUrl(page));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
            }
            else
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
            }
            writer.Write(HttpUtility.HtmlEncode(text));
            writer.RenderEndTag();
            writer.Write(" ");
        }

        private string PageUrl(int page)
        {
            if (UrlPageIndexName.Length == 0)
                return Page.ClientScript.GetPostBackClientHyperlink(this, page.ToString());

            string url = Page.Request.RawUrl;
            int q = url.IndexOf('?');
            StringBuilder sb = new StringBuilder(q < 0 ? url : url.Substring(0, q));
            sb.Append('?');
            if (q >= 0)
            {
                foreach (string pair in url.Substring(q + 1).Split('&'))
                {
                    if (pair.Length == 0) continue;
                    string key = HttpUtility.UrlDecode(pair.Split('=')[0]);
                    if (String.Equals(key, UrlPageIndexName, StringComparison.OrdinalIgnoreCase)) continue;
                    sb.Append(pair).Append('&');
                }
            }
            sb.Append(HttpUtility.UrlEncode(UrlPageIndexName)).Append('=').Append(page);
            return sb.ToString();
        }
    }
}
