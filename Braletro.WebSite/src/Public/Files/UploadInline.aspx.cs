/*
 * Accepts one file upload from a member and records it. Page_Load first checks that the member's
 * group holds power 14. On first load it then reads the request values, makes sure the upload root
 * exists, and ties a progress bar to the upload button. The click handler reads the values again
 * and applies the group's size, daily-count and extension limits. It then saves the file under a
 * GUID name in the member's own folder, stores its details through Files.Add, and answers with a
 * script that alerts and moves the browser to FilesViewInline.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using Bestcomy.Web.Controls.Upload;

using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Common;
using Braletro.Common.Web;
using Braletro.Common.Exception;
using Caltenix.DataType;
using Caltenix.Web;

namespace Braletro.WebSite.Public.Files
{
    public class UploadInline : RootPage
    {
        protected HtmlForm UploadForm;
        protected Button btn_upload;

        protected string SysType;
        protected string EditorID;
        protected int ParentID;
        protected int CategoryID;

        public UploadInline()
        {
            MemberPage = true;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // PowerCheck returns an array, and only its first entry decides access here; a failed
            // check reports a PowerCheck error and skips the rest of Page_Load.
            if (!new MemberGroup().PowerCheck(Member.MemberGroupID, 14)[0])//权限判断
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(14));
                return;
            }

            if (!IsPostBack)
            {
                // These fields are filled only on the first request; the click handler reads them
                // again because field values do not carry over to the postback.
                SysType = Caltenix.Web.Request.ReadParamsString("SysType", String.Empty);
                ParentID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ParentID", String.Empty), 0, Int32.MaxValue, 0);
                CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", String.Empty), 0, Int32.MaxValue, 0);

                string assetPath = AppSetting.UploadPath;

                if (!Directory.Exists(assetPath)) Directory.CreateDirectory(assetPath);

                AspnetUpload myUploader = new AspnetUpload();
                myUploader.UploadFolder = assetPath;

                // The uploader is set up once on first load and tied to btn_upload for its
                // progress display.
                myUploader.RegisterModelessProgressBar(btn_upload);
            }
        }

        // Page events
        protected void btn_upload_Click(object sender, EventArgs e)
        {
            #region 临时变量

            int fileSize = 0;
            string strfileName = string.Empty;
            string strExtension = string.Empty;
            string strContentType = string.Empty;
            string strtmpFileName = string.Empty;
            string strFileAbs = string.Empty;

            #endregion

            try
            {

                SysType = Caltenix.Web.Request.ReadParamsString("SysType", String.Empty);
                ParentID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ParentID", String.Empty), 0, Int32.MaxValue, 0);
                CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", String.Empty), 0, Int32.MaxValue, 0);

                string Description = Caltenix.Web.Request.ReadParamsString("Description", String.Empty);
                string Tag = Caltenix.Web.Request.ReadParamsString("Tag", String.Empty);
                // Each member gets a subfolder named by Member.ID under the upload root, created
                // on first use.
                string assetPath = AppSetting.UploadPath + "\\" + Member.ID;
                if (!Directory.Exists(assetPath)) Directory.CreateDirectory(assetPath);

                UploadFile file1 = AspnetUpload.GetUploadFile("file1");


                // If no file named file1 arrives, nothing is saved and no response script is
                // written.
                if (file1 != null)
                {
                    // Size is kept in KB, the byte length divided by 1024, which is the unit the
                    // limit messages report.
                    fileSize = System.Convert.ToInt32(file1.ContentLength / 1024);
                    strfileName = Path.GetFileNameWithoutExtension(file1.FileName);
                    strExtension = Path.GetExtension(file1.FileName).ToLower();
                    strContentType = file1.ContentType;
                    // The disk name is a fresh GUID plus the original extension, so uploads with
                    // the same name do not overwrite each other; the original name is kept only
                    // through Files.Add.
                    strtmpFileName = Guid.NewGuid().ToString();
                    strFileAbs = Path.Combine(assetPath, strtmpFileName + strExtension);



                    MemberGroup brMemberGroup = new MemberGroup();
                    pbMemberGroup myMemberGroup = brMemberGroup.LoadData(Member.MemberGroupID);

                    // A limit of 0 or less means no limit. With a 1000 KB limit, 900 KB used and a
                    // 150 KB file, 900 + 150 = 1050 exceeds 1000, and the message reports 100 KB
                    // left.
                    if (myMemberGroup.UploadMaxSize > 0 && myMemberGroup.UploadMaxSize < fileSize + Member.UploadSize)
                    {
                        throw new Exception("上传空间不足，您的剩余上传空间为"+(myMemberGroup.UploadMaxSize-Member.UploadSize)+"KB，您当前上传的文件需要占用"+fileSize+"KB");
                    }

                    // The upload is refused once today's count reaches the limit: with a limit of
                    // 5, the sixth upload of the day is rejected.
                    if (myMemberGroup.UploadMaxNumOfDay > 0 && myMemberGroup.UploadMaxNumOfDay <= Member.UploadOnToday)
                    {
                        throw new Exception("您每天只允许上传" + myMemberGroup.UploadMaxNumOfDay + "个文件，今天已经达到该限制，不允许上传了");
                    }

                    #region 文件类型判断


                    bool Allow = false;

                    // The allowed list is pipe-separated, and the trailing '|' is removed so Split
                    // yields no empty entry. Because the comparison is exact, entries must match
                    // the lowercased extension with its dot; for example, ".jpg|.png|" allows
                    // ".jpg" and ".png".
                    myMemberGroup.UploadFileType = myMemberGroup.UploadFileType.TrimEnd('|');
                    string[] strEx = myMemberGroup.UploadFileType.Split('|');
                    for (int i = 0; i < strEx.Length; i++)
                    {
                        if (strExtension == strEx[i])
                        {
                            Allow = true;
                            break;
                        }
                    }
                    if (!Allow)
                    {
                        throw new System.Exception("您不允许上传\"" + strExtension + "\"类型的文件");
                    }
                    #endregion
                    
                    // The file reaches disk only after all three checks pass.
                    file1.SaveAs(strFileAbs);
                    


                    Braletro.Public.BusinessRules.Files fileLocal = new Braletro.Public.BusinessRules.Files();
                    // Both the original name and the GUID disk name are stored, along with the
                    // size in KB and the ParentID and CategoryID from the request.
                    fileLocal.Add(ParentID, CategoryID, Member.ID, strfileName + strExtension, strtmpFileName + strExtension, strContentType, fileSize, Description, Tag);
                    // The browser is sent to FilesViewInline with the GUID file name and the
                    // original request values; SysType is URL-encoded because it comes from the
                    // request as an arbitrary string.
                    Response.Write("<script>alert(\"上传成功！\");location=\"FilesViewInline" + ExtensionName + "?FileName=" + strtmpFileName + strExtension + "&SysType=" + HttpUtility.UrlEncode(SysType) + "&ParentID=" + ParentID + "&CategoryID=" + CategoryID + "\"</script>");
                }
            }
            catch (Exception exp)
            {
                // The file at the computed path is removed so a saved file is not left without a
                // record. The error is then reported, including the limit messages thrown above.
                File.Delete(strFileAbs);
                Handler.Error("文件上传", CurrentUrl, String.Empty, exp);
            }
        }

       
    }
}
