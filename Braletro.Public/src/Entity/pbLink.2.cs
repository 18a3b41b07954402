/*
 * Maps one Link row: the link's category, rating, order, visibility, name, address, icons, target,
 * description, rel, RSS address and notes. Every field has a string constant holding its name, and
 * each field except Visible has range or length constants; the string fields also carry a
 * SafeLevel string. Properties store and return values unchanged, so nothing here enforces the
 * constants. The class is Serializable and inherits its ID from BaseClass, which the link cache
 * uses as its key.
 */
using System;
using Braletro.Common.Entity;

namespace Braletro.Public.Entity
{
    /// <summary>
    /// 表的类映射[Link]
    /// </summary>
    [Serializable]
    public class pbLink : BaseClass
    {
        /// <summary>
        /// 栏目ID
        /// </summary>
        public const string            __CategoryID = "CategoryID";
        /// <summary>
        /// CategoryID starts at 1, so 0 falls outside its range.
        /// </summary>
        public const Int32             CategoryID_MixValue = 1;
        public const Int32             CategoryID_MaxValue = int.MaxValue;
        /// <summary>
        /// 级别[0-10级10级为推荐度最高]
        /// </summary>
        public const string            __Rating = "Rating";
        /// <summary>
        /// These equal Int16.MinValue and Int16.MaxValue, so every value the Rating field can hold
        /// lies inside them.
        /// </summary>
        public const Int16             Rating_MixValue = -32768;
        public const Int16             Rating_MaxValue = 32767;
        /// <summary>
        /// 排序ID
        /// </summary>
        public const string            __Order = "Order";
        /// <summary>
        /// Order spans the whole Int32 range.
        /// </summary>
        public const Int32             Order_MixValue = Int32.MinValue;
        public const Int32             Order_MaxValue = Int32.MaxValue;
        /// <summary>
        /// 是否显示
        /// </summary>
        public const string            __Visible = "Visible";
        /// <summary>
        /// 链接名称
        /// </summary>
        public const string            __Name = "Name";
        /// <summary>
        /// Name and Url both need at least 1 character; Name allows 120 and Url 255.
        /// </summary>
        public const Int32             Name_MixLength = 1;
        public const Int32             Name_MaxLength = 120;
        public const String            Name_SafeLevel = "1111100";
        /// <summary>
        /// 链接地址
        /// </summary>
        public const string            __Url = "Url";
        /// <summary>
        /// Url may not be empty, unlike Icon, Image, Target, Description, Rel, RssUrl and Notes,
        /// whose lengths start at 0.
        /// </summary>
        public const Int32             Url_MixLength = 1;
        public const Int32             Url_MaxLength = 255;
        public const String            Url_SafeLevel = "1111100";
        /// <summary>
        /// 小图标图片名
        /// </summary>
        public const string            __Icon = "Icon";
        /// <summary>
        /// Icon is capped at 60 characters, Image at 255.
        /// </summary>
        public const Int32             Icon_MixLength = 0;
        public const Int32             Icon_MaxLength = 60;
        public const String            Icon_SafeLevel = "1111100";
        /// <summary>
        /// 大图标图片名
        /// </summary>
        public const string            __Image = "Image";
        public const Int32             Image_MixLength = 0;
        public const Int32             Image_MaxLength = 255;
        public const String            Image_SafeLevel = "1111100";
        /// <summary>
        /// 链接目标窗口
        /// </summary>
        public const string            __Target = "Target";
        /// <summary>
        /// Target may be empty and allows up to 20 characters.
        /// </summary>
        public const Int32             Target_MixLength = 0;
        public const Int32             Target_MaxLength = 20;
        /// <summary>
        /// Target and Rel share this SafeLevel string, which differs from the one that Name, Url,
        /// Icon, Image and RssUrl share.
        /// </summary>
        public const String            Target_SafeLevel = "1111110";
        /// <summary>
        /// 提示信息
        /// </summary>
        public const string            __Description = "Description";
        public const Int32             Description_MixLength = 0;
        public const Int32             Description_MaxLength = 255;
        /// <summary>
        /// Description has its own SafeLevel string, and Notes has yet another.
        /// </summary>
        public const String            Description_SafeLevel = "1111000";
        /// <summary>
        /// 链接文件属性[nofollow|next|canonical|alternate]
        /// </summary>
        public const string            __Rel = "Rel";
        public const Int32             Rel_MixLength = 0;
        public const Int32             Rel_MaxLength = 255;
        public const String            Rel_SafeLevel = "1111110";
        /// <summary>
        /// RSS的地址
        /// </summary>
        public const string            __RssUrl = "RssUrl";
        public const Int32             RssUrl_MixLength = 0;
        public const Int32             RssUrl_MaxLength = 255;
        public const String            RssUrl_SafeLevel = "1111100";
        /// <summary>
        /// 备注信息
        /// </summary>
        public const string            __Notes = "Notes";
        public const Int32             Notes_MixLength = 0;
        /// <summary>
        /// Notes is the longest field, up to 4000 characters, and may be empty.
        /// </summary>
        public const Int32             Notes_MaxLength = 4000;
        public const String            Notes_SafeLevel = "1100000";

        /// <summary>
        /// CategoryID is stored as given; assigning 0 is not rejected even though
        /// CategoryID_MixValue is 1.
        /// </summary>
        private Int32                  m_CategoryID;
        public Int32                   CategoryID
        {
            get
            {
                return m_CategoryID;
            }
            set
            {
                m_CategoryID                      = value;
            }
        }
        /// <summary>
        /// Rating is held as Int16, the same type as its range constants.
        /// </summary>
        private Int16                  m_Rating;
        public Int16                   Rating
        {
            get
            {
                return m_Rating;
            }
            set
            {
                m_Rating                          = value;
            }
        }
        private Int32                  m_Order;
        public Int32                   Order
        {
            get
            {
                return m_Order;
            }
            set
            {
                m_Order                           = value;
            }
        }
        private Boolean                m_Visible;
        public Boolean                 Visible
        {
            get
            {
                return m_Visible;
            }
            set
            {
                m_Visible                         = value;
            }
        }
        private String                 m_Name;
        public String                  Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name                            = value;
            }
        }
        private String                 m_Url;
        public String                  Url
        {
            get
            {
                return m_Url;
            }
            set
            {
                m_Url                             = value;
            }
        }
        private String                 m_Icon;
        public String                  Icon
        {
            get
            {
                return m_Icon;
            }
            set
            {
                m_Icon                            = value;
            }
        }
        private String                 m_Image;
        public String                  Image
        {
            get
            {
                return m_Image;
            }
            set
            {
                m_Image                           = value;
            }
        }
        private String                 m_Target;
        public String                  Target
        {
            get
            {
                return m_Target;
            }
            set
            {
                m_Target                          = value;
            }
        }
        private String                 m_Description;
        public String                  Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description                     = value;
            }
        }
        private String                 m_Rel;
        public String                  Rel
        {
            get
            {
                return m_Rel;
            }
            set
            {
                m_Rel                             = value;
            }
        }
        private String                 m_RssUrl;
        public String                  RssUrl
        {
            get
            {
                return m_RssUrl;
            }
            set
            {
                m_RssUrl                          = value;
            }
        }
        private String                 m_Notes;
        public String                  Notes
        {
            get
            {
                return m_Notes;
            }
            set
            {
                m_Notes                           = value;
            }
        }
    }
}
