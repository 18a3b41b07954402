/*
 * Shows and edits the properties of one photo in the current blogger's admin area. On every
 * request Page_Load checks the edit permission, reads PhotoID from the request, loads PhotoData
 * and stops with an error unless the photo belongs to MyBlogData. Only the first request fills the
 * controls. Each button handler then changes one property through brPhoto and reports any failure
 * as a JavaScript alert in its own UpdatePanel. Handlers that change a value copy it into
 * PhotoData before rebuilding their control, and ViewState keeps the display texts (album,
 * channel, view status, description) between postbacks.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Braletro.Common.Web;
using Braletro.Common.Store;
using Braletro.Common.Exception;
using Braletro.Public.BusinessRules;
using Braletro.Blog.BusinessRules;
using Braletro.Album.BusinessRules;

namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
    /// <summary>
    /// 编辑/属性 视图
    /// </summary>
    public class PhotoEdit : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected HtmlForm MainForm;
        protected ScriptManager ScriptManager1;
        protected UpdateProgress UpdateProgress1;
        protected UpdatePanel NavUpdatePanel;
        protected UpdatePanel TitleUpdatePanel;
        protected TextBox tbTitle;
        protected Button btSaveTitle;
        protected UpdatePanel ViewStatusUpdatePanel;
        protected RadioButtonList rblViewStatus;
        protected TextBox tbPassword;
        protected Button btUpdateViewStatus;
        protected UpdatePanel DescriptionUpdatePanel;
        protected TextBox tbDescription;
        protected Button btUpdateDescription;
        protected TextBox tbGoPhotoNum;
        protected Button btnGoPhoto;
        protected UpdatePanel AlbumIDUpdatePanel;
        protected DropDownList ddlAlbumID;
        protected Button btUpdateAlbumID;
        protected UpdatePanel ChannelIDUpdatePanel;
        protected DropDownList ddlChannelID;
        protected Button btUpdateChannelID;
        protected UpdatePanel OtherInfoUpdatePanel;
        protected ImageButton imgDeletePhoto;
        protected ImageButton imgSetCover;
        protected UpdatePanel TagsUpdatePanel;
        protected Repeater rpTags;
        protected TextBox tbTag;
        protected Button btnAddTag;

        /// <summary>
        /// Business-rule object shared by the load step and most handlers; imgSetCover_Click and
        /// imgDeletePhoto_Click create their own local instance instead.
        /// </summary>
        protected Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();
        /// <summary>
        /// Parsed again from the request parameter on every request, including postbacks, so each
        /// handler acts on the photo named in the URL.
        /// </summary>
        protected int PhotoID;
        /// <summary>
        /// Loaded fresh in Page_Load on every request; event handlers run after Page_Load, so they
        /// always find it set and already checked for ownership.
        /// </summary>
        protected Braletro.Album.Entity.Photo PhotoData;

        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "查看/编辑相片属性";
            //权限验证
            bool[] PConfirm = new MemberGroup().PowerCheck(Member.MemberGroupID, new int[] { (int)PowerType.Blog_Photo_Edit });
            // PowerCheck returns one flag per requested power, and only one power is requested, so
            // index 0 is its result.
            if (!PConfirm[0])
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck((int)PowerType.Blog_Photo_Edit));
                return;
            }
            PhotoID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PhotoID"), 1, int.MaxValue, 0);
            PhotoData = brPhoto.LoadData(PhotoID);
            // Rejects both a missing photo and a photo owned by another blog, so no handler below
            // can touch another blog's photo.
            if (PhotoData == null || PhotoData.BlogID != MyBlogData.ID)
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Exception("相片不存在!"));
                return;
            }
            // Fills controls only on the first request; on postbacks the controls keep their
            // posted values and the handlers rebuild what they change.
            if (!IsPostBack)
            {
                //绑定数据
                BuildAlbumSelect(true);
                BuildChannelSelect(true);
                BuildViewStatus(true);
                tbTitle.Text = PhotoData.Title;
                tbDescription.Text = PhotoData.Description;
                // Holds the text shown for the description; BuildPhotoDescriptionDisplay replaces
                // an empty value with a placeholder.
                ViewState["PhotoDescriptionDisplay"] = PhotoData.Description;
                BuildPhotoDescriptionDisplay();
                //标签
                string[] Tags = PhotoData.Tags.Split(',');
                if (Tags.Length > 1 || Tags.Length == 1 && !string.IsNullOrEmpty(Tags[0]))
                {
                    rpTags.DataSource = Tags;
                    rpTags.DataBind();
                }
            }
        }

        /// <summary>
        /// 创建相册下拉列表
        /// </summary>
        /// <param name="ReadAllData">是否读取全部数据,false则只更新选择状态</param>
        protected void BuildAlbumSelect(bool ReadAllData)
        {
            // With false the list items posted back are reused and only the selection is set again
            // to match PhotoData.
            if (ReadAllData)
            {
                ddlAlbumID.DataSource = new Braletro.Album.BusinessRules.Album().LoadDataSet(MyBlogData.ID, -1, -1);
                ddlAlbumID.DataTextField = "Title";
                ddlAlbumID.DataValueField = "ID";
                ddlAlbumID.DataBind();
            }
            // If the photo's album is not in the list, the selection and both ViewState entries
            // stay as they were.
            if (ddlAlbumID.Items.FindByValue(PhotoData.AlbumID.ToString()) != null)
            {
                // A DropDownList throws when more than one item is selected, so the current item
                // is cleared before the match is marked. SelectedItem is not null here because the
                // list has at least the matched item.
                ddlAlbumID.SelectedItem.Selected = false;
                ddlAlbumID.Items.FindByValue(PhotoData.AlbumID.ToString()).Selected = true;
                // Saves the chosen album's value and title for display after later postbacks.
                ViewState["AlbumID"] = ddlAlbumID.SelectedItem.Value;
                ViewState["AlbumTitle"] = ddlAlbumID.SelectedItem.Text;
            }
        }

        /// <summary>
        /// 创建频道下拉列表
        /// </summary>
        /// <param name="ReadAllData">是否读取全部数据,false则只更新选择状态</param>
        protected void BuildChannelSelect(bool ReadAllData)
        {
            if (ReadAllData)
            {
                ddlChannelID.DataSource = new Braletro.Public.BusinessRules.Channel().LoadDataSet(-1, -1, -1, -1);
                ddlChannelID.DataTextField = "DisplayName";
                ddlChannelID.DataValueField = "ID";
                ddlChannelID.DataBind();
            }
            // Same selection sync as in BuildAlbumSelect, but only the channel's display name is
            // kept in ViewState.
            if (ddlChannelID.Items.FindByValue(PhotoData.ChannelID.ToString()) != null)
            {
                ddlChannelID.SelectedItem.Selected = false;
                ddlChannelID.Items.FindByValue(PhotoData.ChannelID.ToString()).Selected = true;
                ViewState["ChannelDisplayName"] = ddlChannelID.SelectedItem.Text;
            }
        }

        /// <summary>
        /// 创建访问状态单选按纽列表
        /// </summary>
        protected void BuildViewStatus(bool ReadAllData)
        {
            // Maps ViewStatus codes 1 to 5 to display text; any other value shows the same text as
            // 2.
            switch (PhotoData.ViewStatus)
            {
                case 1:
                    ViewState["ViewStatusDisplay"] = "密码保护"; break;
                case 2:
                    ViewState["ViewStatusDisplay"] = "任何人可见"; break;
                case 3:
                    ViewState["ViewStatusDisplay"] = "会员可见"; break;
                case 4:
                    ViewState["ViewStatusDisplay"] = "好友可见"; break;
                case 5:
                    ViewState["ViewStatusDisplay"] = "私人相片"; break;
                default:
                    ViewState["ViewStatusDisplay"] = "任何人可见"; break;
            }
            // The list is bound again on every call whatever ReadAllData is, which clears the old
            // selection, so the matching item is selected again below.
            rblViewStatus.DataSource = Braletro.Album.Common.Dictionary.PhotoViewStatus.Get();
            rblViewStatus.DataValueField = "Key";
            rblViewStatus.DataTextField = "Value";
            rblViewStatus.DataBind();
            if (rblViewStatus.Items.FindByValue(PhotoData.ViewStatus.ToString()) != null)
            {
                rblViewStatus.Items.FindByValue(PhotoData.ViewStatus.ToString()).Selected = true;
            }
            // Each radio item calls the client-side ShowViewStatus when clicked.
            for (int i = 0; i < rblViewStatus.Items.Count; i++)
            {
                rblViewStatus.Items[i].Attributes.Add("onclick", "ShowViewStatus()");
            }
            // The password box is emptied on each rebuild, so it never shows a value after a
            // postback.
            tbPassword.Text = string.Empty;
        }

        /// <summary>
        /// 创建相片说明显示状态
        /// </summary>
        protected void BuildPhotoDescriptionDisplay()
        {
            // Covers both a missing entry and an empty description.
            if (ViewState["PhotoDescriptionDisplay"] == null || ViewState["PhotoDescriptionDisplay"].ToString() == string.Empty)
            {
                ViewState["PhotoDescriptionDisplay"] = "单击可添加说明...";
            }
        }

        /// <summary>
        /// 更新所属相册
        /// </summary>
        protected void btUpdateAlbumID_Click(object sender, EventArgs e)
        {
            try
            {
                int AlbumID = Caltenix.DataType.Convert.ToInt32(ddlAlbumID.SelectedValue, 1, int.MaxValue, -1);
                brPhoto.UpdateAlbumID(PhotoID, AlbumID);
                // Kept in step with the database so the rebuild below selects the new album. If
                // the update throws, PhotoData keeps the old album and the rebuild puts the old
                // selection back.
                PhotoData.AlbumID = AlbumID;
            }
            catch (Exception ex)
            {
                // JavaScriptStringEncode escapes quotes and line breaks, so the message can sit
                // inside the single-quoted alert string.
                ScriptManager.RegisterClientScriptBlock(AlbumIDUpdatePanel, typeof(UpdatePanel), "UpdateAlbumIDError", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');", true);
            }
            // Runs after success and after failure alike.
            BuildAlbumSelect(false);
        }

        /// <summary>
        /// 更新频道
        /// </summary>
        protected void btUpdateChannelID_Click(object sender, EventArgs e)
        {
            try
            {
                int ChannelID = Caltenix.DataType.Convert.ToInt32(ddlChannelID.SelectedValue, 1, int.MaxValue, -1);
                brPhoto.UpdateChannelID(PhotoID, ChannelID);
                // Same flow as the album update: on failure PhotoData keeps the old channel and
                // the rebuild selects it again.
                PhotoData.ChannelID = ChannelID;
            }
            catch (Exception ex)
            {
                ScriptManager.RegisterClientScriptBlock(ChannelIDUpdatePanel, typeof(UpdatePanel), "UpdateChannelIDError", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');", true);
            }
            BuildChannelSelect(false);
        }

        /// <summary>
        /// 更新标题
        /// </summary>
        protected void btUpdateTitle_Click(object sender, EventArgs e)
        {
            try
            {
                brPhoto.UpdateTitle(PhotoID, tbTitle.Text);
            }
            catch (Exception ex)
            {
                // On failure the textbox is reset to the stored title so it does not show text
                // that was never saved.
                tbTitle.Text = PhotoData.Title;
                ScriptManager.RegisterClientScriptBlock(TitleUpdatePanel, typeof(UpdatePanel), "UpdateTitleError", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');", true);
            }
        }

        /// <summary>
        /// 更新简介
        /// </summary>
        protected void btUpdateDescription_Click(object sender, EventArgs e)
        {
            try
            {
                brPhoto.UpdateDescription(PhotoID, tbDescription.Text);
                // The display text changes only after the update succeeded.
                ViewState["PhotoDescriptionDisplay"] = tbDescription.Text;
                BuildPhotoDescriptionDisplay();
            }
            catch (Exception ex)
            {
                ScriptManager.RegisterClientScriptBlock(DescriptionUpdatePanel, typeof(UpdatePanel), "UpdateDescriptionError", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');", true);
            }
        }

        /// <summary>
        /// 更新访问状态
        /// </summary>
        protected void btUpdateViewStatus_Click(object sender, EventArgs e)
        {
            try
            {
                // Parsed as a short because UpdateViewStatus takes one; the password box is passed
                // along for the protected status.
                short ViewStatus = Caltenix.DataType.Convert.ToInt16(rblViewStatus.SelectedValue, 1, short.MaxValue, -1);
                brPhoto.UpdateViewStatus(PhotoID, ViewStatus, tbPassword.Text);
                PhotoData.ViewStatus = ViewStatus;
            }
            catch (Exception ex)
            {
                ScriptManager.RegisterClientScriptBlock(ViewStatusUpdatePanel, typeof(UpdatePanel), "UpdateViewStatusError", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');", true);
            }
            // Rebuilds from PhotoData, so after a failure the old status is selected again and the
            // password box is cleared.
            BuildViewStatus(false);
            // The panel's content has been replaced, so ShowViewStatus is run again on the client
            // to match the fields shown to the selected status.
            ScriptManager.RegisterClientScriptBlock(ViewStatusUpdatePanel, typeof(UpdatePanel), "ResetShowViewStatus", "ShowViewStatus()", true);
        }

        /// <summary>
        /// 添加标签
        /// </summary>
        protected void btnAddTag_Click(object sender, EventArgs e)
        {
            // AddTag returns the photo's full comma-joined tag string after the addition, and the
            // repeater is rebuilt from it.
            string Tags = brPhoto.AddTag(PhotoID, tbTag.Text);
            string[] arrTags = Tags.Split(',');
            if (arrTags.Length > 1 || arrTags.Length == 1 && !string.IsNullOrEmpty(arrTags[0]))
            {
                rpTags.DataSource = arrTags;
            }
            else
            {
                // Binding null empties the repeater so the old tag items are not shown again.
                rpTags.DataSource = null;
            }
            rpTags.DataBind();
            tbTag.Text = string.Empty;
        }

        /// <summary>
        /// 删除标签
        /// </summary>
        protected void imgbtnTagDelete_Click(object sender, ImageClickEventArgs e)
        {
            // Sender is the delete button of one repeater item; its CommandArgument holds that
            // item's tag text.
            ImageButton img = sender as ImageButton;
            string Tag = img.CommandArgument;
            // DelTag returns the remaining tags as one comma-joined string, handled the same way
            // as in btnAddTag_Click.
            string Tags = brPhoto.DelTag(PhotoID, Tag);
            string[] arrTags = Tags.Split(',');
            if (arrTags.Length > 1 || arrTags.Length == 1 && !string.IsNullOrEmpty(arrTags[0]))
            {
                rpTags.DataSource = arrTags;
            }
            else //删空了
            {
                rpTags.DataSource = null;
            }
            rpTags.DataBind();
        }

        /// <summary>
        /// 设为封面
        /// </summary>
        protected void imgSetCover_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                // This local instance hides the brPhoto field inside this method.
                Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();
                brPhoto.SetCover(PhotoID);
                ScriptManager.RegisterClientScriptBlock(OtherInfoUpdatePanel, typeof(UpdatePanel), "SetCoverComplete", "alert('设置封面成功');", true);
            }
            catch (Exception ex)
            {
                ScriptManager.RegisterClientScriptBlock(OtherInfoUpdatePanel, typeof(UpdatePanel), "SetCoverError", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');", true);
            }
        }

        /// <summary>
        /// 删除相片
        /// </summary>
        protected void imgDeletePhoto_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                // Deleting needs its own permission, checked here on top of the edit permission
                // checked in Page_Load; failure throws so the catch below shows it.
                if (!(new Braletro.Public.BusinessRules.MemberGroup()).PowerCheck(Member.MemberGroupID, new int[] { 28 })[0])
                {
                    throw new Braletro.Common.Exception.PowerCheck(28);
                }
                // Read before Delete so the link back to the photo's album can still be built
                // afterwards.
                int AlbumID = PhotoData.AlbumID;
                Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();
                brPhoto.Delete(PhotoID);
                string[] RelevantNaviName = new string[] { "返回所属相册", "返回控制面板", "返回博客首页" };
                // Each URL matches the name at the same index in RelevantNaviName.
                string[] RelevantNaviUrl = new string[] { MyBloggerUrl + "/Admin/Album/PhotoManage" + ExtensionName + "?AlbumID=" + AlbumID, 
                    MyBloggerUrl + "/Admin/Default" + ExtensionName, MyBloggerUrl + "/Default" + ExtensionName };
                Braletro.Common.Web.Handler.Succeed("删除相片成功", RelevantNaviName, RelevantNaviUrl);
            }
            catch (Exception ex)
            {
                // On failure the error page's links point back to this page.
                Braletro.Common.Web.Handler.Error("删除相片", CurrentUrl, CurrentUrl, ex);
            }
        }

        /// <summary>
        /// 跳转到指定顺序号的相片
        /// </summary>
        protected void btnGoPhoto_Click(object sender, EventArgs e)
        {
            // The number typed is the photo's position in its album, which GetIDByNum turns into a
            // photo ID.
            int PhotoNum = Caltenix.DataType.Convert.ToInt32(tbGoPhotoNum.Text, 1, int.MaxValue, 0);
            int ID = brPhoto.GetIDByNum(PhotoData.AlbumID, PhotoNum);
            // Only a positive ID counts as found; any other result shows the alert below.
            if (ID > 0)
            {
                // Discards any buffered output before the redirect to the found photo's edit page.
                Response.Clear();
                Response.Redirect(MyBloggerUrl + "/Admin/Album/PhotoEdit" + ExtensionName + "?PhotoID=" + ID);
            }
            else
            {
                // Writes the script straight into the response, and the page stays on the current
                // photo.
                Response.Write("<script>alert('目标图片不存在!')</script>");
            }
        }
    }
}
