/*
 * Holds the descriptive fields of one skin as read from its SkinInfo.xml, plus SkinPath, the name
 * of the folder the skin lives in. Each string property has constants for its length limits and a
 * safety-level string; all share the same level and a maximum of 255, and only SkinName and
 * SkinPath have a minimum of 1. The skin rules build and cache instances and turn pages of them
 * into DataSet rows through NhibernateTools.ConvertDataSet.
 */
namespace Braletro.Blog.Entity
{
    public class Skin
    {
        #region 字段
        #region SkinName字段
        //字段最小值
        public const int SkinName_MixLength = 1;

        //字段最大值
        public const int SkinName_MaxLength = 255;

        //文字安全等级设置(测试时可用作参考,避免屏蔽正常关键词)
        public const string SkinName_SafeLevel = "1111110";

        //字段年成员
        public string SkinName
        {
            // Like the other text fields, SkinName is filled from the node's InnerXml, so entities
            // such as &amp; arrive still escaped.
            get { return m_SkinName; }
            set { m_SkinName = value; }
        }
        #endregion SkinName字段

        #region SkinPath字段
        //字段最小值
        public const int SkinPath_MixLength = 1;

        //字段最大值
        public const int SkinPath_MaxLength = 255;

        //文字安全等级设置(测试时可用作参考,避免屏蔽正常关键词)
        public const string SkinPath_SafeLevel = "1111110";

        //字段年成员
        public string SkinPath
        {
            // Holds only the final folder segment, for example "blue", taken from the full path by
            // the loader; it stays null when the path has no separator.
            get { return m_SkinPath; }
            set { m_SkinPath = value; }
        }
        #endregion SkinPath字段

        #region Description字段
        //字段最小值
        public const int Description_MixLength = 0;

        //字段最大值
        public const int Description_MaxLength = 255;

        //文字安全等级设置(测试时可用作参考,避免屏蔽正常关键词)
        public const string Description_SafeLevel = "1111110";

        //字段年成员
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }
        #endregion Description字段

        #region IssueDate字段
        //字段最小值
        public const int IssueDate_MixLength = 0;

        //字段最大值
        public const int IssueDate_MaxLength = 255;

        //文字安全等级设置(测试时可用作参考,避免屏蔽正常关键词)
        public const string IssueDate_SafeLevel = "1111110";

        //字段年成员
        public string IssueDate
        {
            // IssueDate is kept as the node's raw text and never parsed as a date, so whatever
            // format the skin's XML uses comes through unchanged.
            get { return m_IssueDate; }
            set { m_IssueDate = value; }
        }
        #endregion IssueDate字段

        #region AuthorName字段
        //字段最小值
        public const int AuthorName_MixLength = 0;

        //字段最大值
        public const int AuthorName_MaxLength = 255;

        //文字安全等级设置(测试时可用作参考,避免屏蔽正常关键词)
        public const string AuthorName_SafeLevel = "1111110";

        //字段年成员
        public string AuthorName
        {
            get { return m_AuthorName; }
            set { m_AuthorName = value; }
        }
        #endregion AuthorName字段

        #region AuthorMail字段
        //字段最小值
        public const int AuthorMail_MixLength = 0;

        //字段最大值
        public const int AuthorMail_MaxLength = 255;

        //文字安全等级设置(测试时可用作参考,避免屏蔽正常关键词)
        public const string AuthorMail_SafeLevel = "1111110";

        //字段年成员
        public string AuthorMail
        {
            get { return m_AuthorMail; }
            set { m_AuthorMail = value; }
        }
        #endregion AuthorMail字段

        #region AuthorURL字段
        //字段最小值
        public const int AuthorURL_MixLength = 0;

        //字段最大值
        public const int AuthorURL_MaxLength = 255;

        //文字安全等级设置(测试时可用作参考,避免屏蔽正常关键词)
        public const string AuthorURL_SafeLevel = "1111110";

        //字段年成员
        public string AuthorURL
        {
            get { return m_AuthorURL; }
            set { m_AuthorURL = value; }
        }
        #endregion AuthorURL字段
        #endregion 字段

        #region 数据类
        #region 变量
        /// <summary>
        /// These backing fields stay null until the loader sets them from the XML.
        /// </summary>
        private string m_SkinName;
        private string m_SkinPath;
        private string m_Description;
        private string m_IssueDate;
        private string m_AuthorName;
        private string m_AuthorMail;
        private string m_AuthorURL;
        #endregion 变量
        #endregion 数据类
    }

}
