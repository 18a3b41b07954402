/*
 * Blogger admin page based on BloggerAdmin whose Page_Load does nothing, so the page adds no logic
 * of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Braletro.WebSite.Blogger.Admin
{
	/// <summary>
	/// 子目录列表
	/// </summary>
	public class FilesManage : Braletro.Blog.Web.PageBase.BloggerAdmin
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}
}
}
