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

        /// <summary>
        /// The installed system types, one row each: Name (the key GetPath takes) and Path.
        /// </summary>
        public static System.Data.DataSet LoadDataSet()
        {
            System.Data.DataTable dt = new System.Data.DataTable("SysType");
            dt.Columns.Add("Name");
            dt.Columns.Add("Path");
            foreach (string name in new string[] { "Public", AppSetting.SysType_Blog })
            {
                dt.Rows.Add(name, GetPath(name));
            }
            System.Data.DataSet ds = new System.Data.DataSet();
            ds.Tables.Add(dt);
            return ds;
        }
    }
}
