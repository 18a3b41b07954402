/*
 * Lists the lowercase file extensions, each with its leading dot, that count as allowed photo
 * formats.
 */
using System.Collections.Generic;

namespace Braletro.Album.Common.Dictionary
{
    /// <summary>
    /// 允许的相片格式
    /// </summary>
    public class AllowPhotoFileType
    {
        /// <summary>
        /// 取得相片格式列表
        /// </summary>
        /// <returns></returns>
        public static string[] Get()
        {
            // A new array is built on every call, so a caller that changes its copy cannot affect
            // the next caller.
            return new string[] { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };
        }
    }
}
