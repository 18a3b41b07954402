namespace Braletro.WebSite.Blogger.Plugins.RenteVex.Admin {
    
    
    /// <summary>
    /// LinkCategoryEdit 的设计器生成类。
    /// </summary>
    public partial class LinkCategoryEdit {
        
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;
        
        protected global::System.Web.UI.WebControls.DropDownList ddlIcon;
        
        protected global::System.Web.UI.WebControls.TextBox tbName;
        
        protected global::System.Web.UI.WebControls.CheckBox cbxShowImages;
        
        protected global::System.Web.UI.WebControls.CheckBox cbxShowDescription;
        
        protected global::System.Web.UI.WebControls.CheckBox cbxShowRating;
        
        protected global::System.Web.UI.WebControls.CheckBox cbxShowUpdated;
        
        protected global::System.Web.UI.WebControls.DropDownList ddlSortOrder;
        
        protected global::System.Web.UI.WebControls.CheckBox cbxSortAsc;
        
        protected global::System.Web.UI.WebControls.TextBox tbListLimit;
        
        protected global::System.Web.UI.WebControls.Button btSave;
    }
}
