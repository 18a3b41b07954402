/*
 * Exception for miscellaneous errors that passes message and inner exception to the base and
 * clears ErrorCode, replacing the inherited 400 default so that no numeric code is reported.
 */
using System;

namespace Braletro.Common.Exception
{
    //其它错误处理类
	public class Other : ExceptionBase
	{
        //构造
        public Other()
            : base()
        {
            Init();
        }
        //构造
        public Other(string message)
            : base(message)
        {
            Init();
        }
        //构造
        public Other(string message, System.Exception InnerException)
            : base(message, InnerException)
        {
            Init();
        }
        //初始化ErrorCode
        private void Init()
        {
            ErrorCode = "";
        }
	}
}
