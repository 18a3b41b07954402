namespace Braletro.WebSite.Public.Files {
    
    
    /// <summary>
    /// FilesViewInline 的设计器生成类。
    /// </summary>
    public partial class FilesViewInline {
        
        protected global::System.Web.UI.WebControls.Repeater rpFilesList;
    }
}
