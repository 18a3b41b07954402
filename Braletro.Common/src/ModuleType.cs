/*
 * Describes the site's content modules: each ModuleType pairs a TypeName key with a numeric
 * TypeID, a display name and three PowerBit numbers, and Get builds the fixed table of seven
 * modules. The table is rebuilt on every call with no caching, so returned instances are fresh and
 * edits to them are not seen by later calls. Get(TypeName) builds the same table and picks one
 * entry from it.
 */
using System.Collections.Generic;
using Braletro.Common.BusinessRules;
using Braletro.Common.Dictionary;

namespace Braletro.Common
{
    public class ModuleType
    {
        private string m_TypeName;
        private int m_TypeID;
        private string m_DisplayName;
        private int m_Category_PowerBit;
        private int m_Comment_PowerBit;
        private int m_GuestBook_PowerBit;

        public ModuleType()
        {
        }
        /// <summary>
        /// A module by name: the registered module's data when Get knows the name, otherwise only
        /// the name (a system type such as "Blog").
        /// </summary>
        public ModuleType(string TypeName)
        {
            ModuleType Entity = Get(TypeName);
            m_TypeName = TypeName;
            if (Entity != null)
            {
                m_TypeID = Entity.TypeID;
                m_DisplayName = Entity.DisplayName;
                m_Category_PowerBit = Entity.Category_PowerBit;
                m_Comment_PowerBit = Entity.Comment_PowerBit;
                m_GuestBook_PowerBit = Entity.GuestBook_PowerBit;
            }
        }
       
        public static Dictionary<string, ModuleType> Get()
        {
            Dictionary<string, ModuleType> _List = new Dictionary<string, ModuleType>();
            // Entity is reassigned to a new instance before each block, so every dictionary value
            // is a separate object. TypeName is the key, so a repeated name makes Add throw
            // ArgumentException.
            ModuleType Entity = new ModuleType();
            Entity.TypeName = "Braletro.Blog";
            // TypeIDs run consecutively from 1200 to 1206 in the order the modules are added.
            Entity.TypeID = 1200;
            Entity.DisplayName = "博客";
            Entity.Category_PowerBit = 0;
            Entity.Comment_PowerBit = 0;
            Entity.GuestBook_PowerBit = 0;
            _List.Add(Entity.TypeName, Entity);

            Entity = new ModuleType();
            Entity.TypeName = "Braletro.Article";
            Entity.TypeID = 1201;
            Entity.DisplayName = "日志";
            Entity.Category_PowerBit = 20;
            Entity.Comment_PowerBit = 21;
            Entity.GuestBook_PowerBit = 0; ;
            _List.Add(Entity.TypeName, Entity);

            Entity = new ModuleType();
            Entity.TypeName = "Braletro.Blog.Friend";
            Entity.TypeID = 1202;
            Entity.DisplayName = "好友";
            Entity.Category_PowerBit = 0;
            Entity.Comment_PowerBit = 0;
            Entity.GuestBook_PowerBit = 0;
            _List.Add(Entity.TypeName, Entity);

            Entity = new ModuleType();
            Entity.TypeName = "Braletro.Blog.Group";
            Entity.TypeID = 1203;
            Entity.DisplayName = "圈子";
            Entity.Category_PowerBit = 0;
            Entity.Comment_PowerBit = 0;
            Entity.GuestBook_PowerBit = 0;
            _List.Add(Entity.TypeName, Entity);

            Entity = new ModuleType();
            Entity.TypeName = "Braletro.Album.Photo";
            Entity.TypeID = 1204;
            Entity.DisplayName = "相片";
            Entity.Category_PowerBit = 0;
            Entity.Comment_PowerBit = 29;
            Entity.GuestBook_PowerBit = 0;
            _List.Add(Entity.TypeName, Entity);

            Entity = new ModuleType();
            Entity.TypeName = "Braletro.Blog.Music";
            Entity.TypeID = 1205;
            Entity.DisplayName = "音乐";
            Entity.Category_PowerBit = 0;
            Entity.Comment_PowerBit = 0;
            Entity.GuestBook_PowerBit = 0;
            _List.Add(Entity.TypeName, Entity);

            Entity = new ModuleType();
            Entity.TypeName = "Braletro.Blog.Video";
            Entity.TypeID = 1206;
            Entity.DisplayName = "视频";
            Entity.Category_PowerBit = 0;
            Entity.Comment_PowerBit = 0;
            Entity.GuestBook_PowerBit = 0;
            _List.Add(Entity.TypeName, Entity);
            
            return _List;
        }
        public static ModuleType Get(string TypeName)
        {
            // Each lookup builds the whole seven-entry table, so a caller needing several modules
            // can call Get() once and index the result.
            Dictionary<string, ModuleType> _List = Get();
            // The lookup uses the default case-sensitive comparer, so "braletro.blog" returns null;
            // a null TypeName makes ContainsKey throw ArgumentNullException.
            if (_List.ContainsKey(TypeName) == false)
            {
                return null;
            }
            else
            {
                return _List[TypeName];
            }
        }

        /// <summary>
        /// Plain properties over the private fields; Get fills them, and nothing here checks their
        /// values.
        /// </summary>
        public string TypeName
        {
            get { return m_TypeName; }
            set { m_TypeName=value; }
        }
        public int TypeID
        {
            get { return m_TypeID; }
            set { m_TypeID=value; }
        }
        public string DisplayName
        {
            get { return m_DisplayName; }
            set { m_DisplayName=value; }
        }
        public int Category_PowerBit
        {
            get { return m_Category_PowerBit; }
            set { m_Category_PowerBit=value; }
        }
        public int Comment_PowerBit
        {
            get { return m_Comment_PowerBit; }
            set { m_Comment_PowerBit=value; }
        }
        public int GuestBook_PowerBit
        {
            get { return m_GuestBook_PowerBit; }
            set { m_GuestBook_PowerBit=value; }
        }
    }
}
