// Stands in for the outside upload control Bestcomy.Web.Controls.Upload.AspnetUpload, which no package registry serves.
// Written from its callers in the site: it reads the files posted with the request; no progress bar.
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Bestcomy.Web.Controls.Upload
{
    public class AspnetUpload : Control
    {
        private string uploadFolder = String.Empty;

        /// <summary>Kept as set; posted files are read from the request and saved where the caller says.</summary>
        public string UploadFolder
        {
            get { return uploadFolder; }
            set { uploadFolder = value; }
        }

        /// <summary>
        /// Makes the form of the button's page post files (multipart/form-data); shows no progress bar.
        /// </summary>
        public void RegisterModelessProgressBar(Button button)
        {
            HtmlForm form = button.Page == null ? null : button.Page.Form;
            if (form != null)
                form.Enctype = "multipart/form-data";
        }

        /// <summary>The file posted under the input name inputName, or null when none was chosen.</summary>
        public static UploadFile GetUploadFile(string inputName)
        {
            HttpPostedFile posted = HttpContext.Current.Request.Files[inputName];
            if (posted == null || String.IsNullOrEmpty(posted.FileName))
                return null;
            return new UploadFile(posted);
        }
    }
}
