/*
 * Holds one album photo as a serializable record whose fields are exposed through plain get/set
 * properties. Next to each property are a string constant holding that property's exact name and a
 * pair of numeric bounds (MixValue/MaxValue or MixLength/MaxLength). Text properties also get a
 * SafeLevel string. The properties never read these constants, so any checking against them
 * happens in the code that reads them. The ID used in the photo cache key is not declared here and
 * comes from the BaseClass this type derives from.
 */
using System;
using Braletro.Common.Entity;

namespace Braletro.Album.Entity
{
    /// <summary>
    /// Entity class of Photo.
    /// </summary>
    [Serializable]
    public class Photo : BaseClass
    {
        #region Constants
        /// <summary>
        /// String constant of key property AlbumID.
        /// </summary>
        public const string __AlbumID = "AlbumID";
        /// <summary>
        /// Int constant of property AlbumID MixValue.
        /// </summary>
        public const int AlbumID_MixValue = 1;
        /// <summary>
        /// Int constant of property AlbumID MaxValue.
        /// </summary>
        public const int AlbumID_MaxValue = 2147483647;
        /// <summary>
        /// String constant of key property BlogID.
        /// </summary>
        public const string __BlogID = "BlogID";
        /// <summary>
        /// Int constant of property BlogID MixValue.
        /// </summary>
        public const int BlogID_MixValue = 1;
        /// <summary>
        /// Int constant of property BlogID MaxValue.
        /// </summary>
        public const int BlogID_MaxValue = 2147483647;
        /// <summary>
        /// String constant of key property ChannelID.
        /// </summary>
        public const string __ChannelID = "ChannelID";
        /// <summary>
        /// Int constant of property ChannelID MixValue.
        /// </summary>
        public const int ChannelID_MixValue = 1;
        /// <summary>
        /// Int constant of property ChannelID MaxValue.
        /// </summary>
        public const int ChannelID_MaxValue = 2147483647;
        /// <summary>
        /// String constant of key property ViewStatus.
        /// </summary>
        public const string __ViewStatus = "ViewStatus";
        /// <summary>
        /// Short constant of property ViewStatus MixValue.
        /// </summary>
        public const short ViewStatus_MixValue = 1;
        /// <summary>
        /// Short constant of property ViewStatus MaxValue.
        /// </summary>
        public const short ViewStatus_MaxValue = 5;
        /// <summary>
        /// String constant of key property Commend.
        /// </summary>
        public const string __Commend = "Commend";
        /// <summary>
        /// Short constant of property Commend MixValue.
        /// </summary>
        public const short Commend_MixValue = 0;
        /// <summary>
        /// Short constant of property Commend MaxValue.
        /// </summary>
        public const short Commend_MaxValue = 32767;
        /// <summary>
        /// String constant of key property CommendOrder.
        /// </summary>
        public const string __CommendOrder = "CommendOrder";
        /// <summary>
        /// Short constant of property CommendOrder MixValue.
        /// </summary>
        public const short CommendOrder_MixValue = 0;
        /// <summary>
        /// Short constant of property CommendOrder MaxValue.
        /// </summary>
        public const short CommendOrder_MaxValue = 32767;
        /// <summary>
        /// String constant of property Title.
        /// </summary>
        public const string __Title = "Title";
        /// <summary>
        /// Int constant of property Title MixLength.
        /// </summary>
        public const int Title_MixLength = 1;
        /// <summary>
        /// Int constant of property Title MaxLength.
        /// </summary>
        public const int Title_MaxLength = 255;
        /// <summary>
        /// Level of XSS filter for property Title.
        /// </summary>
        public const string Title_SafeLevel = "1111110";
        /// <summary>
        /// String constant of property Description.
        /// </summary>
        public const string __Description = "Description";
        /// <summary>
        /// Int constant of property Description MixLength.
        /// </summary>
        public const int Description_MixLength = 0;
        /// <summary>
        /// Int constant of property Description MaxLength.
        /// </summary>
        public const int Description_MaxLength = 2000;
        /// <summary>
        /// Level of XSS filter for property Description.
        /// </summary>
        public const string Description_SafeLevel = "1111000";
        /// <summary>
        /// String constant of property Tags.
        /// </summary>
        public const string __Tags = "Tags";
        /// <summary>
        /// Int constant of property Tags MixLength.
        /// </summary>
        public const int Tags_MixLength = 0;
        /// <summary>
        /// Int constant of property Tags MaxLength.
        /// </summary>
        public const int Tags_MaxLength = 255;
        /// <summary>
        /// Level of XSS filter for property Tags.
        /// </summary>
        public const string Tags_SafeLevel = "1111110";
        /// <summary>
        /// String constant of property Password.
        /// </summary>
        public const string __Password = "Password";
        /// <summary>
        /// Int constant of property Password MixLength.
        /// </summary>
        public const int Password_MixLength = 0;
        /// <summary>
        /// Int constant of property Password MaxLength.
        /// </summary>
        public const int Password_MaxLength = 128;
        /// <summary>
        /// Level of XSS filter for property Password.
        /// </summary>
        public const string Password_SafeLevel = "1111110";
        /// <summary>
        /// String constant of property FileName.
        /// </summary>
        public const string __FileName = "FileName";
        /// <summary>
        /// Int constant of property FileName MixLength.
        /// </summary>
        public const int FileName_MixLength = 1;
        /// <summary>
        /// Int constant of property FileName MaxLength.
        /// </summary>
        public const int FileName_MaxLength = 60;
        /// <summary>
        /// Level of XSS filter for property FileName.
        /// </summary>
        public const string FileName_SafeLevel = "1111110";
        /// <summary>
        /// String constant of property FilePath.
        /// </summary>
        public const string __FilePath = "FilePath";
        /// <summary>
        /// Int constant of property FilePath MixLength.
        /// </summary>
        public const int FilePath_MixLength = 1;
        /// <summary>
        /// Int constant of property FilePath MaxLength.
        /// </summary>
        public const int FilePath_MaxLength = 255;
        /// <summary>
        /// Level of XSS filter for property FilePath.
        /// </summary>
        public const string FilePath_SafeLevel = "1111100";
        /// <summary>
        /// String constant of property FileSize.
        /// </summary>
        public const string __FileSize = "FileSize";
        /// <summary>
        /// Int constant of property FileSize MixValue.
        /// </summary>
        public const int FileSize_MixValue = 0;
        /// <summary>
        /// Int constant of property FileSize MaxValue.
        /// </summary>
        public const int FileSize_MaxValue = 2147483647;
        /// <summary>
        /// String constant of property ViewCount.
        /// </summary>
        public const string __ViewCount = "ViewCount";
        /// <summary>
        /// Int constant of property ViewCount MixValue.
        /// </summary>
        public const int ViewCount_MixValue = 0;
        /// <summary>
        /// Int constant of property ViewCount MaxValue.
        /// </summary>
        public const int ViewCount_MaxValue = 2147483647;
        /// <summary>
        /// String constant of property CommentCount.
        /// </summary>
        public const string __CommentCount = "CommentCount";
        /// <summary>
        /// Int constant of property CommentCount MixValue.
        /// </summary>
        public const int CommentCount_MixValue = 0;
        /// <summary>
        /// Int constant of property CommentCount MaxValue.
        /// </summary>
        public const int CommentCount_MaxValue = 2147483647;
        #endregion

        #region Variables
        /// <summary>
        /// Owning album's ID. The stated range starts at 1, so the int default of 0 in a new
        /// instance is outside that range until the field is assigned.
        /// </summary>
        private int m_AlbumID;
        /// <summary>
        /// Blog ID stored with the photo. BlogID_MaxValue of 2147483647 is int.MaxValue, so the
        /// upper bound is simply the full int range.
        /// </summary>
        private int m_BlogID;
        /// <summary>
        /// Channel ID. As with AlbumID and BlogID, the upper bound is int.MaxValue, so only the
        /// lower bound of 1 narrows the type.
        /// </summary>
        private int m_ChannelID;
        /// <summary>
        /// View permission code held as a short. Its range of 1 to 5 equals
        /// AlbumViewStatus.MixValue and MaxValue, and that list has entries only for 1, 2, 3 and 5.
        /// </summary>
        private short m_ViewStatus;
        /// <summary>
        /// Commend value. Commend_MaxValue of 32767 is short.MaxValue, so any non-negative short is
        /// within range.
        /// </summary>
        private short m_Commend;
        /// <summary>
        /// Explicitly starts at 0, which is both the short default and the CommendOrder_MixValue
        /// lower bound.
        /// </summary>
        private short m_CommendOrder = 0;
        /// <summary>
        /// Title text. With a MixLength of 1 it is required, along with FileName and FilePath,
        /// while Description, Tags and Password allow length 0.
        /// </summary>
        private string m_Title;
        private string m_Description;
        private string m_Tags;
        /// <summary>
        /// Password kept as a string of up to 128 characters. This type stores whatever it is given
        /// and applies no transform to it.
        /// </summary>
        private string m_Password;
        /// <summary>
        /// File name limited to 60 characters by FileName_MaxLength, much shorter than the 255
        /// allowed for FilePath.
        /// </summary>
        private string m_FileName;
        /// <summary>
        /// Relative file path. Helper.GetPhotoPath and GetPhotoUrl take a parameter of the same
        /// name and prefix it with the upload folder or URL. Its SafeLevel string differs from
        /// those of the other text fields.
        /// </summary>
        private string m_FilePath;
        /// <summary>
        /// File size held as an int, so the largest value it can hold is 2147483647, the
        /// FileSize_MaxValue bound.
        /// </summary>
        private int m_FileSize;
        /// <summary>
        /// View counter, explicitly starting at 0. Adding past int.MaxValue wraps to a negative
        /// number in the default unchecked context.
        /// </summary>
        private int m_ViewCount = 0;
        /// <summary>
        /// Comment counter. It starts at the int default of 0 and has the same bounds as ViewCount.
        /// </summary>
        private int m_CommentCount;
        #endregion

        #region Properties
        /// <summary>
        /// 相册ID
        /// Value range: 1 - 2147483647
        /// </summary>        
        public int AlbumID
        {
            get { return m_AlbumID; }
            set { m_AlbumID = value; }
        }

        /// <summary>
        /// 博客ID
        /// Value range: 1 - 2147483647
        /// </summary>        
        public int BlogID
        {
            get { return m_BlogID; }
            set { m_BlogID = value; }
        }

        /// <summary>
        /// 频道ID
        /// Value range: 1 - 2147483647
        /// </summary>        
        public int ChannelID
        {
            get { return m_ChannelID; }
            set { m_ChannelID = value; }
        }

        /// <summary>
        /// 查看权限
        /// Value range: 1 - 5
        /// </summary>        
        public short ViewStatus
        {
            get { return m_ViewStatus; }
            set { m_ViewStatus = value; }
        }

        /// <summary>
        /// 推荐
        /// </summary>        
        public short Commend
        {
            get { return m_Commend; }
            set { m_Commend = value; }
        }

        /// <summary>
        /// 推荐排序
        /// </summary>        
        public short CommendOrder
        {
            // Returns 0 unless a value has been set, because of the field initializer.
            get { return m_CommendOrder; }
            set { m_CommendOrder = value; }
        }

        /// <summary>
        /// 标题
        /// Min length: 1
        /// Max length: 255
        /// XSS filter: True
        /// </summary>        
        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        /// <summary>
        /// 描述
        /// Min length: 0
        /// Max length: 2000
        /// XSS filter: True
        /// </summary>        
        public string Description
        {
            // Description allows 2000 characters, the longest text bound in the class, and its
            // SafeLevel string differs from Title's.
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// 标签
        /// Min length: 0
        /// Max length: 255
        /// XSS filter: True
        /// </summary>        
        public string Tags
        {
            get { return m_Tags; }
            set { m_Tags = value; }
        }

        /// <summary>
        /// 密码
        /// Min length: 0
        /// Max length: 128
        /// XSS filter: True
        /// </summary>        
        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        /// <summary>
        /// 文件名
        /// Min length: 1
        /// Max length: 60
        /// XSS filter: True
        /// </summary>        
        public string FileName
        {
            get { return m_FileName; }
            // FileName and FilePath are separate fields and nothing here derives one from the
            // other, so each must be set on its own.
            set { m_FileName = value; }
        }

        /// <summary>
        /// 文件路径
        /// Min length: 1
        /// Max length: 255
        /// XSS filter: False
        /// </summary>        
        public string FilePath
        {
            get { return m_FilePath; }
            set { m_FilePath = value; }
        }

        /// <summary>
        /// 文件大小
        /// Value range: 0 - 2147483647
        /// </summary>        
        public int FileSize
        {
            get { return m_FileSize; }
            set { m_FileSize = value; }
        }

        /// <summary>
        /// 查看次数
        /// Value range: 0 - 2147483647
        /// </summary>        
        public int ViewCount
        {
            // The class offers no increment, so a caller that counts a view reads this value, adds
            // one and sets it back.
            get { return m_ViewCount; }
            set { m_ViewCount = value; }
        }

        /// <summary>
        /// 评论次数
        /// Value range: 0 - 2147483647
        /// </summary>        
        public int CommentCount
        {
            get { return m_CommentCount; }
            set { m_CommentCount = value; }
        }
        #endregion
    }
}
