/*
 * Sidebar module that lists all post types in a repeater, giving itself a default title when none
 * was set.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Braletro.Blog.Web.ControlBase;
using Braletro.Blog.Article.BusinessRules;

using Braletro.Blog.BusinessRules;
using Braletro.Blog.Common;

namespace Braletro.WebSite.Blog.Blogger.Module
{
    public class PostTypeList : BloggerModule
    {
        protected System.Web.UI.WebControls.Repeater rpPostType;

        /// <summary>
        /// Defaults to a line break tag and can be replaced through SeparatorTemplate.
        /// </summary>
        private string _SeparatorTemplate = "<br />";
        public string SeparatorTemplate
        {
            get
            {
                return _SeparatorTemplate;
            }
            set
            {
                _SeparatorTemplate = value;
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only an empty title is replaced, so a title set on the control wins.
            if (string.IsNullOrEmpty(this.Title))
            {
                this.Title = "日志格式";
            }

            // Loaded and bound on every request, postbacks included; the call takes no blog, so
            // each blog shows the same list.
            DataSet MyDataSet = Braletro.Blog.Article.Common.PostType.LoadDataSet();
            this.rpPostType.DataSource = MyDataSet;
            this.rpPostType.DataBind();
        }
    }
}
