/*
 * Supplies the earliest and latest date-time values the database accepts, as fixed bounds for date
 * values.
 */
using System;
using System.Web;

namespace Caltenix.DataType
{
    public class ConstValue
    {
        #region 公共属性
        /// <summary>
        /// 数据库最小值常量
        /// </summary>
        public static DateTime MixDateTime
        {
            // The text is parsed again on every read, so each call returns a fresh DateTime.
            get { return DateTime.Parse("1900-01-01 00:00:00"); }
        }
        /// <summary>
        /// 数据库最大值常量
        /// </summary>
        public static DateTime MaxDateTime
        {
            get { return DateTime.Parse("3000-12-30 00:00:00"); }
        }
        #endregion
    }
}
