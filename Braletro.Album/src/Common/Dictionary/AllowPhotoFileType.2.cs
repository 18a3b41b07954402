namespace Braletro.Album.Common.Dictionary
{
	public class AllowPhotoFileType
	{
        public static string[] Get()
		{
            return new string[] { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };
		}

	}
}
