/*
 * Shows the current blog's referer records one page at a time and lets the owner delete the
 * checked ones or clear them all. Page_Load binds the first page and loads the total record count
 * only on the first request. Pager_PageChanged rebinds with the stored count. Both delete handlers
 * call the Referers business rules, then hand over to Handler.Succeed with three return links, or
 * to Handler.Error if an exception is raised.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Blog.Web;
using Braletro.Blog.Web.ControlBase;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Blog.Web.PageBase;
using Braletro.Blog.BusinessRules;

namespace Braletro.WebSite.Blogger.Admin
{
    public partial class ReferersManage : BloggerAdmin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set on every request, postbacks included, so the title is there whatever event
            // handler runs next.
            MyTitle = "评论管理";
            if (!IsPostBack)
            {
                // Passing true loads the total record count before the first page is fetched, so
                // the pager knows how many pages exist.
                MyDataBind(true);
            }
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        protected void MyDataBind(bool ReloadRecordCount)
        {
            // When ReloadRecordCount is false, the pager's RecordCount is left as it was, so only
            // the rows of the requested page are fetched again.
            Braletro.Blog.BusinessRules.Referers brReferer = new Braletro.Blog.BusinessRules.Referers();
            if (ReloadRecordCount)
            {
                Pager.RecordCount = brReferer.RecordCount(MyBlogData.ID);
            }
            // The offset comes from the one-based page index: page 3 with PageSize 10 gives (3 -
            // 1) * 10 = 20, so 10 rows starting at row 20 are loaded.
            rpReferers.DataSource = brReferer.LoadDataSet(MyBlogData.ID,
                                                         (Pager.CurrentPageIndex - 1) * Pager.PageSize, Pager.PageSize);
            rpReferers.DataBind();
        }

        protected void Pager_PageChanged(object src, EventArgs e)
        {
            // Only the page index changed, so the record count is kept rather than queried again.
            MyDataBind(false);
        }

        protected void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                string _string = string.Empty;
                
                foreach (RepeaterItem _RepeaterItem in rpReferers.Items)
                {
                    // A row counts only if it has a cbxSelect checkbox that is checked and an lbID
                    // label that holds its record id.
                    if (_RepeaterItem.FindControl("cbxSelect") != null && ((CheckBox)_RepeaterItem.FindControl("cbxSelect")).Checked)
                    {
                        if (_RepeaterItem.FindControl("lbID") != null)
                        {
                            _string +=((Label)_RepeaterItem.FindControl("lbID")).Text+",";
                        }
                    }
                }
                // For example, rows 5 and 9 checked build "5,9,", which trims to "5,9" and splits
                // into ["5", "9"].
                _string = _string.TrimEnd(',');
                // The parts are converted with the arguments 1, Int32.MaxValue and 0, and the
                // resulting int array is what Delete receives.
                int[] _ints = Caltenix.DataType.Convert.ToInt32(_string.Split(','), 1, Int32.MaxValue, 0);
                Braletro.Blog.BusinessRules.Referers _Referers = new Braletro.Blog.BusinessRules.Referers();
                _Referers.Delete(_ints);
                // Titles and URLs are matched by index, and each link is built from MyBloggerUrl
                // plus ExtensionName.
                string[] _Title ={"返回引用管理", "返回控制面板", "返回博客首页"};
                string[] _Url ={MyBloggerUrl+"/Admin/ReferersManage" + ExtensionName, MyBloggerUrl+"/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName};
                Handler.Succeed("删除引用数据成功！", _Title, _Url);
            }
            catch (Exception _Exception)
            {
                // CurrentUrl is passed for both URL arguments.
                Handler.Error("删除引用数据", CurrentUrl, CurrentUrl, _Exception);
            }
        }

        protected void btClean_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Blog.BusinessRules.Referers _Referers = new Braletro.Blog.BusinessRules.Referers();
                // Removes every referer of the current blog by its ID, without looking at which
                // rows are checked.
                _Referers.DeleteAll(MyBlogData.ID);
                string[] _Title = { "返回引用管理", "返回控制面板", "返回博客首页" };
                string[] _Url = { MyBloggerUrl+"/Admin/ReferersManage" + ExtensionName, MyBloggerUrl+"/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName };
                Handler.Succeed("清除所有引用数据成功！", _Title, _Url);
            }
            catch (Exception _Exception)
            {
                Handler.Error("清除引用数据", CurrentUrl, CurrentUrl, _Exception);
            }
        }
    }
}
