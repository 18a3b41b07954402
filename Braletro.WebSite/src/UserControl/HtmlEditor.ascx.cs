/*
 * User control wrapping an FCKeditor instance. Pages read and write its HTML through Text and
 * choose its toolbar set through Mode, and both properties pass straight through to the editor.
 * Page_Load points the editor at its script folder.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Braletro.Blog.Web.ControlBase;
using Braletro.Public.BusinessRules;
using Braletro.Blog.BusinessRules;
using Braletro.Common;
using FredCK.FCKeditorV2;

namespace Braletro.WebSite.UserControl
{
    public class HtmlEditor : System.Web.UI.UserControl
    {
        #region 属性

        public String Text
        {
            get
            {
                return MyEditor.Value;
            }
            set
            {
                MyEditor.Value = value;
            }
        }
        public String Mode
        {
            get
            {
                return MyEditor.ToolbarSet;
            }
            set
            {
                MyEditor.ToolbarSet=value;
            }
        }

        #endregion

        #region 临时变量

        protected FCKeditor MyEditor;

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // BasePath is set on every load, postbacks included, so the editor always resolves its
            // files from this application-relative folder.
            MyEditor.BasePath = "~/Common/editor/FCKeditor/";
        }
    }
}
