namespace VALRETEC.WebSite.Blog.Blogger.Module {
    
    
    /// <summary>
    /// PhotoInfo 的设计器生成类。
    /// </summary>
    public partial class PhotoInfo {
        
        protected global::System.Web.UI.WebControls.Repeater rpTags;
    }
}
