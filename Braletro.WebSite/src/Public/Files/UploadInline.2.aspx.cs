/*
 * Handles an inline file upload for a logged-in member. Page_Load checks the member group's
 * permission and, on first load, makes sure the upload root exists and attaches a modeless
 * progress bar to the upload button. On postback, btn_upload_Click re-reads the request parameters
 * and checks the group's total-space, daily-count and extension limits. It then saves the file
 * under a GUID name in the member's own folder, records it through the Files business rule, and
 * writes script that sends the browser to the file view page. Any exception deletes the file
 * written for this request and is reported through Handler.Error.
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
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.Web;
using Braletro.Public.BusinessRules;
using Braletro.Public.Entity;
using Braletro.Public.Web.PageBase;

namespace Braletro.WebSite.Public.Files
{
    public partial class UploadInline : RootPage
    {
        /// <summary>
        /// Request parameters. They are filled separately in Page_Load and in the click handler
        /// because page fields start fresh on every request, including postbacks.
        /// </summary>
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
            //检测管理权限
            MemberGroup brGroup = new MemberGroup();
            bool[] HasPower = brGroup.PowerCheck(Member.MemberGroupID, 14);
            // Only the first element of the permission array decides access, and the method
            // returns before any parameter is read.
            if (!HasPower[0])
            {
                Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new PowerCheck(14));
                return;
            }

            if (!IsPostBack)
            {
                //参数读取
                SysType = Caltenix.Web.Request.ReadParamsString("SysType", String.Empty);
                ParentID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ParentID", String.Empty), 0, int.MaxValue, 0);
                CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", String.Empty), 0, int.MaxValue, 0);

                string UploadPath = AppSetting.UploadPath;
                if (!Directory.Exists(UploadPath))
                {
                    Directory.CreateDirectory(UploadPath);
                }

                AspnetUpload MyAspnetUpload = new AspnetUpload();
                MyAspnetUpload.UploadFolder = UploadPath;
                MyAspnetUpload.RegisterModelessProgressBar(btn_upload);
            }
        }

        protected void btn_upload_Click(object sender, EventArgs e)
        {
            int FileSize;
            string FileName = String.Empty;
            string FileType = String.Empty;
            string ContentType = String.Empty;
            string RandomDiskFile = String.Empty;
            string RandomPhysicalFile = String.Empty;

            try
            {
                //参数读取
                SysType = Caltenix.Web.Request.ReadParamsString("SysType", String.Empty);
                ParentID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ParentID", String.Empty), 0, int.MaxValue, 0);
                CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", String.Empty), 0, int.MaxValue, 0);
                String Description = Caltenix.Web.Request.ReadParamsString("Description", String.Empty);
                String Tag = Caltenix.Web.Request.ReadParamsString("Tag", String.Empty);

                // Files go in a subfolder named after the member ID, which is created on demand.
                // Page_Load only ensures the root folder exists.
                string UploadPath = AppSetting.UploadPath + "\\" + Member.ID;
                if (!Directory.Exists(UploadPath))
                {
                    Directory.CreateDirectory(UploadPath);
                }
                UploadFile MyUploadFile = AspnetUpload.GetUploadFile("file1");
                if (MyUploadFile != null)
                {
                    //判断大小
                    FileSize = Convert.ToInt32(MyUploadFile.ContentLength / 1024);
                    FileName = Path.GetFileNameWithoutExtension(MyUploadFile.FileName);
                    FileType = Path.GetExtension(MyUploadFile.FileName).ToLower();
                    ContentType = MyUploadFile.ContentType;
                    //取随机名称
                    RandomDiskFile = Guid.NewGuid().ToString();
                    RandomPhysicalFile = Path.Combine(UploadPath, RandomDiskFile + FileType);

                    //取限制
                    MemberGroup brGroup = new MemberGroup();
                    pbMemberGroup MyGroupData = brGroup.LoadData(Member.MemberGroupID);

                    //限制总文件大小
                    if (MyGroupData.UploadMaxSize > 0 && MyGroupData.UploadMaxSize < FileSize + Member.UploadSize)
                    {
                        throw (new Exception("上传空间不足，您的剩余上传空间为" + (MyGroupData.UploadMaxSize - Member.UploadSize)
                            + "KB，您当前上传的文件需要占用" + FileSize + "KB"));
                    }

                    //限制文件数
                    if (MyGroupData.UploadMaxNumOfDay > 0 && MyGroupData.UploadMaxNumOfDay <= Member.UploadOnToday)
                    {
                        throw (new Exception("您每天只允许上传" + MyGroupData.UploadMaxNumOfDay + "个文件，今天已经达到该限制，不允许上传了"));
                    }

                    //判断文件类型
                    bool IsFileType = false;
                    // The trailing '|' is trimmed so Split yields no empty entry. Entries must
                    // match the lowercased extension including its dot, such as ".jpg".
                    MyGroupData.UploadFileType = MyGroupData.UploadFileType.TrimEnd('|');
                    string[] FileTypes = MyGroupData.UploadFileType.Split('|');
                    for (int i = 0; i < FileTypes.Length; i++)
                    {
                        if (FileType == FileTypes[i])
                            IsFileType = true;
                    }
                    if (!IsFileType)
                    {
                        throw (new Exception("您不允许上传\"" + FileType + "\"类型的文件"));
                    }

                    //上传并写数据
                    MyUploadFile.SaveAs(RandomPhysicalFile);
                    //插入到数据库
                    Braletro.Public.BusinessRules.Files brFiles = new Braletro.Public.BusinessRules.Files();
                    brFiles.Add(ParentID, CategoryID, Member.ID, FileName + FileType, RandomDiskFile + FileType, ContentType, FileSize, Description, Tag);
                    // The script redirect carries the GUID disk name and the original SysType,
                    // ParentID and CategoryID, so the view page continues in the same context.
                    Response.Write("<script>alert(\"上传成功！\");location=\"FilesViewInline" + ExtensionName 
                        + "?FileName=" + RandomDiskFile + FileType + "&SysType=" + HttpUtility.UrlEncode(SysType) 
                        + "&ParentID=" + ParentID + "&CategoryID=" + CategoryID + "\"</script>");
                }
            }
            catch (Exception ex)
            {
                // RandomPhysicalFile is set before the limit checks, so a rejected upload can
                // reach here with a path that was never written. File.Delete does nothing for a
                // missing file.
                if (!String.IsNullOrEmpty(RandomPhysicalFile))
                    File.Delete(RandomPhysicalFile);
                Handler.Error("文件上传", CurrentUrl, String.Empty, ex);
            }
        }
    }
}
