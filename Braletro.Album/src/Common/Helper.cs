/*
 * Turns a photo's stored relative path into a disk path, a site-relative URL or a full URL,
 * optionally pointing at the thumbnail. The public overloads all route into one private method,
 * which picks the base and the separator. Thumbnail paths are made by inserting Small before the
 * file extension.
 */
using System;
using System.Web;
using Braletro.Common;

namespace Braletro.Album.Common
{
    /// <summary>
    /// 相册辅助类
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// 取得相片HTTP完整路径
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="GetSmall"></param>
        /// <returns></returns>
        public static string GetPhotoUrl(string FilePath, bool GetSmall)
        {
            // Returns the URL form relative to UploadDirectory.
            return GetPhotoPath(FilePath, GetSmall, true, false);
        }

        /// <summary>
        /// 取得相片HTTP完整路径
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="GetSmall"></param>
        /// <param name="GetFullUrl"></param>
        /// <returns></returns>
        public static string GetPhotoUrl(string FilePath, bool GetSmall, bool GetFullUrl)
        {
            // Passing GetFullUrl as true switches the base from UploadDirectory to UploadUrl.
            return GetPhotoPath(FilePath, GetSmall, true, GetFullUrl);
        }

        /// <summary>
        /// 取得相片完整路径
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="GetSmall"></param>
        /// <returns></returns>
        public static string GetPhotoPath(string FilePath, bool GetSmall)
        {
            // Returns the disk form under UploadPath, with a backslash separator.
            return GetPhotoPath(FilePath, GetSmall, false, false);
        }

        /// <summary>
        /// 取得相片完整路径
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="GetSmall"></param>
        /// <param name="GetUrl"></param>
        /// <param name="GetFullUrl"></param>
        /// <returns></returns>
        private static string GetPhotoPath(string FilePath, bool GetSmall, bool GetUrl, bool GetFullUrl)
        {
            string p;
            if (GetUrl)
            {
                // Backslashes become slashes and leading or trailing slashes are stripped, so
                // \a\b.jpg becomes a/b.jpg and exactly one slash joins it to the base. A null
                // FilePath throws here.
                FilePath = FilePath.Replace("\\", "/").Trim(new char[] { '/' });
                if (GetFullUrl)
                {
                    p = AppSetting.UploadUrl + "/" + FilePath;
                }
                else
                {
                    p = AppSetting.UploadDirectory + "/" + FilePath;
                }
            }
            else
            {
                // The disk branch joins FilePath unchanged after a backslash. A null FilePath
                // becomes an empty string through concatenation.
                p = AppSetting.UploadPath + "\\" + FilePath;
            }

            if (GetSmall)
            {
                // Applied after the base is added, so the last-dot search runs over the whole
                // string, base included.
                p = ConvertSmallPhotoPath(p);
            }
         
            return p;
        }

        /// <summary>
        /// 取相片小图路径
        /// </summary>
        /// <param name="PhotoPath"></param>
        /// <returns></returns>
        public static string ConvertSmallPhotoPath(string PhotoPath)
        {
            // Inserts Small before the last dot, so .../a/b.jpg becomes .../a/bSmall.jpg. If there
            // is no dot, LastIndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
            PhotoPath = PhotoPath.Substring(0, PhotoPath.LastIndexOf("."))
                + "Small"
                + PhotoPath.Substring(PhotoPath.LastIndexOf("."));
            return PhotoPath;
        }
    }
}
