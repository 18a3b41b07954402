namespace Braletro.WebSite.Blogger.Admin.GuestBook {
    
    
    /// <summary>
    /// GuestBookManage 的设计器生成类。
    /// </summary>
    public partial class GuestBookManage {
        
        /// <summary>
        /// MainForm 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件中。
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;
        
        /// <summary>
        /// ddlState 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件中。
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        
        /// <summary>
        /// tbAuthorName 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件中。
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox tbAuthorName;
        
        /// <summary>
        /// btSelectData 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件中。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button btSelectData;
        
        /// <summary>
        /// rpGuestBook 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件中。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Repeater rpGuestBook;
        
        /// <summary>
        /// Pager 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件中。
        /// </remarks>
        protected global::Wuqi.Webdiyer.AspNetPager Pager;
        
        /// <summary>
        /// btDelete 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件中。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button btDelete;
    }
}
