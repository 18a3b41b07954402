using System;
using Braletro.Common;
using Braletro.Common.Dictionary;
using Braletro.Common.Helper;

namespace Braletro.Album.Common
{
	public class Helper
    {
        public static string GetPhotoUrl(string FilePath, bool GetSmall)
		{
            return GetPhotoPath(FilePath, GetSmall, true, false);
		}

        public static string GetPhotoUrl(string FilePath, bool GetSmall, bool GetFullUrl)
        {
            return GetPhotoPath(FilePath, GetSmall, true, GetFullUrl);
        }
		
		public static string GetPhotoPath(string FilePath, bool GetSmall)
		{
            return GetPhotoPath(FilePath, GetSmall, false, false);

        }

        private static string GetPhotoPath(string FilePath, bool GetSmall, bool GetUrl, bool GetFullUrl)
        {
            String ReturnValue;
            if (GetUrl)
            {
                FilePath = FilePath.Replace("\\", "/").Trim(new char[] { '/' });
                if (GetFullUrl)
                {
                    ReturnValue = AppSetting.UploadUrl + "/" + FilePath;
                }
                else
                {
                    ReturnValue = AppSetting.UploadDirectory + "/" + FilePath;
                }
            }
            else
                ReturnValue = AppSetting.UploadPath + "\\" + FilePath;
            if (GetSmall)
            {
                ReturnValue = Album.Common.Helper.ConvertSmallPhotoPath(ReturnValue);
            }
            return ReturnValue;
        }
        public static string ConvertSmallPhotoPath(string PhotoPath)
        {
            PhotoPath = PhotoPath.Substring(0, PhotoPath.LastIndexOf(".")) + "Small" + PhotoPath.Substring(PhotoPath.LastIndexOf("."));
            return PhotoPath;
        }
	}
}
