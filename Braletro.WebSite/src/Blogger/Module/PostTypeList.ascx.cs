/*
 * A module that lists the article post types. The title defaults to a fixed text when the host
 * sets none, and the repeater is bound to the article type list on every load, postbacks included.
 */
using System;
using System.Web.UI.WebControls;

namespace Braletro.WebSite.Blogger.Module
{
    public partial class PostTypeList : Braletro.Blog.Web.ControlBase.BloggerModule
    {
        protected Repeater rpPostType;

        public string SeparatorTemplate
        {
            get { return _SeparatorTemplate; }
            set { _SeparatorTemplate = value; }
        }

        private string _SeparatorTemplate = "<br />";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Title)) { Title = "日志格式"; }
            rpPostType.DataSource = Braletro.Article.Common.ArticleType.LoadDataSet();
            rpPostType.DataBind();
        }
    }
}
