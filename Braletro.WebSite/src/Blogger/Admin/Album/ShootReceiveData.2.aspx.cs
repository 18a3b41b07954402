/*
 * Takes a photo posted as an XML request body holding a width, a height and a comma-separated
 * pixel list, rebuilds it as a bitmap and saves it as a JPEG in the member's folder for the album.
 * The album must belong to the blog being administered before the body is read. After the file is
 * written, the per-photo size, member-group space and daily-count limits are checked, and the
 * saved file is deleted before throwing if any check fails. A thumbnail and a photo record are
 * then created, each deleting the main file and rethrowing on failure, and a success page with
 * three return links ends the request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;

using Caltenix.DataType;
using Caltenix.Drawing;
using Convert = Caltenix.DataType.Convert;

using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Blog.Web.PageBase;

using ArticleEntity = Braletro.Article.Entity.Article;
using AlbumManage = Braletro.Album.BusinessRules.Album;
using AlbumEntity = Braletro.Album.Entity.Album;
using PhotoManage = Braletro.Album.BusinessRules.Photo;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Blogger.Admin.Album
{
    public class ShootReceiveData : Braletro.Blog.Web.PageBase.BloggerAdmin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "拍摄相片";

            int AlbumID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);
            AlbumManage brAlbum = new AlbumManage();
            AlbumEntity Album = brAlbum.LoadData(AlbumID);
            // A missing album and an album from another blog are handled alike: the error page
            // points back to album management and nothing from the request body is read.
            if (Album == null || Album.BlogID != MyBlogData.ID)
            {
                Braletro.Common.Web.Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, new DataIsNull("相册"));
                return;
            }

            // The whole body is read at once and decoded with the system default encoding, so the
            // client's encoding must match it for the XML to parse.
            byte[] b = Request.BinaryRead(Request.TotalBytes);
            string m_strData = System.Text.Encoding.Default.GetString(b);
            System.Xml.XmlDocument m_docXml = new System.Xml.XmlDocument();
            // With no resolver, any external DTD or entity the posted XML refers to is not
            // fetched.
            m_docXml.XmlResolver = null;
            m_docXml.LoadXml(m_strData);

            // The body must have an INFO root with w, h and PX children; if a node is absent,
            // SelectSingleNode returns null and reading InnerText throws NullReferenceException.
            int w = Convert.ToInt32(m_docXml.SelectSingleNode("/INFO/w").InnerText, 1, int.MaxValue, 0);
            int h = Convert.ToInt32(m_docXml.SelectSingleNode("/INFO/h").InnerText, 1, int.MaxValue, 0);
            // Trimming the trailing comma keeps Split from adding an empty last element, e.g.
            // "a,b," gives ["a","b"].
            string[] strPX = m_docXml.SelectSingleNode("/INFO/PX").InnerText.TrimEnd(',').Split(',');
            System.Drawing.Bitmap Image = Caltenix.Drawing.Image.BuildBitmap(w, h, strPX);

            string SaveFolder = Braletro.Common.AppSetting.UploadPath + "\\" + Member.ID + "\\Album\\" + AlbumID;            
            // A new GUID names each file, so repeated shots in the same album never overwrite each
            // other.
            string FileNameNoPath = Guid.NewGuid().ToString() + ".jpg";
            string FileName = Path.Combine(SaveFolder, FileNameNoPath);
            
            int FileSize = 0;

            Caltenix.IO.Directory.Exists(SaveFolder, true);
            Image.Save(FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
            Image.Dispose();

            // Integer division rounds the size down to whole KB, e.g. 513023 bytes gives 500 and
            // passes the 500 KB check, while 513024 gives 501 and fails.
            FileSize = System.Convert.ToInt32((new FileInfo(FileName).Length) / 1024);

            //根据会员组检测可上传文件大小
            Public.BusinessRules.MemberGroup brMemberGroup = new Public.BusinessRules.MemberGroup();
            pbMemberGroup MemberGroup = brMemberGroup.LoadData(Member.MemberGroupID);
            if (FileSize > 500)
            {
                File.Delete(FileName);
                throw new Exception("单张相片不得超过500k!");
            }
            // An UploadMaxSize of 0 or less means no space limit; e.g. a limit of 1000 with 900
            // used rejects a 150 KB file because 1000 < 1050.
            if (MemberGroup.UploadMaxSize > 0 && MemberGroup.UploadMaxSize < FileSize + Member.UploadSize)
            {
                File.Delete(FileName);
                throw new Exception("上传空间不足，您的剩余上传空间为" + (MemberGroup.UploadMaxSize - Member.UploadSize) + "KB，您当前上传的文件需要占用" + FileSize + "KB");
            }
            // An UploadMaxNumOfDay of 0 or less means no daily limit; otherwise the upload is
            // refused once today's count has reached the limit.
            if (MemberGroup.UploadMaxNumOfDay > 0 && MemberGroup.UploadMaxNumOfDay <= Member.UploadOnToday)
            {
                File.Delete(FileName);
                throw new Exception("您每天只允许上传" + MemberGroup.UploadMaxNumOfDay + "个文件，今天已经达到该限制，不允许上传了");
            }

            //保存缩略图
            string ThumbName = "";
            try
            {
                // The thumbnail name inserts "Small" before the extension, e.g. "abc.jpg" becomes
                // "abcSmall.jpg" in the same folder.
                ThumbName = FileName.Substring(0, FileName.LastIndexOf(".")) + "Small" + FileName.Substring(FileName.LastIndexOf("."));
                Caltenix.Drawing.Image.MakeThumbnail(FileName, ThumbName, 100);
            }
            catch
            {
                File.Delete(FileName);
                throw;
            }

            try
            {
                // The stored path drops the upload root and uses forward slashes, e.g.
                // UploadPath\5\Album\3\x.jpg becomes /5/Album/3/x.jpg.
                string strPhoto = FileName.Replace(Braletro.Common.AppSetting.UploadPath, "").Replace("\\", "/");
                PhotoManage brPhoto = new PhotoManage();
                brPhoto.Add(Member.ID, AlbumID, MyBlogData.ID, Album.ChannelID, DateTime.Now.ToString(), string.Empty, string.Empty, string.Empty, DateTime.Now.ToString()
                    , strPhoto, FileSize, (short)Public.EumnType.PublicRevstatus.AdminPass);
            }
            catch
            {
                File.Delete(FileName);
                throw;
            }           
            

            //返回
            string[] ReturnText = new string[3];
            // ReturnText and ReturnUrl are parallel arrays, so the text at each index labels the
            // URL at the same index.
            string[] ReturnUrl = new string[3];
            ReturnText[0] = "返回相片管理";
            ReturnUrl[0] = MyBloggerUrl + "/Admin/Album/PhotoManage" + ExtensionName + "?AlbumID=" + AlbumID;
            ReturnText[1] = "返回控制面板";
            ReturnUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
            ReturnText[2] = "返回博客首页";
            ReturnUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
            Braletro.Common.Web.Handler.Succeed(MyTitle, ReturnText, ReturnUrl);
        }
    }
}
