namespace Braletro.WebSite.Public.Admin {
    
    
    /// <summary>
    /// RegWordEdit 的设计器生成类。
    /// </summary>
    public partial class RegWordEdit {
        
        protected global::System.Web.UI.WebControls.TextBox MyHtmlEditor;
        
        protected global::System.Web.UI.WebControls.Button btSave;
    }
}
