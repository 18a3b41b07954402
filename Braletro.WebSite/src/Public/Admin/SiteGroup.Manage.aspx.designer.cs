namespace Braletro.WebSite.Public.Admin {
    
    
    /// <summary>
    /// GroupManage 的设计器生成类。
    /// </summary>
    public partial class GroupManage {
        
        /// <summary>
        /// rpGroupList 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件中。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Repeater rpGroupList;
        
        /// <summary>
        /// Pager 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件中。
        /// </remarks>
        protected global::Wuqi.Webdiyer.AspNetPager Pager;
    }
}
