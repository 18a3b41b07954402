/*
 * Admin page listing uploaded files, filtered by parent, category and member IDs typed into text
 * boxes, with paging and bulk delete. Access requires PowerCheck to pass for bit 96, otherwise the
 * error handler runs and nothing is bound. The first load sets the admin page size and binds with
 * a fresh count; the search button returns to page 1 and recounts, while a page change rebinds
 * without recounting. Deletion collects the checked rows' IDs and hands them to another page by
 * redirect.
 */
#region µ÷ÓÃÃüÃû¿Õ¼ä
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
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Wuqi.Webdiyer;
using Caltenix.DataType;
#endregion

namespace Braletro.WebSite.Public.Admin
{
  public class FilesManage : Braletro.Public.Web.PageBase.PublicAdmin
  {
    protected DropDownList ddlSysType;
    protected TextBox tbParentID;
    protected TextBox tbCategoryID;
    protected TextBox tbMemberID;
    protected Button btSelectData;
    protected Repeater rpFilesList;
    protected AspNetPager Pager;
    protected Button Button1;

    protected void Page_Load(object sender, EventArgs e)
    {
      MyTitle = "上传文件管理";
      bool[] isPower = new MemberGroup().PowerCheck(AdminMember.MemberGroupID, 96);

      if (!isPower[0])
      {
        Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Common.Exception.PowerCheck(96));
        return;
      }

      if (!IsPostBack)
      {
        Pager.PageSize = Braletro.Common.AppSetting.AdminDataPageSize;
        MyDataBind(true);
      }
    }

    protected void btSelectData_Click(object sender, EventArgs e)
    {
      // Returning to page 1 keeps a new filter from landing on a page past its smaller result set.
      Pager.CurrentPageIndex = 1;
      MyDataBind(true);
    }

    #region ·ÖÒ³

    protected void Pager_PageChanged(Object src, EventArgs e)
    {
      MyDataBind(false);
    }

    protected void MyDataBind(bool ReloadRecordCount)
    {
      Braletro.Public.BusinessRules.Files brFiles = new Braletro.Public.BusinessRules.Files();
      // Text that does not convert within 1 to int.MaxValue gives -1 for that filter, passed as is
      // to both the count and the query.
      int ParentID = Caltenix.DataType.Convert.ToInt32(tbParentID.Text, 1, int.MaxValue, -1);
      int CategoryID = Caltenix.DataType.Convert.ToInt32(tbCategoryID.Text, 1, int.MaxValue, -1);
      int MemberID = Caltenix.DataType.Convert.ToInt32(tbMemberID.Text, 1, int.MaxValue, -1);

      //¼ÆËã¼Ç¼×ÜÊý
      if (ReloadRecordCount)
      {
        // Page changes pass false and reuse the RecordCount already on the pager.
        Pager.RecordCount = brFiles.RecordCount(ParentID, CategoryID, MemberID);
      }

      //ÊµÏÖSQL·ÖÒ³
      rpFilesList.DataSource = brFiles.LoadDataSet(ParentID, CategoryID, MemberID, (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);

      rpFilesList.DataBind();
    }
    #endregion

    protected Braletro.Public.BusinessRules.Member brMember = new Braletro.Public.BusinessRules.Member();

    protected void rpMemberList_ItemCreated(Object sender, RepeaterItemEventArgs e)
    {
      if (e.Item.DataItem != null)
      {
        // Only items with a data row get a member; an empty pbMember is used when the MemberID
        // loads nothing, so MyMember is not null for that item.
        drMyData = ((DataRowView)(e.Item.DataItem)).Row;

        MyMember = brMember.LoadData((int)drMyData["MemberID"]);
        if (MyMember == null)
        {
          MyMember = new Braletro.Public.Entity.pbMember();
        }
      }
    }
    protected pbMember MyMember;
    protected DataRow drMyData;

    protected void btDelete_Click(object sender, EventArgs e)
    {
      string DeleteID = string.Empty;
      foreach (RepeaterItem item in rpFilesList.Items)
      {
        if (item.FindControl("cbxSelect") != null && ((CheckBox)item.FindControl("cbxSelect")).Checked)
        {
          if (item.FindControl("lbID") != null)
          {
            DeleteID += ((Label)item.FindControl("lbID")).Text + ",";
          }
        }
      }

      // Checked items with IDs 5 and 9 build "5,9,", trimmed here to "5,9"; with nothing checked
      // FilesID is sent empty.
      DeleteID = DeleteID.TrimEnd(new char[] { ',' });

      Response.Redirect("/Admin/Files/FilesOperation"+ExtensionName+"?Action=Delete&FilesID=" + DeleteID);
    }
  }
}
