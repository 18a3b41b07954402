namespace Braletro.WebSite.Public.Member {
    
    
    /// <summary>
    /// Member 的设计器生成类。
    /// </summary>
    public partial class Member {
        
        protected global::System.Web.UI.WebControls.ContentPlaceHolder cphHead;
        
        protected global::System.Web.UI.WebControls.Repeater rpSiteNav;
        
        protected global::System.Web.UI.WebControls.Panel plGuest;
        
        protected global::System.Web.UI.WebControls.Panel plMember;
        
        protected global::System.Web.UI.WebControls.ContentPlaceHolder cphMain;
    }
}
