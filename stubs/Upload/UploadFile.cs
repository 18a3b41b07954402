// Stands in for the outside class Bestcomy.Web.Controls.Upload.UploadFile, which no package registry serves.
// Written from its callers in the site: one file posted with the request.
using System;
using System.Web;

namespace Bestcomy.Web.Controls.Upload
{
    public class UploadFile
    {
        private readonly HttpPostedFile posted;

        internal UploadFile(HttpPostedFile posted)
        {
            this.posted = posted;
        }

        /// <summary>The client's file name, without any client folder.</summary>
        public string FileName
        {
            get
            {
                string name = posted.FileName;
                return name.Substring(Math.Max(name.LastIndexOf('\\'), name.LastIndexOf('/')) + 1);
            }
        }

        public int ContentLength
        {
            get { return posted.ContentLength; }
        }

        public string ContentType
        {
            get { return posted.ContentType; }
        }

        public void SaveAs(string path)
        {
            posted.SaveAs(path);
        }
    }
}
