/*
 * Creates a photo album from a blogger's control panel. Page_Load checks the member's group
 * against permission 23, then on the first request fills the channel drop-down and the view-status
 * radio list and sets their defaults. btSave_Click reads those choices together with the title,
 * description and password boxes and adds the album under base.MyBlogData.ID. It then shows a
 * success page with three return links, and errors during saving go to Handler.Error.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Caltenix.Web;
using Braletro.Common.Web;
using Braletro.Blog.Web.PageBase;
using Braletro.Common.Exception;
using Braletro.Common.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Album.Common;
using Braletro.Album.Entity;
using Braletro.Album.BusinessRules;
using System.Data.Common;
using Braletro.Common.Layout;

namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
    public partial class AlbumAdd : BloggerAdmin
    {
        #region 页面加载事件过程
        /// <summary>
        /// 功能：页面加载事件过程，在这里可以全局处理一些事务
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "创建相册";
            MemberGroup bllMemberGroup = new MemberGroup();
            int iGroupID = base.Member.MemberGroupID;
            bool[] bFlag = bllMemberGroup.PowerCheck(iGroupID, 23);
            if (!bFlag[0])
            {
                //没有访问权限
                Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, new PowerCheck(23));
                // Returning here leaves both lists unbound for a member without the permission.
                return;
            }

            // The lists are bound only on the first request; on postback their items and the
            // user's selections are restored, and btSave_Click reads them.
            if (!IsPostBack)
            {
                #region 加载栏目列表
                //加载栏目列表
                Channel bllChannel = new Channel();
                ddlChannel.DataSource = bllChannel.LoadDataSet((short)1, (short)(-1), -1, -1);
                ddlChannel.DataTextField = "DisplayName";
                ddlChannel.DataValueField = "ID";
                ddlChannel.DataBind();
                // Preselects the blog's own channel only when that ID is among the loaded
                // channels; otherwise the drop-down shows its first item.
                if (ddlChannel.Items.FindByValue(base.MyBlogData.ChannelID.ToString()) != null)
                {
                    ddlChannel.Items.FindByValue(base.MyBlogData.ChannelID.ToString()).Selected = true;
                }
                #endregion

                #region 相册访问状态
                rblViewStatus.DataSource = Dictionary.AlbumViewStatus.Get();
                rblViewStatus.DataValueField = "Key";
                rblViewStatus.DataTextField = "Value";
                rblViewStatus.DataBind();
                // Value "2" is selected when present; if it is missing, no view-status item is
                // selected and SelectedValue is empty at save time.
                if (rblViewStatus.Items.FindByValue(2.ToString()) != null)
                {
                    rblViewStatus.Items.FindByValue(2.ToString()).Selected = true;
                }
                // Each option gets an onclick that calls the client-side ShowViewStatus function,
                // so clicking a status runs it in the browser.
                for (int i = 0; i < rblViewStatus.Items.Count; i++)
                {
                    rblViewStatus.Items[i].Attributes.Add("onclick", "ShowViewStatus()");
                }
                #endregion
            }
        }
        #endregion

        #region 保存事件
        /// <summary>
        /// 功能：保存
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Album.BusinessRules.Album bllAlbum = new Braletro.Album.BusinessRules.Album();
                int iChannelID = Caltenix.DataType.Convert.ToInt32(ddlChannel.SelectedValue, 0, int.MaxValue, 0);
                // The last argument, 2, is the same value preselected on first load.
                short sViewStatus = Caltenix.DataType.Convert.ToInt16(rblViewStatus.SelectedValue, (short)1, (short)5, (short)2);
                bllAlbum.Add(base.MyBlogData.ID, iChannelID, tbTitle.Text, tbDescription.Text, string.Empty, tbPassword.Text, sViewStatus);
                // Each index pairs a title with a URL under MyBloggerUrl; for example, with
                // ".aspx", index 0 is MyBloggerUrl + "/Admin/Album/AlbumManage.aspx".
                string[] sTitle = new string[3];
                string[] sUrl = new string[3];
                sTitle[0] = "返回相册管理";
                sUrl[0] = base.MyBloggerUrl + "/Admin/Album/AlbumManage" + base.ExtensionName;
                sTitle[1] = "返回控制面板";
                sUrl[1] = base.MyBloggerUrl + "/Admin/Default" + base.ExtensionName;
                sTitle[2] = "返回博客首页";
                sUrl[2] = base.MyBloggerUrl + "/Default" + base.ExtensionName;
                Handler.Succeed(base.MyTitle + "成功！", sTitle, sUrl);
            }
            catch (Exception ex)
            {
                // Both URL arguments are CurrentUrl, pointing back at this form rather than at
                // RedirectUrl.
                Handler.Error(base.MyTitle, base.CurrentUrl, base.CurrentUrl, ex);
            }
        }
        #endregion
    }
}
