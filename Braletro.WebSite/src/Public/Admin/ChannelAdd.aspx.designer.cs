namespace Braletro.WebSite.Public.Admin
{
    public partial class ChannelAdd
    {
        protected global::System.Web.UI.WebControls.TextBox tbName;
        protected global::System.Web.UI.WebControls.TextBox tbDisplayName;
        protected global::System.Web.UI.WebControls.TextBox tbDescription;
        protected global::System.Web.UI.WebControls.CheckBox cbxVisible;
        protected global::System.Web.UI.WebControls.CheckBox cbxIsAggregated;
        protected global::System.Web.UI.WebControls.Button btSave;
    }
}
