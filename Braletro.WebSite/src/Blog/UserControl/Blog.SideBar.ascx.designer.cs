namespace Braletro.WebSite.Blog.UserControl {
    
    
    /// <summary>
    /// SideBar 的设计器生成类。
    /// </summary>
    public partial class SideBar {
        
        protected global::System.Web.UI.WebControls.Repeater rpNewBlog;
        
        protected global::System.Web.UI.WebControls.Repeater rphvBlog;
        
        protected global::System.Web.UI.WebControls.Repeater rphpBlog;
        
        protected global::System.Web.UI.WebControls.Repeater rphcBlog;
    }
}
