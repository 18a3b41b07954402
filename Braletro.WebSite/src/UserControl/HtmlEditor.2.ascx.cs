/*
 * Wraps an FCKeditor control: it exposes the editor's value, toolbar set and client ID, and
 * chooses the editor's script folder from the configured editor type.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using FredCK;

using Braletro.Blog.Web.PageBase;

namespace Braletro.WebSite.UserControl
{
    public partial class HtmlEditor : System.Web.UI.UserControl
    {
        public string Text
        {
            get { return MyEditor.Value; }
            set { MyEditor.Value = value; }
        }

        public string Mode
        {
            get { return MyEditor.ToolbarSet; }
            set { MyEditor.ToolbarSet = value; }
        }

        public string ClientID
        {
            get { return MyEditor.ClientID; }
        }

        /// <summary>
        /// Defaults to SimpleFCK and is replaced by the blog's own setting when the control sits on
        /// a Blogger page.
        /// </summary>
        public string EditorType = "SimpleFCK";

        protected Braletro.Blog.Web.PageBase.Blogger MyPage;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only a Blogger page carries MyBlogData, so other pages keep the public EditorType
            // value.
            if (Page is Braletro.Blog.Web.PageBase.Blogger)
            {
                MyPage = (Braletro.Blog.Web.PageBase.Blogger)Page;
                EditorType = MyPage.MyBlogData.Editor;
            }

            // Any other editor type leaves BasePath unchanged.
            if (EditorType == "FCKeditor")
            {
                MyEditor.BasePath = "~/Common/editor/FCKeditor/";
            }
            else if (EditorType == "SimpleFCK")
            {
                MyEditor.BasePath = "~/Common/editor/SimpleFCK/";
            }
        }
    }
}
