/*
 * Admin page that confirms and carries out the deletion of stored files. On the first request it
 * reads Action, where only "delete" is accepted, and a comma-separated FilesID list, rejects an
 * empty or bad list, and binds the matching file rows to a repeater. While each row is created,
 * the owner of that row is loaded for the markup. On postback the button handler gathers the
 * ticked row IDs, checks permission 96, deletes those files and shows a success page with two
 * return links.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.DataType;
using Braletro.Public.Entity;
using Braletro.Public.BusinessRules;
using ASPNET.WebControls;
using Caltenix.Web;
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Public.Web.PageBase;
using Braletro.Common.Web;
using Braletro.Common.Web.Mvc;

namespace Braletro.WebSite.Public.Admin
{
    public class FilesOperation : Braletro.Public.Web.PageBase.PublicAdmin
    {
        /// <summary>
        /// Reused for every repeater row to look up that row's owner by MemberID.
        /// </summary>
        protected Member brMember = new Member();
        public string ActionText;
        /// <summary>
        /// These hold the member and data row for the row currently being created; they are
        /// overwritten for each row, so they only describe that row.
        /// </summary>
        protected pbMember  MyMember;
        protected DataRow drMyData;
        protected Repeater rpFilesList;
        protected Button btEnter;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                // Lower-cased so any casing of "delete" matches; a missing parameter becomes empty
                // and falls to the error branch.
                string Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();

                switch (Action)
                {
                    case "delete":
                        this.MyTitle = "删除文件";
                        this.ActionText = "删除";
                        // Adds a browser confirm dialog, so the button posts back only if the user
                        // agrees.
                        this.btEnter.Attributes.Add("onclick", "return confirm('您是否确定要删除这些文件吗？');");
                        break;
                    default:
                        Handler.Error("会员管理", CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("未知的操作请求！"));
                        return;
                }

                string FilesID = Caltenix.Web.Request.ReadParamsString("FilesID", string.Empty);
                // Each part is converted with bounds 1..Int32.MaxValue and default 0; the next
                // check treats any 0 in the result as a bad list, so one bad part rejects the
                // whole request.
                int[] lngFilesID = Caltenix.DataType.Convert.ToInt32(FilesID.Split(','), 1, Int32.MaxValue, 0);
                if (lngFilesID.Length < 1 || Array.IndexOf(lngFilesID, 0) >= 0)
                {
                    Handler.Error(MyTitle, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("FilesID错误！"));
                    return;
                }

                Braletro.Public.BusinessRules.Files brFiles = new Files();
                // Only the requested IDs are listed; the admin then picks among them with the row
                // checkboxes.
                this.rpFilesList.DataSource = brFiles.LoadDataSet(lngFilesID);
                this.rpFilesList.DataBind();
            }
        }

        protected void rpMemberList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is set only during data binding, so when rows are rebuilt from view state
            // on postback this block is skipped.
            if (e.Item.DataItem != null)
            {
                this.drMyData = ((DataRowView)e.Item.DataItem).Row;
                this.MyMember = brMember.LoadData((int)this.drMyData["MemberID"]);
                // Falls back to an empty member when LoadData returns null, so the row markup
                // still has an object to read.
                if (this.MyMember == null) this.MyMember = new pbMember();
            }
        }

        protected void btEnter_Click(object sender, EventArgs e)
        {
            try
            {
                // Action is read again from the request because the value from the first request
                // is not kept for the postback.
                string Action = Caltenix.Web.Request.ReadParamsString("Action", string.Empty).ToLower();

                string strIDs = "";
                foreach (RepeaterItem ri in this.rpFilesList.Items)
                {
                    // Only rows with a ticked cbxSelect and an lbID label contribute; for example,
                    // ticking rows labelled 3 and 8 builds "3,8,", which the trim below turns into
                    // "3,8".
                    if (ri.FindControl("cbxSelect") != null && ((CheckBox)ri.FindControl("cbxSelect")).Checked)
                    {
                        if (ri.FindControl("lbID") != null)
                        {
                            strIDs += ((Label)ri.FindControl("lbID")).Text + ",";
                        }
                    }
                }

                strIDs = strIDs.TrimEnd(',');
                // When nothing is ticked the string is empty, so an error is shown and no delete
                // call is made.
                if (strIDs.Length == 0)
                {
                    Handler.Error(MyTitle, CurrentUrl, CurrentUrl, new Exception("请选择要操作的文件！"));
                    return;
                }
                string[] ID = strIDs.Split(',');

                int[] lngIDs = Caltenix.DataType.Convert.ToInt32(ID, 1, Int32.MaxValue, -1);

                Braletro.Public.BusinessRules.Files brFiles = new Files();
                switch (Action)
                {
                    case "delete":
                        this.MyTitle = "删除文件";
                        //权限检查
                        MemberGroup mg = new MemberGroup();
                        // Permission 96 is checked only here, at the moment of deletion; it is
                        // separate from the check for viewing the list.
                        bool[] power = mg.PowerCheck(AdminMember.MemberGroupID, 96);
                        if (power[0] == false)
                        {
                            Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(96));
                            return;
                        }

                        brFiles.Delete(lngIDs);
                        break;
                    default:
                        Handler.Error("Trackback" + ActionText, CurrentUrl, Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : RedirectUrl, new Exception("未知的操作请求！"));
                        return;
                }

                // ReturnText and ReturnUrl are parallel arrays, so each caption pairs with the URL
                // at the same index.
                string[] ReturnText = new string[] { "返回文件管理", "返回公共框架管理首页" };
                string[] ReturnUrl = new string[] { AppUrl + "/Admin/Files/FilesManage" + ExtensionName, AppUrl + "/Admin/Default" + ExtensionName };

                Handler.Succeed(MyTitle + "成功!", ReturnText, ReturnUrl);
            }
            catch (Exception Exp)
            {
                // Any exception from conversion, the permission check or the delete ends here,
                // with the current page given as the way back.
                Handler.Error(MyTitle, CurrentUrl, CurrentUrl, Exp);
                return;
            }
        }
    }
}
