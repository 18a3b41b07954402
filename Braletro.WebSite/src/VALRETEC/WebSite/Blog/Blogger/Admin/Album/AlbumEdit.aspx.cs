/*
 * Lets a blogger edit an album belonging to their own blog. Page_Load first requires member-group
 * power 24. On the first request it loads the album named by the AlbumID parameter, rejects
 * missing or foreign albums, and fills the form from AlbumData. btSave_Click reloads the album
 * from the same parameter and repeats the ownership check instead of relying on state from the
 * load. It then passes the form values to Album.Update and shows a success page with three links.
 * Any exception is routed to Handler.Error.
 */
namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
    using Caltenix.DataType;
    using Caltenix.Web;
    using Braletro.Album.BusinessRules;
    using Braletro.Album.Common;
    using Braletro.Blog.Web.PageBase;
    using Braletro.Common.Exception;
    using Braletro.Common.Web;
    using Braletro.Public.BusinessRules;
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using Convert = Caltenix.DataType.Convert;

    public class AlbumEdit : BloggerAdmin
    {
        protected Braletro.Album.Entity.Album AlbumData;
        protected Button btSave;
        protected CheckBox cbxLockTop;
        protected DropDownList ddlChannel;
        protected HtmlForm MainForm;
        protected RadioButtonList rblViewStatus;
        protected TextBox tbBgMusic;
        protected TextBox tbDescription;
        protected TextBox tbPassword;
        protected TextBox tbTitle;

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Album.BusinessRules.Album album = new Braletro.Album.BusinessRules.Album();
                // AlbumID is read from the request again on postback, so the form's URL must still
                // carry it.
                int albumID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);
                this.AlbumData = album.LoadData(albumID);
                // An album owned by another blog is treated the same as a missing one. Throwing
                // DataIsNull sends it to the catch block below.
                if (this.AlbumData == null || this.AlbumData.BlogID != this.MyBlogData.ID)
                {
                    throw new DataIsNull("相册");
                }
                int channelID = Convert.ToInt32(this.ddlChannel.SelectedValue, 0, int.MaxValue, 0);
                short viewStatus = Convert.ToInt16(this.rblViewStatus.SelectedValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.MixValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.MaxValue, Braletro.Album.Common.Dictionary.AlbumViewStatus.DefaultValue);
                // The checkbox is stored as 1 when checked and 0 otherwise; Page_Load treats any
                // LockTop above 0 as checked.
                short lockTop = 0;
                if (this.cbxLockTop.Checked)
                {
                    lockTop = 1;
                }
                album.Update(albumID, channelID, this.tbTitle.Text, this.tbDescription.Text, this.tbBgMusic.Text, this.tbPassword.Text, viewStatus, lockTop, -1, -1);
                // The three captions pair by index with the three URLs below.
                string[] text1 = new string[] { "返回相册管理", "返回控制面板", "返回博客首页" };
                string[] linkUrl = new string[] { this.MyBloggerUrl + "/Admin/Album/AlbumManage" + this.ExtensionName, this.MyBloggerUrl + "/Admin/Default" + this.ExtensionName, this.MyBloggerUrl + "/Default" + this.ExtensionName };
                Handler.Succeed(this.MyTitle + "成功！", text1, linkUrl);
            }
            catch (Exception exception)
            {
                Handler.Error(this.MyTitle, this.CurrentUrl, this.CurrentUrl, exception);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            base.MyTitle = "编辑相册设置";
            // PowerCheck returns one flag per requested power ID, so index 0 is the result for 24.
            bool[] isRight = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(base.Member.MemberGroupID, new int[] { 24 });
            if (!isRight[0])
            {
                Handler.Error(base.MyTitle, base.CurrentUrl, base.RedirectUrl, new PowerCheck(24));
            }
            else if (!base.IsPostBack)
            {
                int albumID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);
                Braletro.Album.BusinessRules.Album album = new Braletro.Album.BusinessRules.Album();
                this.AlbumData = album.LoadData(albumID);
                if (this.AlbumData == null || this.AlbumData.BlogID != this.MyBlogData.ID)
                {
                    Handler.Error(this.MyTitle, this.CurrentUrl, this.MyBloggerUrl + "/Admin/Album/AlbumManage" + this.ExtensionName, new DataIsNull("相册"));
                }
                else
                {
                    this.tbBgMusic.Text = this.AlbumData.BgMusic;
                    Braletro.Public.BusinessRules.Channel channel = new Braletro.Public.BusinessRules.Channel();
                    // Channel items show DisplayName and post back the channel ID, which
                    // btSave_Click reads from SelectedValue.
                    this.ddlChannel.DataSource = channel.LoadDataSet(1, -1, -1, -1);
                    this.ddlChannel.DataTextField = "DisplayName";
                    this.ddlChannel.DataValueField = "ID";
                    this.ddlChannel.DataBind();
                    // The stored channel is preselected only if it appears in the bound list;
                    // otherwise the list keeps its default first item.
                    if (this.ddlChannel.Items.FindByValue(this.AlbumData.ChannelID.ToString()) != null)
                    {
                        this.ddlChannel.Items.FindByValue(this.AlbumData.ChannelID.ToString()).Selected = true;
                    }
                    this.tbTitle.Text = this.AlbumData.Title;
                    this.tbDescription.Text = this.AlbumData.Description;
                    // View-status options come from the AlbumViewStatus dictionary, bound as Key
                    // for the value and Value for the label.
                    this.rblViewStatus.DataSource = Braletro.Album.Common.Dictionary.AlbumViewStatus.Get();
                    this.rblViewStatus.DataValueField = "Key";
                    this.rblViewStatus.DataTextField = "Value";
                    this.rblViewStatus.DataBind();
                    if (this.rblViewStatus.Items.FindByValue(this.AlbumData.ViewStatus.ToString()) != null)
                    {
                        this.rblViewStatus.Items.FindByValue(this.AlbumData.ViewStatus.ToString()).Selected = true;
                    }
                    // Every option gets an onclick that calls the page script's ShowViewStatus().
                    for (int i = 0; i < this.rblViewStatus.Items.Count; i++)
                    {
                        this.rblViewStatus.Items[i].Attributes.Add("onclick", "ShowViewStatus()");
                    }
                    if (this.AlbumData.LockTop > 0)
                    {
                        this.cbxLockTop.Checked = true;
                    }
                }
            }
        }
    }
}
