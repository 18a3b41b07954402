/*
 * Lists blogs one page at a time, optionally filtered by a Keyword request parameter: Page_Load
 * reads it, then MyDataBind counts the matches, selects the requested page and binds that slice to
 * the repeater on every request, postbacks included.
 */
#region 调用命名空间
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Caltenix.IO;
using Wuqi.Webdiyer;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Common;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
#endregion

namespace Braletro.WebSite.Blog
{
  public class BlogList : Braletro.Blog.Web.PageBase.Blog
  {
    protected HtmlForm BlogList_MainForm;
    protected Repeater rpBlogList;
    protected AspNetPager Pager;

    protected string Keyword = string.Empty;
    protected string KeywordNote = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {     
      MyTitle = "博客列表";

      Keyword = Caltenix.Web.Request.ReadParamsString("Keyword", string.Empty);
      // KeywordNote stays empty when no keyword is given.
      if (!string.IsNullOrEmpty(Keyword))
      {
        KeywordNote = "，标题中包含关键字：" + Keyword;
      }

      MyDataBind();
    }

    protected void MyDataBind()
    {
      Braletro.Blog.BusinessRules.Blog brBlog = new Braletro.Blog.BusinessRules.Blog();
      // The count and LoadDataSet get identical filter arguments so the pager's pages line up with
      // the rows returned.
      Pager.RecordCount = brBlog.RecordCount(-1, -1, (short)1, Keyword, false);

      // Without a usable page parameter the result is 0, so the test below leaves the pager's
      // current index alone.
      int pageindex = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString(Pager.UrlPageIndexName, string.Empty), 1, int.MaxValue, 0);
      if (pageindex > 0 && pageindex != Pager.CurrentPageIndex)
      {
        Pager.CurrentPageIndex = pageindex;
      }

      // Page 3 with PageSize 10 skips 20 rows and takes 10.
      rpBlogList.DataSource = brBlog.LoadDataSet(-1, -1, (short)1, Keyword, false, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);


      rpBlogList.DataBind();

    }
  }
}
