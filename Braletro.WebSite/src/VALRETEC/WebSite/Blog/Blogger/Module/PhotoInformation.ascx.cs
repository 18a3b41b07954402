/*
 * Prepares display text for one photo in a blogger's album. Page_Load needs PhotoData to be set
 * before it runs; otherwise it reports a missing-photo error that links to the album default page.
 * It turns the description, view status, channel name and comma-separated tags into protected
 * fields and binds the tags to rpTags.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Braletro.Album.Entity;
using Braletro.Album.BusinessRules;
using Braletro.Album.Data;
using Braletro.Album.Web;
using Braletro.Public.Web;
using Caltenix.DataType;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

namespace VALRETEC.WebSite.Blog.Blogger.Module
{
    /// <summary>
    /// 相片信息模块
    /// </summary>
    public class PhotoInfo : Braletro.Blog.Web.ControlBase.BloggerModule
    {
        /// <summary>
        /// 相片相册数据
        /// </summary>
        public Braletro.Album.Entity.Album AlbumData;
        /// <summary>
        /// 相片数据
        /// </summary>
        public Photo PhotoData;
        protected string ViewStatusDisplay;
        protected string DescriptionDisplay;
        protected string ChannelDisplay;
        protected string[] Tags;
        protected Repeater rpTags;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Title = "相片信息";
            // Returning after the error leaves every display field unset.
            if (PhotoData == null)
            {
                Handler.Error(MyPage.MyTitle, MyPage.CurrentUrl, MyPage.MyBloggerUrl + "/Album/Default" + MyPage.ExtensionName,
                (new DataIsNull("相片")));

                return;
            }
            if (!string.IsNullOrEmpty(PhotoData.Description))
            {
                DescriptionDisplay = PhotoData.Description;
            }
            else
            {
                DescriptionDisplay = "该相片未添加说明...";
            }
            // Any status outside 1 to 5 gets the same text as status 2.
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
            Channel bc = new Channel();
            ChannelDisplay = bc.LoadData(PhotoData.ChannelID).DisplayName;
            Tags = PhotoData.Tags.Split(',');
            // Splitting an empty Tags string gives one empty element, which is turned into null so
            // rpTags binds no items. For example, "a,b" gives two items, and an empty piece
            // between commas, as in "a,,b", is kept.
            if (Tags.Length == 1 &&
                string.IsNullOrEmpty(Tags[0]))
            {
                Tags = null;
            }
            rpTags.DataSource = Tags;
            rpTags.DataBind();
        }
    }
}
