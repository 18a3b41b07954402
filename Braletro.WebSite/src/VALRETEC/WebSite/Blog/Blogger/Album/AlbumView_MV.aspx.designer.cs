namespace VALRETEC.WebSite.Blog.Blogger.Album
{
    public partial class AlbumView_MV
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;

        protected global::System.Web.UI.WebControls.PlaceHolder phSidebar;
    }
}
