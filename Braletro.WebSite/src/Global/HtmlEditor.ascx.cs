/*
 * Wraps an FCKeditor control as a user control. Text and Mode pass straight through to the
 * editor's Value and ToolbarSet, and Page_Load points the editor at its script files.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Braletro.Common;

namespace Braletro.WebSite.Global
{
    public class HtmlEditor : System.Web.UI.UserControl
    {
        protected FredCK.FCKeditorV2.FCKeditor MyEditor;

        /// <summary>
        /// 获取或设置编辑框内容
        /// </summary>
        public string Text
        {
            get { return MyEditor.Value; }
            set { MyEditor.Value = value; }
        }

        /// <summary>
        /// 获取或设置编辑框工具栏类型
        /// </summary>
        public string Mode
        {
            get { return MyEditor.ToolbarSet; }
            set { MyEditor.ToolbarSet = value; }
        }

        /// <summary>
        /// 页面装载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The path is joined to the configured AppSetting.AppUrl, so the editor's client files
            // resolve under that application root.
            MyEditor.BasePath = AppSetting.AppUrl + "/Global/Common/editor/FCKeditor/";
        }
    }
}
