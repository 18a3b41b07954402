using System;
using Braletro.Common.Entity;

namespace Braletro.Album.Entity
{
    /// <summary>
    /// 相册实体
    /// </summary>
    [Serializable]
    public class Album : BaseClass
    {
        /// <summary>
        /// 博客ID [Max: 2147483647][Min: 1]
        /// </summary>
        public const string __BlogID = "BlogID";
        public const int BlogID_MixValue = 1;
        public const int BlogID_MaxValue = 2147483647;
        /// <summary>
        /// 栏目ID [Max: 2147483647][Min: 1]
        /// </summary>
        public const string __ChannelID = "ChannelID";
        public const int ChannelID_MixValue = 1;
        public const int ChannelID_MaxValue = 2147483647;
        /// <summary>
        /// 标题 [String Min: 1][String Max: 255]
        /// </summary>
        public const string __Title = "Title";
        public const int Title_MixLength = 1;
        public const int Title_MaxLength = 255;
        public const string Title_SafeLevel = "1111110";
        /// <summary>
        /// 描述 [String Min: 0][String Max: 2000]
        /// </summary>
        public const string __Description = "Description";
        public const int Description_MixLength = 0;
        public const int Description_MaxLength = 2000;
        public const string Description_SafeLevel = "1111000";
        /// <summary>
        /// 预览图片 [String Min: 0][String Max: 255]
        /// </summary>
        public const string __CoverPhoto = "CoverPhoto";
        public const int CoverPhoto_MixLength = 0;
        public const int CoverPhoto_MaxLength = 255;
        public const string CoverPhoto_SafeLevel = "1111110";
        /// <summary>
        /// 背景音乐 [String Min: 0][String Max: 255]
        /// </summary>
        public const string __BgMusic = "BgMusic";
        public const int BgMusic_MixLength = 0;
        public const int BgMusic_MaxLength = 255;
        public const string BgMusic_SafeLevel = "1000000";
        /// <summary>
        /// 密码 [String Min: 0][String Max: 128]
        /// </summary>
        public const string __Password = "Password";
        public const int Password_MixLength = 0;
        public const int Password_MaxLength = 128;
        public const string Password_SafeLevel = "1111110";
        /// <summary>
        /// 浏览状态(1=公开;2=朋友圈;3=密码;4=私人;5=永久) [Max: 5][Min: 1]
        /// </summary>
        public const string __ViewStatus = "ViewStatus";
        public const short ViewStatus_MixValue = 1;
        public const short ViewStatus_MaxValue = 5;
        /// <summary>
        /// 被查看数量 [Max: 2147483647][Min: 0]
        /// </summary>
        public const string __ViewCount = "ViewCount";
        public const int ViewCount_MixValue = 0;
        public const int ViewCount_MaxValue = 2147483647;
        /// <summary>
        /// 置顶(0=不置顶;1=列表置顶;2=列表正文置顶) [Max: 32767][Min: 0]
        /// </summary>
        public const string __LockTop = "LockTop";
        public const short LockTop_MixValue = 0;
        public const short LockTop_MaxValue = 32767;
        /// <summary>
        /// 推荐(0=不推荐;1=首页推荐;Ⅱ=栏目推荐) [Max: 32767][Min: 0]
        /// </summary>
        public const string __Commend = "Commend";
        public const short Commend_MixValue = 0;
        public const short Commend_MaxValue = 32767;
        /// <summary>
        /// 推荐排序 [Max: 32767][Min: 0]
        /// </summary>
        public const string __CommendOrder = "CommendOrder";
        public const short CommendOrder_MixValue = 0;
        public const short CommendOrder_MaxValue = 32767;
        private int m_BlogID;
        private int m_ChannelID;
        private string m_Title;
        private string m_Description;
        private string m_CoverPhoto;
        private string m_BgMusic;
        private string m_Password;
        private short m_ViewStatus;
        private int m_ViewCount;
        private short m_LockTop;
        private short m_Commend;
        private short m_CommendOrder;

        /// <summary>
        /// 博客ID [Max: 2147483647][Min: 1]
        /// </summary>
        public int BlogID
        {
            get { return m_BlogID; }
            set { m_BlogID = value; }
        }
        /// <summary>
        /// 栏目ID [Max: 2147483647][Min: 1]
        /// </summary>
        public int ChannelID
        {
            get { return m_ChannelID; }
            set { m_ChannelID = value; }
        }
        /// <summary>
        /// 标题 [String Min: 1][String Max: 255]
        /// </summary>
        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }
        /// <summary>
        /// 描述 [String Min: 0][String Max: 2000]
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }
        /// <summary>
        /// 预览图片 [String Min: 0][String Max: 255]
        /// </summary>
        public string CoverPhoto
        {
            get { return m_CoverPhoto; }
            set { m_CoverPhoto = value; }
        }
        /// <summary>
        /// 背景音乐 [String Min: 0][String Max: 255]
        /// </summary>
        public string BgMusic
        {
            get { return m_BgMusic; }
            set { m_BgMusic = value; }
        }
        /// <summary>
        /// 密码 [String Min: 0][String Max: 128]
        /// </summary>
        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }
        /// <summary>
        /// 浏览状态(1=公开;2=朋友圈;3=密码;4=私人;5=永久) [Max: 5][Min: 1]
        /// </summary>
        public short ViewStatus
        {
            get { return m_ViewStatus; }
            set { m_ViewStatus = value; }
        }
        /// <summary>
        /// 被查看数量 [Max: 2147483647][Min: 0]
        /// </summary>
        public int ViewCount
        {
            get { return m_ViewCount; }
            set { m_ViewCount = value; }
        }
        /// <summary>
        /// 置顶(0=不置顶;1=列表置顶;2=列表正文置顶) [Max: 32767][Min: 0]
        /// </summary>
        public short LockTop
        {
            get { return m_LockTop; }
            set { m_LockTop = value; }
        }
        /// <summary>
        /// 推荐(0=不推荐;1=首页推荐;Ⅱ=栏目推荐) [Max: 32767][Min: 0]
        /// </summary>
        public short Commend
        {
            get { return m_Commend; }
            set { m_Commend = value; }
        }
        /// <summary>
        /// 推荐排序 [Max: 32767][Min: 0]
        /// </summary>
        public short CommendOrder
        {
            get { return m_CommendOrder; }
            set { m_CommendOrder = value; }
        }
    }
}
