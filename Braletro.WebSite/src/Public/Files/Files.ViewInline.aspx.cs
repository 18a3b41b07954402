/*
 * Shows the signed-in member's uploaded files as a thumbnail list and, when a FileName is given,
 * builds the HTML for that one file. Page_Load reads ParentID and CategoryID from the request and
 * binds the repeater to the member's files. It then builds SendFileHtml, which is an image link
 * scaled to at most 600 px for image extensions and a download link with a generic icon otherwise.
 * While the repeater binds, rpFilesList_ItemCreated sets drFileData and FileHtml from the row
 * being created, so these fields are overwritten for each row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.IO;

using Braletro.Public.Web.PageBase;//公共页面基类
using Braletro.Common.Web;
using Braletro.Public.Entity;      //公共实体命名空间
using Braletro.Common.Helper;
using Caltenix;
using Braletro.Common;

using Caltenix.DataType;
using Braletro.Public.BusinessRules;
using Braletro.Common.Exception;

using Caltenix.Web;
using Caltenix.Url;
using Braletro.Common.Helper;

namespace Braletro.WebSite.Public.Files
{
    public partial class FilesViewInline : Braletro.Public.Web.PageBase.Public
    {
        protected string SysType;
        /// <summary>
        /// Rebuilt for each repeater row in rpFilesList_ItemCreated.
        /// </summary>
        protected string FileHtml;//实体DIV缩略框内容
        protected string FileName;
        protected string SendFileHtml;//发送的文件内容
        protected int ParentID;
        protected int CategoryID;

        /// <summary>
        /// The data row of the repeater item currently being created.
        /// </summary>
        protected DataRow drFileData;

        /// <summary>
        /// Set in the constructor so the flag is in place before any page event handler runs.
        /// </summary>
        public FilesViewInline()
        {
            MemberPage = true;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The list and the selected file's HTML are built only on the first request.
            if (!IsPostBack)
            {
                //支持原来的方法
                FileName = Caltenix.Web.Request.ReadParamsString("FileName",string.Empty);
                SysType = Caltenix.Web.Request.ReadParamsString("SysType",string.Empty);
                //获取ParentID
                ParentID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("ParentID", string.Empty), 1, int.MaxValue, -1);
                //获取分类ID
                CategoryID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("CategoryID", string.Empty), 1, int.MaxValue, -1);
                //装载数据库会员文件
                Braletro.Public.BusinessRules.Files bFiles = new Braletro.Public.BusinessRules.Files();
                // The member's ID limits the list to that member's own files.
                rpFilesList.DataSource = bFiles.LoadDataSet(ParentID, CategoryID, Member.ID, -1, -1);
                rpFilesList.DataBind();

                //获取选中文件
                //构造文件内容

                if (!string.IsNullOrEmpty(FileName))
                {
                    // The extension runs from the last dot and includes it: "photo.JPG" gives
                    // ".JPG", which is lowered to ".jpg" for the lookup. A name without a dot
                    // gives an empty extension and is treated as a non-image.
                    int dotIndex = FileName.LastIndexOf('.');
                    string extension = dotIndex < 0 ? string.Empty : FileName.Substring(dotIndex, (FileName.Length - dotIndex));
                    // The name is HTML-encoded before it is placed in the href and src attributes
                    // below.
                    string encodedFileName = System.Web.HttpUtility.HtmlEncode(FileName);

                    // Table of image extensions; only its keys are used for the check.
                    Dictionary<string, string> ImageType = Braletro.Common.Dictionary.FileType.Image();

                    //判断显示内容
                    if (ImageType.ContainsKey(extension.ToLower()))
                    {
                        //如果是图片就直接输出
                        SendFileHtml = "<a alt=\"点此打开原图\" href=\"" + AppSetting.UploadDirectory + "/" + Member.ID + "/" + encodedFileName + "\"><img border=\"0\" src=\"" + AppSetting.UploadDirectory + "/" + Member.ID + "/" + encodedFileName + "\" onload=\"javascript:if(this.width>600)this.width=600;\" /></a>";
                    }
                    else
                    {
                        //非图片
                        SendFileHtml = "<a alt=\"点此下载该文件\" href=\"" + AppSetting.UploadDirectory + "/" + Member.ID + "/" + encodedFileName + "\"><img border=\"0\" src=\"/Files/Images/Icon_OtherType.gif\" /> 点此下载该文件</a>";
                    }
                }
            }
        }

        /// <summary>
        /// Runs as each item is created. DataItem is null for header, footer and separator items
        /// and for items rebuilt on postback, so those are skipped.
        /// </summary>
        protected void rpFilesList_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                drFileData = ((DataRowView)e.Item.DataItem).Row;

                //文件路径
                string UploadHref = AppSetting.UploadUrl + "/" + Member.ID;
                string RelativePath = drFileData["FilePath"].ToString();

                //构造文件内容
                if (!string.IsNullOrEmpty(RelativePath))
                {
                    // The extension runs from the last dot to the end, for example ".png" from
                    // "a/b.png", and here it is matched without lowering its case.
                    string extension = RelativePath.Substring(RelativePath.LastIndexOf('.'), (RelativePath.Length - RelativePath.LastIndexOf('.')));

                    Dictionary<string, string> ImageType = Braletro.Common.Dictionary.FileType.Image();

                    //判断显示内容
                    if (ImageType.ContainsKey(extension))
                    {
                        //如果是图片就直接输出img
                        FileHtml = "<img onload=\"javascript:if(this.width>68)this.width=68;if(this.height>68)this.height=68\" class=\"FileItem\" src=\"" + AppSetting.UploadUrl + "/" + Member.ID + "/" + RelativePath + "\" />";
                    }
                    else
                    {
                        //非图片
                        FileHtml = "<img class=\"FileItem\" src=\"/Files/Images/Icon_OtherType.gif\" FileInfo=\"" + UploadHref + "/" + RelativePath + "\" /><br />" + drFileData["FileName"];
                    }
                }

            }
        }
    }
}
