/*
 * Layout admin page for a blog: after a permission check, the first request fills a grid with the
 * blog's layout rows, using the global rows under ID 0 when the blog has none, and fills
 * drop-downs with the available modules and positions. Postbacks skip all loading.
 */
#region 调用命名空间
using System;
using System.Data;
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
using Braletro.Public.Web.ServerControl;
using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.BusinessRules.WebPart;
using Braletro.Public.Entity;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
#endregion

namespace Braletro.WebSite.Blogger.Admin {
  public class wp_Default : BloggerAdmin {
    protected HtmlForm MainForm;
    protected DropDownList ddlModule;
    protected DropDownList ddlLayout;
    protected Button Button1;
    protected GridView GridView1;

    protected void Page_Load(object sender, EventArgs e) {
      // Only the first element of the returned array decides access; without it the error handler
      // runs and the method returns before any data is loaded.
      bool[] isPower = new MemberGroup().PowerCheck(Member.MemberGroupID, (int)MyEnum.PowerBit.Blog_Layout);

      if (!isPower[0]) {
        Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Common.Exception.PowerCheck((int)MyEnum.PowerBit.Blog_Layout));
        return;
      }

      if (!IsPostBack) {
        //版面
        Layout brLayout = new Layout();
        // The RenteVex plugin page's LayoutLoad reads layouts under this same page key, so both
        // pages see the same rows.
        DataSet dsLayout = brLayout.LoadDataSet(MyBlogData.ID, "Braletro.WebSite.Blogger.Default");
        //若私有不存在，则读取全局
        if (dsLayout.Tables[0].Rows.Count < 1) {
          dsLayout = brLayout.LoadDataSet(0, "Braletro.WebSite.Blogger.Default");
        }
        GridView1.DataSource = dsLayout;
        GridView1.DataBind();

        //模块
        Braletro.Public.BusinessRules.WebPart.Module brModule = new Braletro.Public.BusinessRules.WebPart.Module();
        ddlModule.DataSource = brModule.LoadDataSet();
        // Each module's DisplayName is shown and its ID becomes the option value.
        ddlModule.DataTextField = "DisplayName";
        ddlModule.DataValueField = "ID";
        ddlModule.DataBind();

        //位置
        Place brPlace = new Place();
        // Positions are fetched for the same page key as the layouts above.
        ddlLayout.DataSource = brPlace.LoadDataSet("Braletro.WebSite.Blogger.Default");
        ddlLayout.DataTextField = "DisplayName";
        ddlLayout.DataValueField = "ID";
        ddlLayout.DataBind();
      }
    }
  }
}
