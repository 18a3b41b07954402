/*
 * A member page that lists the current member's uploaded files in a repeater. When FileName is
 * given, it also builds SendFileHtml for that file: a clickable inline image for image extensions,
 * otherwise a download link with a generic icon. For each repeater item, ItemCreated overwrites
 * the shared drFileData and FileHtml fields with that row and its thumbnail markup. Both places
 * treat a file as an image when its lowercased extension, dot included, is a key of the
 * FileType.Image() dictionary.
 */
using System;
using System.Web;
using System.Data;
using System.Collections.Generic;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Common;
using Braletro.Public.Web.PageBase;
using Braletro.Public.BusinessRules;
using System.Web.UI.WebControls;
using ConvertType = Caltenix.DataType;


namespace Braletro.WebSite.Public.Files
{
    public class FilesViewInline : Braletro.Public.Web.PageBase.Public
    {
        protected Repeater rpFilesList;

        protected string SysType, FileHtml, FileName;
        protected string SendFileHtml;
        protected int ParentID;
        protected int CategoryID;

        protected DataRow drFileData;

        /// <summary>
        /// The constructor marks the page as a member page before any page event runs. this.Member
        /// is used below without a null check.
        /// </summary>
        public FilesViewInline()
        {
            this.MemberPage = true;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                FileName = Caltenix.Web.Request.ReadParamsString("FileName", string.Empty);
                SysType = Caltenix.Web.Request.ReadParamsString("SysType", string.Empty);
                // ParentID and CategoryID accept values from 1 upward and fall back to -1. They
                // are passed to the file query together with the current member's ID.
                ParentID = ConvertType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ParentID", string.Empty), 1, int.MaxValue, -1);
                CategoryID = ConvertType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, -1);

                Braletro.Public.BusinessRules.Files bFiles = new Braletro.Public.BusinessRules.Files();

                this.rpFilesList.DataSource = bFiles.LoadDataSet(ParentID, CategoryID, this.Member.ID, -1, -1);
                this.rpFilesList.DataBind();

                if (!string.IsNullOrEmpty(FileName))
                {
                    // The extension keeps its dot and is lowercased before lookup; for example,
                    // photo.JPG gives .JPG, which is checked as .jpg. A name without a dot yields
                    // no extension and takes the download branch.
                    int DotIndex = FileName.LastIndexOf('.');
                    string PicType = DotIndex < 0 ? string.Empty : FileName.Substring(DotIndex, FileName.Length - DotIndex);
                    Dictionary<string, string> dicPic = Braletro.Common.Dictionary.FileType.Image();

                    if (dicPic.ContainsKey(PicType.ToLower()))
                    {
                        // The file name is attribute-encoded in both href and src. The onload
                        // script caps the displayed width at 600 pixels. This branch builds its
                        // paths from UploadDirectory, while the list items use UploadUrl.
                        SendFileHtml = "<a alt=\"点此打开原图\" href=\"" + AppSetting.UploadDirectory + "/" + this.Member.ID + "/" + HttpUtility.HtmlAttributeEncode(FileName) + "\"><img border=\"0\" src=\"" + AppSetting.UploadDirectory + "/" + this.Member.ID + "/" + HttpUtility.HtmlAttributeEncode(FileName) + "\" onload=\"javascript:if(this.width>600)this.width=600;\" /></a>";
                    }
                    else
                    {
                        SendFileHtml = "<a alt=\"点此下载该文件\" href=\"" + AppSetting.UploadDirectory + "/" + this.Member.ID + "/" + HttpUtility.HtmlAttributeEncode(FileName) + "\"><img border=\"0\" src=\"/Files/Images/Icon_OtherType.gif\" /> 点此下载该文件</a>";
                    }
                }
            }
        }

        /// <summary>
        /// DataItem is null for items that have no data row, such as header, footer, separator, or
        /// items rebuilt on a postback. Those items are skipped.
        /// </summary>
        protected void rpFilesList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drFileData = ((DataRowView)e.Item.DataItem).Row;

                string UploadPath = AppSetting.UploadUrl + "/" + this.Member.ID;

                string FilePath = drFileData["FilePath"].ToString();
                if (!string.IsNullOrEmpty(FilePath))
                {

                    // The extension runs from the last dot to the end of FilePath; for example,
                    // 2/pic.PNG gives .PNG.
                    string PicType = FilePath.Substring(FilePath.LastIndexOf('.'), FilePath.Length - FilePath.LastIndexOf('.'));
                    Dictionary<string, string> dicPic = Braletro.Common.Dictionary.FileType.Image();

                    if (dicPic.ContainsKey(PicType.ToLower()))
                    {
                        // Image files are shown as thumbnails scaled down to fit within 68 by 68
                        // pixels.
                        FileHtml = "<img onload=\"javascript:if(this.width>68)this.width=68;if(this.height>68)this.height=68\" class=\"FileItem\" src=\"" + AppSetting.UploadUrl + "/" + this.Member.ID + "/" + FilePath + "\" />";
                    }
                    else
                    {
                        // Other files get the generic icon. Their full URL goes in a FileInfo
                        // attribute, and the stored FileName is shown as a caption.
                        FileHtml = "<img class=\"FileItem\" src=\"/Files/Images/Icon_OtherType.gif\" FileInfo=\"" + UploadPath + "/" + FilePath + "\" /><br />" + drFileData["FileName"];
                    }
                }
            }
        }
    }
}
