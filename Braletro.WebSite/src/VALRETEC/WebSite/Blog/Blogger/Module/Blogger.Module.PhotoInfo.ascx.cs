/*
 * Sidebar module that shows a photo's details. It needs PhotoData to be set by the host before
 * load and reports an error with a link to the album home when it is missing. It turns the
 * description, the numeric view status and the channel ID into display text, and splits the
 * comma-separated tags into a repeater.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Braletro.Blog.Web.PageBase;//公共页面基类
using Braletro.Common.Web;

using Caltenix.DataType;
using Braletro.Blog.Entity;//公共实体
using Caltenix;
using Braletro.Album.Entity;//相册专辑实体

using Caltenix.Web;
using Braletro.Common.Helper;
using Braletro.Common.Exception;

using System.Web.Configuration;
using Braletro.Blog.Web.ControlBase;

namespace VALRETEC.WebSite.Blog.Blogger.Module
{
    public partial class PhotoInfo : Braletro.Blog.Web.ControlBase.BloggerModule
    {
        /// <summary>
        /// Public so that the hosting page can assign them; only PhotoData is read in this code.
        /// </summary>
        public Braletro.Album.Entity.Album AlbumData;
        public Braletro.Album.Entity.Photo PhotoData;

        protected string ViewStatusDisplay;
        protected string DescriptionDisplay;
        protected string ChannelDisplay;
        protected string[] Tags;

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = "相片信息";

            // The return after reporting skips every lookup below, since each one needs PhotoData.
            if (PhotoData == null)
            {
                Braletro.Common.Web.Handler.Error(MyPage.MyTitle, MyPage.CurrentUrl, MyPage.MyBloggerUrl + "/Album/Default" + MyPage.ExtensionName, new DataIsNull("相片"));
                return;
            }

            // An empty description is replaced with a placeholder text.
            if (!string.IsNullOrEmpty(PhotoData.Description))
            {
                DescriptionDisplay = PhotoData.Description;
            }
            else
            {
                DescriptionDisplay = "该相片未添加说明...";
            }

            // Status codes 1 to 5 each map to a label; any other value shows the same label as
            // code 2.
            switch (PhotoData.ViewStatus)
            {
                case 1:
                    ViewStatusDisplay = "密码保护";
                    break;
                case 2:
                    ViewStatusDisplay = "任何人可见";
                    break;
                case 3:
                    ViewStatusDisplay = "会员可见";
                    break;
                case 4:
                    ViewStatusDisplay = "好友可见";
                    break;
                case 5:
                    ViewStatusDisplay = "私人相片";
                    break;
                default:
                    ViewStatusDisplay = "任何人可见";
                    break;
            }


            Braletro.Public.BusinessRules.Channel cChannel=new Braletro.Public.BusinessRules.Channel();
            // The channel's display name is looked up by the photo's ChannelID.
            ChannelDisplay = cChannel.LoadData(PhotoData.ChannelID).DisplayName;
            // "a,b" splits into two tags. An empty Tags string splits into one empty item, which
            // becomes null so the repeater shows no items.
            Tags = PhotoData.Tags.Split(','); //分割标签
            if (Tags.Length == 1 && string.IsNullOrEmpty(Tags[0]))
            {
                Tags = null;
            }
            rpTags.DataSource = Tags;
            rpTags.DataBind();
        }
    }
}
