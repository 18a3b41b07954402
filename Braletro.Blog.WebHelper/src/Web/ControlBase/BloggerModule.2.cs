/*
 * Adds three text settings to the Blogger-bound control: a title, a header template and a footer
 * template. Each starts as an empty string, and the setters store any assigned value unchanged,
 * null included.
 */
namespace Braletro.Blog.Web.ControlBase
{
    public class BloggerModule : BloggerControl
    {
        private string _Title = string.Empty;
        public string Title
        {
            set { this._Title = value; }
            get { return this._Title; }
        }

        private string _HeaderTemplate = string.Empty;
        public string HeaderTemplate
        {
            set { this._HeaderTemplate = value; }
            get { return this._HeaderTemplate; }
        }

        private string _FooterTemplate = string.Empty;

        public string FooterTemplate
        {
            get { return this._FooterTemplate; }
            set { this._FooterTemplate = value; }
        }
    }
}
