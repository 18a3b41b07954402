/*
 * Serializable entity for a stored file record, extending BaseClass. Each property has a string
 * constant holding its name, for use in queries such as Expression.Eq. Each also has bound
 * constants: _MixValue/_MaxValue for numbers, _MixLength/_MaxLength for strings, and a
 * seven-character _SafeLevel flag string for text. The setters store values unchanged, so these
 * bounds apply only where other code reads the constants.
 */
using System;

using NHibernate;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Helper.Validate;


namespace Braletro.Public.Entity
{
    /// <summary>
    /// 文件资料 实体类
    /// </summary>
    [Serializable()]
    public class pbFiles : BaseClass
    {
        #region 字段、属性 定义

        /// <summary>
        /// The __ constants equal the property names, which lets criteria refer to properties
        /// without literal strings.
        /// </summary>
        public const string __ParentID = "ParentID";
        public const int ParentID_MixValue = 0;
        public const int ParentID_MaxValue = 2147483647;
        public const string __CategoryID = "CategoryID";
        public const int CategoryID_MixValue = 0;
        public const int CategoryID_MaxValue = 2147483647;
        public const string __MemberID = "MemberID";
        /// <summary>
        /// MemberID's lower bound is 1, while ParentID and CategoryID allow 0.
        /// </summary>
        public const int MemberID_MixValue = 1;
        public const int MemberID_MaxValue = 2147483647;
        public const string __ViewNum = "ViewNum";
        public const int ViewNum_MixValue = 0;
        public const int ViewNum_MaxValue = 2147483647;
        public const string __FileName = "FileName";
        /// <summary>
        /// FileName must be 1 to 60 characters.
        /// </summary>
        public const int FileName_MixLength = 1;
        public const int FileName_MaxLength = 60;
        public const string FileName_SafeLevel = "1111110";
        public const string __FilePath = "FilePath";
        /// <summary>
        /// FilePath allows 1 to 255 characters, a longer limit than FileName.
        /// </summary>
        public const int FilePath_MixLength = 1;
        public const int FilePath_MaxLength = 255;
        public const string FilePath_SafeLevel = "1111110";
        public const string __FileType = "FileType";
        public const int FileType_MixLength = 1;
        public const int FileType_MaxLength = 60;
        /// <summary>
        /// FileType has its own flag string, different from the other text fields.
        /// </summary>
        public const string FileType_SafeLevel = "1111100";
        public const string __FileSize = "FileSize";
        /// <summary>
        /// FileSize bounds span 0 up to int.MaxValue.
        /// </summary>
        public const int FileSize_MixValue = 0;
        public const int FileSize_MaxValue = 2147483647;
        public const string __Description = "Description";
        /// <summary>
        /// Description and Tag may be empty, because their minimum length is 0; both allow up to
        /// 255 characters.
        /// </summary>
        public const int Description_MixLength = 0;
        public const int Description_MaxLength = 255;
        public const string Description_SafeLevel = "1111110";
        public const string __Tag = "Tag";
        public const int Tag_MixLength = 0;
        public const int Tag_MaxLength = 255;
        public const string Tag_SafeLevel = "1111110";

        /// <summary>
        /// Each property has a private backing field that its setter assigns directly, with no
        /// validation.
        /// </summary>
        private int m_ParentID;
        /// <summary>
        /// 上级ID
        /// </summary>
        public int ParentID
        {
            get { return m_ParentID; }
            set
            {
                m_ParentID = value;
            }
        }

        private int m_CategoryID;
        /// <summary>
        /// 分类
        /// </summary>
        public int CategoryID
        {
            get { return m_CategoryID; }
            set
            {
                m_CategoryID = value;
            }
        }

        private int m_MemberID;
        /// <summary>
        /// 成员ID
        /// </summary>
        public int MemberID
        {
            get { return m_MemberID; }
            set
            {
                m_MemberID = value;
            }
        }

        /// <summary>
        /// Stored as Int16, so the property itself holds only -32768..32767.
        /// </summary>
        private Int16 m_ViewNum;
        /// <summary>
        /// 点击次数
        /// </summary>
        public Int16 ViewNum
        {
            get { return m_ViewNum; }
            set
            {
                m_ViewNum = value;
            }
        }

        private string m_FileName;
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName
        {
            get { return m_FileName; }
            set
            {
                m_FileName = value;
            }
        }

        private string m_FilePath;
        /// <summary>
        /// 物理存放路径
        /// </summary>
        public string FilePath
        {
            get { return m_FilePath; }
            set
            {
                m_FilePath = value;
            }
        }

        private string m_FileType;
        /// <summary>
        /// 文件类型
        /// </summary>
        public string FileType
        {
            get { return m_FileType; }
            set
            {
                m_FileType = value;
            }
        }

        /// <summary>
        /// An int field, so sizes are capped at 2147483647.
        /// </summary>
        private int m_FileSize;
        /// <summary>
        /// 文件大小
        /// </summary>
        public int FileSize
        {
            get { return m_FileSize; }
            set
            {
                m_FileSize = value;
            }
        }

        private string m_Description;
        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
            }
        }

        private string m_Tag;
        /// <summary>
        /// 标签
        /// </summary>
        public string Tag
        {
            get { return m_Tag; }
            set
            {
                m_Tag = value;
            }
        }

        #endregion
    }
}
