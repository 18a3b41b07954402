namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
    public partial class PhotoView
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm MainForm;

        protected global::System.Web.UI.WebControls.TextBox tbGoPhotoNum;

        protected global::System.Web.UI.WebControls.Button btnGoPhoto;

        protected global::System.Web.UI.WebControls.PlaceHolder phCommentList;

        protected global::System.Web.UI.WebControls.PlaceHolder phCommentAdd;

        protected global::System.Web.UI.WebControls.PlaceHolder phSidebar;
    }
}
