using System;
using Braletro.Common.Entity;

namespace Braletro.Album.Entity
{
	[Serializable] 
	public class Photo : BaseClass
    {
		public const string __AlbumID = "AlbumID";
		public const int AlbumID_MixValue = 1;
		public const int AlbumID_MaxValue = 2147483647;
		int m_AlbumID;
		
		public const string __BlogID = "BlogID";
		public const int BlogID_MixValue = 1;
		public const int BlogID_MaxValue = 2147483647;
		int m_BlogID;

		public const string __ChannelID = "ChannelID";
		public const int ChannelID_MixValue = 1;
		public const int ChannelID_MaxValue = 2147483647;
		int m_ChannelID;
		
		public const string __ViewStatus = "ViewStatus";
		public const short ViewStatus_MixValue = 1;
		public const short ViewStatus_MaxValue = 5;
		short m_ViewStatus;
		
		public const string __Commend = "Commend";
		public const short Commend_MixValue = 0;
		public const short Commend_MaxValue = 32767;
		short m_Commend;

		public const string __CommendOrder = "CommendOrder";
		public const short CommendOrder_MixValue = 0;
		public const short CommendOrder_MaxValue = 32767;
		short m_CommendOrder;

		public const string __Title = "Title";
		public const int Title_MixLength = 1;
		public const int Title_MaxLength = 255;
        public const string Title_SafeLevel = "1111110";
		string m_Title;
		
		public const string __Description = "Description";
		public const int Description_MixLength = 0;
		public const int Description_MaxLength = 2000;
        public const string Description_SafeLevel = "1111000";
		string m_Description;

		public const string __Tags = "Tags";
		public const int Tags_MixLength = 0;
		public const int Tags_MaxLength = 255;
        public const string Tags_SafeLevel = "1111110";
		string m_Tags;

		public const string __Password = "Password";
		public const int Password_MixLength = 0;
		public const int Password_MaxLength = 128;
        public const string Password_SafeLevel = "1111110";
		string m_Password;
		
		public const string __FileName = "FileName";
		public const int FileName_MixLength = 1;
		public const int FileName_MaxLength = 60;
        public const string FileName_SafeLevel = "1111110";
		string m_FileName;

		public const string __FilePath = "FilePath";
		public const int FilePath_MixLength = 1;
		public const int FilePath_MaxLength = 255;
        public const string FilePath_SafeLevel = "1111100";
		string m_FilePath;
		
		public const string __FileSize = "FileSize";
		public const int FileSize_MixValue = 0;
		public const int FileSize_MaxValue = 2147483647;
		int m_FileSize;
		
		public const string __ViewCount = "ViewCount";
		public const int ViewCount_MixValue = 0;
		public const int ViewCount_MaxValue = 2147483647;
		int m_ViewCount;
		
		public const string __CommentCount = "CommentCount";
		public const int CommentCount_MixValue = 0;
		public const int CommentCount_MaxValue = 2147483647;
		int m_CommentCount;
		
		public int AlbumID 
		{
			set
			{
				m_AlbumID = value;
			}
			get
			{
				return m_AlbumID;
			}
		}
		
		public int BlogID 
		{
			set
			{
				m_BlogID = value;
			}
			get
			{
				return m_BlogID;
			}
		}

		public int ChannelID
		{
			set
			{
				m_ChannelID = value;
			}
			get
			{
				return m_ChannelID;
			}
		}
		
		public short ViewStatus 
		{
			set
			{
				m_ViewStatus = value;
			}
			get
			{
				return m_ViewStatus;
			}
		}
		
		public short Commend 
		{
			set
			{
				m_Commend = value;
			}
			get
			{
				return m_Commend;
			}
		}

		public short CommendOrder
		{
			set
			{
				m_CommendOrder = value;
			}
			get
			{
				return m_CommendOrder;
			}
		}

		public string Title 
		{
			set
			{
				m_Title = value;
			}
			get
			{
				return m_Title;
			}
		}
			
		public string Description 
		{
			set
			{
				m_Description = value;
			}
			get
			{
				return m_Description;
			}
		}

		public string Tags
		{
			set
			{
				m_Tags = value;
			}
			get
			{
				return m_Tags;
			}
		}

		public string Password 
		{
			set
			{
				m_Password = value;
			}
			get
			{
				return m_Password;
			}
		}
			
		public string FileName 
		{
			set
			{
				m_FileName = value;
			}
			get
			{
				return m_FileName;
			}
		}

		public string FilePath 
		{
			set
			{
				m_FilePath = value;
			}
			get
			{
				return m_FilePath;
			}
		}
		
		public int FileSize 
		{
			set
			{
				m_FileSize = value;
			}
			get
			{
				return m_FileSize;
			}
		}
		
		public int ViewCount 
		{
			set
			{
				m_ViewCount = value;
			}
			get
			{
				return m_ViewCount;
			}
		}
		
		public int CommentCount 
		{
			set
			{
				m_CommentCount = value;
			}
			get
			{
				return m_CommentCount;
			}
		}
	}
}
