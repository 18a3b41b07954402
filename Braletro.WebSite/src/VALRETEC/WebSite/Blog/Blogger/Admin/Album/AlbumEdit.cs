/*
 * A blogger admin page for editing one album's settings. Page_Load requires permission 24. On the
 * first request it loads the album named by AlbumID, rejects it unless it belongs to the current
 * blog, and fills the channel list, the view-status list and the text fields from the album.
 * btSave_Click reads AlbumID from the request again and repeats the ownership check before saving,
 * rather than relying on anything kept from the first request. It then converts the control
 * values, calls Album.Update, and shows success links; any exception goes to the error handler.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Braletro.Album.Common;
using Braletro.Album.BusinessRules;
using Braletro.Album.Entity;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Album.Web.PageBase;
using Braletro.Blog.Web.PageBase;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common.Exception;
using ConvertType = Caltenix.DataType;

namespace VALRETEC.WebSite.Blog.Blogger.Admin.Album
{
    public class AlbumEdit : BloggerAdmin
    {

        protected HtmlForm MainForm;
        protected TextBox tbTitle;
        protected DropDownList ddlChannel;
        protected TextBox tbBgMusic;
        protected TextBox tbDescription;
        protected RadioButtonList rblViewStatus;
        protected TextBox tbPassword;
        protected CheckBox cbxLockTop;
        protected Button btSave;

        protected Braletro.Album.Entity.Album AlbumData;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "编辑相册设置";

            bool[] PowerList;

            MemberGroup bMemberGroup = new MemberGroup();
            // Only one id is checked, so index 0 of the result answers permission 24.
            PowerList = bMemberGroup.PowerCheck(this.Member.MemberGroupID, new int[] { 24 });

            if (!PowerList[0])
            {
                //无权限
                Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new PowerCheck(24));

                return;
            }

            if (!IsPostBack)
            {
                //获得参数
                int AlbumID = ConvertType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);

                //载入数据
                Braletro.Album.BusinessRules.Album bAlbum = new Braletro.Album.BusinessRules.Album();
                this.AlbumData = bAlbum.LoadData(AlbumID);

                // An album that belongs to another blog is reported as missing, the same as one
                // that does not exist. The error page links back to album management.
                if (this.AlbumData == null || this.AlbumData.BlogID != this.MyBlogData.ID)
                {
                    Handler.Error(this.MyTitle, this.CurrentUrl, this.MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, new DataIsNull("相册"));

                    return;
                }

                this.tbBgMusic.Text = this.AlbumData.BgMusic;

                Braletro.Public.BusinessRules.Channel bChannel = new Braletro.Public.BusinessRules.Channel();

                // Channels are shown by DisplayName, with their ID as each item's value.
                this.ddlChannel.DataSource = bChannel.LoadDataSet((short)1, (short)-1, -1, -1);
                this.ddlChannel.DataTextField = "DisplayName";
                this.ddlChannel.DataValueField = "ID";
                this.ddlChannel.DataBind();

                // If the album's channel is not in the list, nothing is selected here. The
                // drop-down then shows its first item, and a save would store that channel.
                if (this.ddlChannel.Items.FindByValue(this.AlbumData.ChannelID.ToString()) != null)
                {
                    this.ddlChannel.Items.FindByValue(this.AlbumData.ChannelID.ToString()).Selected = true;
                }

                this.tbTitle.Text = this.AlbumData.Title;

                this.tbDescription.Text = this.AlbumData.Description;

                // The view statuses come as key/value pairs: the Key becomes each item's value and
                // the Value its label.
                this.rblViewStatus.DataSource = Braletro.Album.Common.Dictionary.AlbumViewStatus.Get();
                this.rblViewStatus.DataValueField = "Key";
                this.rblViewStatus.DataTextField = "Value";
                this.rblViewStatus.DataBind();

                if (this.rblViewStatus.Items.FindByValue(this.AlbumData.ViewStatus.ToString()) != null)
                {
                    this.rblViewStatus.Items.FindByValue(this.AlbumData.ViewStatus.ToString()).Selected = true;
                }

                // Every radio item runs the page's ShowViewStatus script when clicked.
                for (int i = 0; i < this.rblViewStatus.Items.Count; i++)
                {
                    this.rblViewStatus.Items[i].Attributes.Add("onclick", "ShowViewStatus()");
                }

                // Any positive LockTop checks the box. A save writes back only 0 or 1.
                if (AlbumData.LockTop > 0)
                {
                    this.cbxLockTop.Checked = true;
                }
            }
        }

        protected void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                Braletro.Album.BusinessRules.Album bAlbum = new Braletro.Album.BusinessRules.Album();

                // This relies on AlbumID still being in the request on postback, since nothing
                // from Page_Load's load survives to this handler.
                int AlbumID = ConvertType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);
                this.AlbumData = bAlbum.LoadData(AlbumID);
                if (this.AlbumData == null || this.AlbumData.BlogID != this.MyBlogData.ID)
                {
                    throw new DataIsNull("相册");
                }
                // A missing channel value becomes 0. A view status outside 1..5 or missing becomes
                // 2.
                int ChannelID = ConvertType.Convert.ToInt32(this.ddlChannel.SelectedValue, 0, int.MaxValue, 0);
                short ViewStatus = ConvertType.Convert.ToInt16(this.rblViewStatus.SelectedValue, (short)1, (short)5, (short)2);
                short LockTop = 0;

                if (this.cbxLockTop.Checked)
                {
                    LockTop = 1;
                }

                // Title, description, background music and password are passed straight from the
                // text boxes, along with the converted values above.
                bAlbum.Update(AlbumID, ChannelID, this.tbTitle.Text, this.tbDescription.Text, this.tbBgMusic.Text, this.tbPassword.Text, ViewStatus, LockTop, (short)-1, (short)-1);

                //输出
                string[] Link1 = { "返回相册管理", "返回控制面板", "返回博客首页" };
                // These links pair by position with Link1: album management, the control panel and
                // the blog home.
                string[] Link2 = { this.MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, this.MyBloggerUrl + "/Admin/Default" + ExtensionName, this.MyBloggerUrl + "/Default" + ExtensionName };

                Handler.Succeed(this.MyTitle + "成功！", Link1, Link2);
            }
            catch (Exception ex)
            {
                //错误日志
                Handler.Error(this.MyTitle, this.CurrentUrl, this.CurrentUrl, ex);
            }

        }

    }
}
