/*
 * Exception for unclassified failures that keeps the given message and inner exception and sets
 * ErrorCode to the 400 code, the same value the base already starts with.
 */
using System;

namespace Braletro.Common.Exception
{
    //未知错误处理类
	public class Unknow : ExceptionBase
	{
        //构造
        public Unknow()
            : base()
        {
            Init();
        }
        //构造错误信息类型
        public Unknow(string message)
            : base(message)
        {
            Init();
        }
        //构造错误处理类型
        public Unknow(string message, System.Exception InnerException)
            : base(message, InnerException)
        {
            Init();
        }
        //初始化ErrorCode
        private void Init()
        {
            ErrorCode = "400未知错误";
        }
	}
}
