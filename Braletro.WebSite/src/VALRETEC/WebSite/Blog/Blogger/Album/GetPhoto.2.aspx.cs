/*
 * Streams an album photo to the client by its ID. On the first request it reads the PhotoID,
 * IsDownload and GetSmall parameters and loads the photo record. It then turns the stored path
 * into a file path, using the small version by default, and sends the file in chunks, either
 * inline or as a download. The response is ended both when the photo is missing and after sending.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltenix.DataType;
using Braletro.Album.Common;
using Braletro.Album.Entity;
using Braletro.Album.BusinessRules;
using Braletro.Album.BusinessRules;
using Braletro.Common;
using Caltenix.Web;


namespace VALRETEC.WebSite.Blog.Blogger.Album
{
    public class GetPhoto : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                // Bounds are 1..int.MaxValue with 0 as the default; GetSmall defaults to true and
                // IsDownload to false.
                int PhotoID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("PhotoID"), 1, int.MaxValue, 0);
                bool IsDownload = Caltenix.DataType.Convert.ToBoolean(Caltenix.Web.Request.ReadParamsString("IsDownload"), false);
                bool GetSmall = Caltenix.DataType.Convert.ToBoolean(Caltenix.Web.Request.ReadParamsString("GetSmall"), true);

                Braletro.Album.BusinessRules.Photo brPhoto = new Braletro.Album.BusinessRules.Photo();
                Braletro.Album.Entity.Photo MyPhoto = brPhoto.LoadData(PhotoID);

                if (MyPhoto == null)
                {
                    Response.Write("您要打开的相片不存在!");
                    Response.End();
                    return;
                }

                string path = Braletro.Album.Common.Helper.GetPhotoPath(MyPhoto.FilePath, GetSmall);

                // Each chunk is 10 × 1024 = 10240 bytes.
                int chunkSize = 1024 * 10;

                // A false return appends an error message after whatever the call has already
                // sent; Response.End follows either way.
                if (!Caltenix.Web.Response.ResponseFile(Request, Response, MyPhoto.FileName, path, chunkSize, IsDownload))
                {
                    Response.Write("下载文件出错！");
                }

                Response.End();
            }
        }
    }
}
