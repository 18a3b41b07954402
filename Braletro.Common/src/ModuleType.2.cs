/*
 * Describes the application's module types: each ModuleType holds a name, a numeric id, a display
 * label and three permission bit numbers. The static Get builds the full table in code as a
 * dictionary keyed by TypeName, and Get(string) looks one entry up in it. Nothing is cached, so
 * each call creates new objects, and changes made to a returned instance do not reach later calls.
 */
using System.Collections.Generic;
using Braletro.Common.Helper.Caching;
using Braletro.Common.BLL;
using Braletro.Common.Entity;
using System.Web;
namespace Braletro.Common
{
    /// <summary>
    /// 应用程序的模块类型
    /// </summary>
    public class ModuleType
    {
        private string m_TypeName;
        private int m_TypeID = 0;
        private string m_DisplayName;
        /// <summary>
        /// The three PowerBit fields start at 0; Get sets non-zero values only for Braletro.Article
        /// (20 for category, 21 for comment) and Braletro.Album.Photo (29 for comment).
        /// </summary>
        private int m_Category_PowerBit = 0;
        private int m_Comment_PowerBit = 0;
        private int m_GuestBook_PowerBit = 0;
        /// <summary>
        /// Each entry is added under its TypeName. Dictionary.Add throws on a repeated key, so a
        /// new entry needs a name not already used. TypeIDs run from 1200 to 1206 in insertion
        /// order.
        /// </summary>
        public static Dictionary<string, ModuleType> Get()
        {
            Dictionary<string, ModuleType> oResult = new Dictionary<string, ModuleType>();
            ModuleType _ModuleType = new ModuleType();
            _ModuleType.TypeName = "Braletro.Blog";
            _ModuleType.TypeID = 1200;
            _ModuleType.DisplayName = "博客";
            _ModuleType.Category_PowerBit = 0;
            _ModuleType.Comment_PowerBit = 0;
            _ModuleType.GuestBook_PowerBit = 0;
            oResult.Add(_ModuleType.TypeName, _ModuleType);
            // A fresh instance is needed before each entry because the dictionary stores
            // references; reusing the previous object would overwrite that entry's values too.
            _ModuleType = new ModuleType();
            _ModuleType.TypeName = "Braletro.Article";
            _ModuleType.TypeID = 1201;
            _ModuleType.DisplayName = "日志";
            _ModuleType.Category_PowerBit = 20;
            _ModuleType.Comment_PowerBit = 21;
            _ModuleType.GuestBook_PowerBit = 0;
            oResult.Add(_ModuleType.TypeName, _ModuleType);

            _ModuleType = new ModuleType();
            _ModuleType.TypeName = "Braletro.Blog.Friend";
            _ModuleType.TypeID = 1202;
            _ModuleType.DisplayName = "好友";
            _ModuleType.Category_PowerBit = 0;
            _ModuleType.Comment_PowerBit = 0;
            _ModuleType.GuestBook_PowerBit = 0;
            oResult.Add(_ModuleType.TypeName, _ModuleType);

            _ModuleType = new ModuleType();
            _ModuleType.TypeName = "Braletro.Blog.Group";
            _ModuleType.TypeID = 1203;
            _ModuleType.DisplayName = "圈子";
            _ModuleType.Category_PowerBit = 0;
            _ModuleType.Comment_PowerBit = 0;
            _ModuleType.GuestBook_PowerBit = 0;
            oResult.Add(_ModuleType.TypeName, _ModuleType);

            _ModuleType = new ModuleType();
            _ModuleType.TypeName = "Braletro.Album.Photo";
            _ModuleType.TypeID = 1204;
            _ModuleType.DisplayName = "相片";
            _ModuleType.Category_PowerBit = 0;
            _ModuleType.Comment_PowerBit = 29;
            _ModuleType.GuestBook_PowerBit = 0;
            oResult.Add(_ModuleType.TypeName, _ModuleType);
            _ModuleType = new ModuleType();
            _ModuleType.TypeName = "Braletro.Blog.Music";
            _ModuleType.TypeID = 1205;
            _ModuleType.DisplayName = "音乐";
            _ModuleType.Category_PowerBit = 0;
            _ModuleType.Comment_PowerBit = 0;
            _ModuleType.GuestBook_PowerBit = 0;
            oResult.Add(_ModuleType.TypeName, _ModuleType);
            _ModuleType = new ModuleType();
            _ModuleType.TypeName = "Braletro.Blog.Video";
            _ModuleType.TypeID = 1206;
            _ModuleType.DisplayName = "视频";
            _ModuleType.Category_PowerBit = 0;
            _ModuleType.Comment_PowerBit = 0;
            _ModuleType.GuestBook_PowerBit = 0;
            oResult.Add(_ModuleType.TypeName, _ModuleType);
            return oResult;
        }
        /// <summary>
        /// Rebuilds the whole table on each call, then returns null for an unknown name.
        /// Get("Braletro.Article") returns the entry with TypeID 1201, but the match is
        /// case-sensitive under the default string comparer, so "braletro.article" finds nothing. A
        /// null name makes ContainsKey throw.
        /// </summary>
        public static ModuleType Get(string TypeName)
        {
            Dictionary<string, ModuleType> DictionaryModuleType = Get();
            if (!DictionaryModuleType.ContainsKey(TypeName))
                return null;
            else
                return DictionaryModuleType[TypeName];
        }
        public string TypeName
        {
            get { return m_TypeName; }
            set { m_TypeName = value; }
        }
        public int TypeID
        {
            get { return m_TypeID; }
            set { m_TypeID = value; }
        }
        public string DisplayName
        {
            get { return m_DisplayName; }
            set { m_DisplayName = value; }
        }
        public int Category_PowerBit
        {
            get { return m_Category_PowerBit; }
            set { m_Category_PowerBit = value; }
        }
        public int Comment_PowerBit
        {
            get { return m_Comment_PowerBit; }
            set { m_Comment_PowerBit = value; }
        }
        public int GuestBook_PowerBit
        {
            get { return m_GuestBook_PowerBit; }
            set { m_GuestBook_PowerBit = value; }
        }
    }
}
