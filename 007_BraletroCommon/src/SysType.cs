/*
 * Names the site folder of each system (module): the pages of a system live in the folder named
 * after its system type, e.g. "Blog" or "Public".
 */
namespace Braletro.Common
{
    public class SysType
    {
        /// <summary>
        /// The folder, relative to the site root, that holds the pages of the given system type.
        /// </summary>
        public static string GetPath(string SysTypeName)
        {
            return SysTypeName;
        }
    }
}
