// Stands in for the outside HTML editor control FredCK.FCKeditorV2.FCKeditor, which no package registry serves.
// Written from its callers in the site: a plain <textarea> whose Value round-trips across postbacks.
using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FredCK.FCKeditorV2
{
    public class FCKeditor : WebControl, IPostBackDataHandler
    {
        public FCKeditor() : base(HtmlTextWriterTag.Textarea)
        {
        }

        public string Value
        {
            get { object o = ViewState["Value"]; return o == null ? String.Empty : (string)o; }
            set { ViewState["Value"] = value; }
        }

        /// <summary>Kept as set; the textarea has no toolbar.</summary>
        public string ToolbarSet
        {
            get { object o = ViewState["ToolbarSet"]; return o == null ? "Default" : (string)o; }
            set { ViewState["ToolbarSet"] = value; }
        }

        /// <summary>Kept as set; the textarea loads no editor scripts.</summary>
        public string BasePath
        {
            get { object o = ViewState["BasePath"]; return o == null ? String.Empty : (string)o; }
            set { ViewState["BasePath"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Rows, "20");
            writer.AddAttribute(HtmlTextWriterAttribute.Cols, "80");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write(HttpUtility.HtmlEncode(Value));
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Value) return false;
            Value = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }
}
