/*
 * Sends an album photo to the browser. On first request it reads PhotoID, IsDownload and GetSmall
 * from the request, loads the photo record, and writes a plain message if no record exists.
 * Otherwise it resolves the stored path with GetPhotoPath, passing GetSmall, which defaults to
 * true. It then hands the file to ResponseFile with a 10 KB buffer and the IsDownload flag.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Caltenix.Web;
using Convert = Caltenix.DataType.Convert;
using Braletro.Common.Web;

namespace VALRETEC.WebSite.Blog.Blogger.Album
{
    public class GetPhoto : System.Web.UI.Page
    {
        // 页面加载时执行的事件
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // 获取参数
                int photoID = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PhotoID"), 1, int.MaxValue, 0);
                bool isDownload = Convert.ToBoolean(Caltenix.Web.Request.ReadParamsString("IsDownload"), false);
                bool getSmall = Convert.ToBoolean(Caltenix.Web.Request.ReadParamsString("GetSmall"), true);

                // 取出相片
                Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();
                Braletro.Album.Entity.Photo photo = brPhoto.LoadData(photoID);
                if (photo == null)
                {
                    Response.Write("您要打开的相片不存在!");
                    Response.End();
                    return;
                }

                // 获取文件物理路径
                string filePath = Braletro.Album.Common.Helper.GetPhotoPath(photo.FilePath, getSmall);

                // 输出文件
                int bufferLength = 10240;   //10k
                if (!Caltenix.Web.Response.ResponseFile(Request, Response, photo.FileName, filePath, bufferLength, isDownload))
                    Response.Write("下载文件出错！");
                // Response.End stops the page on both success and failure, so no page markup is
                // added after the file bytes or the error text.
                Response.End();
            }
        }
    }
}
