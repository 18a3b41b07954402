namespace Braletro.WebSite.Public.Member {
    
    
    /// <summary>
    /// GetPassword 的设计器生成类。
    /// </summary>
    public partial class GetPassword {
        
        protected global::System.Web.UI.HtmlControls.HtmlForm GetPassword_MainForm;
        
        protected global::System.Web.UI.WebControls.Panel plLoginName;
        
        protected global::System.Web.UI.WebControls.Button btLoginName;
        
        protected global::System.Web.UI.WebControls.Panel plQuestion;
        
        protected global::System.Web.UI.WebControls.Button btQuestion;
        
        protected global::System.Web.UI.WebControls.Panel plChangePassowrd;
        
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        
        protected global::System.Web.UI.WebControls.TextBox tbPasswordEnter;
        
        protected global::System.Web.UI.WebControls.Button btChangePassowrd;
    }
}
