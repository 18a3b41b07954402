namespace Braletro.WebSite.Public.Admin
{
    public partial class ChannelDelete
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlMoveToChannel;
        protected global::System.Web.UI.WebControls.Button btDelete;
    }
}
