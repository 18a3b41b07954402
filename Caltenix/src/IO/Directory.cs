/*
 * Walks a folder path one level at a time, checks each level, optionally creates the missing ones,
 * and reports whether the last level it handled exists.
 */
using System;
using System.Web;
using System.IO;

namespace Caltenix.IO
{
    public class Directory
    {
        public Directory()
        {
        }
        #region 类方法
        /// <summary>
        /// Slashes become backslashes and the path is split, then each growing prefix is checked in
        /// turn: C:/data/logs gives C:, C:\data, then C:\data\logs. Result is overwritten at every
        /// level, so it reflects only the last one handled. Empty segments are skipped, so a
        /// trailing or doubled separator is ignored; a path starting with a separator (a rooted
        /// Unix path) starts at the root. An empty path returns true.
        /// </summary>
        static public bool Exists(string DirectoryPath,bool AutoCreate)
        {
            bool Result = true;
            string NewPath = DirectoryPath.Replace("/", "\\");
            string[] PathArray = NewPath.Split('\\');
            string HeadPath = string.Empty ;
            foreach (string PathItem in PathArray)
            {
                if (string.IsNullOrEmpty(PathItem))
                {
                    if (HeadPath == string.Empty && NewPath.StartsWith("\\")) HeadPath = @"\";
                    continue;
                }
                if (!string.IsNullOrEmpty(HeadPath))
                {
                    HeadPath = HeadPath.TrimEnd('\\') + @"\" + PathItem;
                }
                else
                {
                    HeadPath = PathItem;
                }
                if (!System.IO.Directory.Exists(HeadPath))
                {
                    if(AutoCreate)
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(HeadPath);
                            Result = true;
                        }
                        catch
                        {
                            Result = false;
                        }
                    }
                    else
                    {
                        Result = false;
                    }
                }
                else
                {
                    Result = true;
                }
            }
            return Result;
        }
        #endregion
    }
}
