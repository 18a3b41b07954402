/*
 * Saves a photo taken in the browser into one of the current blog's albums. The request body is an
 * XML document with the image width, height and pixel list; the page rebuilds a bitmap from it and
 * writes it as a JPEG under the member's album folder. Only after writing the file does it know
 * the size, so it then checks the size, quota and daily limits, deleting the file on any failure.
 * It then makes a thumbnail and adds the photo record, and finally shows links back to the admin
 * pages.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Caltenix.Web;
using Caltenix.DataType;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Braletro.Blog.Common;
using Braletro.Blog.BusinessRules;
using Braletro.Blog.Entity;
using Braletro.Blog.Web.PageBase;
using Braletro.Public;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Album.BusinessRules;
using Braletro.Album.Entity;

namespace Braletro.WebSite.Blogger.Admin.Album
{
    public class ShootReceiveData : BloggerAdmin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            MyTitle = "拍摄相片";
            int AlbumID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("AlbumID"), 1, int.MaxValue, 0);
            Braletro.Album.BusinessRules.Album brAlbum = new Braletro.Album.BusinessRules.Album();
            Braletro.Album.Entity.Album AlbumData = brAlbum.LoadData(AlbumID);
            // The album must exist and belong to the logged-in blog; otherwise the user is sent
            // back to album management.
            if (AlbumData == null || AlbumData.BlogID != MyBlogData.ID)
            {
                Handler.Error(MyTitle, CurrentUrl, MyBloggerUrl + "/Admin/Album/AlbumManage" + ExtensionName, new DataIsNull("相册"));
                return;
            }

            // The whole raw request body is read as the XML payload.
            byte[] xmldata = Request.BinaryRead(Request.TotalBytes);
            string strXmldata = System.Text.Encoding.Default.GetString(xmldata);
            System.Xml.XmlDocument XmlDoc = new System.Xml.XmlDocument();
            // With no resolver, the parser does not fetch external DTDs or entities while loading.
            XmlDoc.XmlResolver = null;
            XmlDoc.LoadXml(strXmldata);
            int w = Caltenix.DataType.Convert.ToInt32(XmlDoc.SelectSingleNode("/INFO/w").InnerText, 1, int.MaxValue, 0);
            int h = Caltenix.DataType.Convert.ToInt32(XmlDoc.SelectSingleNode("/INFO/h").InnerText, 1, int.MaxValue, 0);
            // The trailing comma is trimmed so Split does not yield an empty last element, e.g.
            // "a,b,c," gives three values, not four.
            string[] PX = XmlDoc.SelectSingleNode("/INFO/PX").InnerText.TrimEnd(',').Split(',');//取得xml中要的节点值
            System.Drawing.Bitmap bitmap = Caltenix.Drawing.Image.BuildBitmap(w, h, PX);

            string dir = Braletro.Common.AppSetting.UploadPath + "\\" + Member.ID + "\\Album\\" + AlbumID;
            // A new GUID as the file name keeps repeated shots in the same album from overwriting
            // each other.
            string newFileName = Guid.NewGuid().ToString() + ".jpg";
            string path = System.IO.Path.Combine(dir, newFileName);
            int PhotoSize = 0;

            Caltenix.IO.Directory.Exists(dir, true);
            Caltenix.Drawing.Image.SaveFile(bitmap, path, System.Drawing.Imaging.ImageFormat.Jpeg);
            bitmap.Dispose();
            // Integer division gives whole kilobytes rounded down, e.g. 513,000 bytes gives 500
            // and passes, while 513,024 bytes gives 501 and is rejected.
            PhotoSize = System.Convert.ToInt32(new System.IO.FileInfo(path).Length / 1024);

            MemberGroup mgGroup = new MemberGroup();
            pbMemberGroup MyPCMemberGroup = mgGroup.LoadData(Member.MemberGroupID);

            if (!(PhotoSize <= 500))
            {
                System.IO.File.Delete(path);
                throw new Exception("单张相片不得超过500k!");
            }

            // An UploadMaxSize of 0 or less means no quota. Example: max 10000, used 9800, photo
            // 300, so 10000 < 10100 and the upload is refused, reporting 200KB left.
            if (MyPCMemberGroup.UploadMaxSize > 0 && MyPCMemberGroup.UploadMaxSize < PhotoSize + Member.UploadSize)
            {
                System.IO.File.Delete(path);
                throw new Exception("上传空间不足，您的剩余上传空间为" + (MyPCMemberGroup.UploadMaxSize - Member.UploadSize) + "KB，您当前上传的文件需要占用" + PhotoSize + "KB");
            }

            // Uses <= so reaching the limit already blocks, e.g. a limit of 5 with 5 uploads today
            // is refused.
            if (MyPCMemberGroup.UploadMaxNumOfDay > 0 && MyPCMemberGroup.UploadMaxNumOfDay <= Member.UploadOnToday)
            {
                System.IO.File.Delete(path);
                throw new Exception("您每天只允许上传" + MyPCMemberGroup.UploadMaxNumOfDay + "个文件，今天已经达到该限制，不允许上传了");
            }


            //生成缩略图,调用生成缩略图方法
            try
            {
                // Inserts "Small" before the extension, e.g. "...\x.jpg" becomes "...\xSmall.jpg".
                string filename2 = path.Substring(0, path.LastIndexOf(".")) + "Small" + path.Substring(path.LastIndexOf("."));
                Caltenix.Drawing.Image.MakeThumbnail(path, filename2, 100);
            }
            catch
            {
                System.IO.File.Delete(path);
                throw;
            }
            try
            {
                // Stores the path relative to UploadPath with forward slashes, e.g.
                // "\12\Album\3\x.jpg" becomes "/12/Album/3/x.jpg".
                string filename = path.Replace(Braletro.Common.AppSetting.UploadPath, "").Replace("\\", "/");
                Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();
                brPhoto.Add(Member.ID, AlbumID, MyBlogData.ID, AlbumData.ChannelID, DateTime.Now.ToString(), string.Empty, string.Empty, string.Empty, DateTime.Now.ToString(), filename, PhotoSize, (short)2);
            }
            catch
            {
                // If the record cannot be added, the saved JPEG is removed and the original
                // exception is rethrown.
                System.IO.File.Delete(path);
                throw;
            }

            // The three parallel arrays pair each link caption with its URL for the success page.
            string[] GuideText = new string[3];
            string[] GuideUrl = new string[3];
            GuideText[0] = "返回相片管理";
            GuideUrl[0] = MyBloggerUrl + "/Admin/Album/PhotoManage" + ExtensionName + "?AlbumID=" + AlbumID;
            GuideText[1] = "返回控制面板";
            GuideUrl[1] = MyBloggerUrl + "/Admin/Default" + ExtensionName;
            GuideText[2] = "返回博客首页";
            GuideUrl[2] = MyBloggerUrl + "/Default" + ExtensionName;
            Handler.Succeed(MyTitle, GuideText, GuideUrl);


        }
    }
}
