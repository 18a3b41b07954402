/*
 * Common base for the library's coded exceptions. It adds an ErrorCode string that starts as the
 * 400 code, which subclasses replace from their constructors through the protected setter, while
 * message and inner exception go to System.Exception unchanged.
 */
using System;

namespace Braletro.Common.Exception
{
    //基础错误处理类
    public abstract class ExceptionBase : System.Exception
    {
        //ErrorCode
        private string _ErrorCode = "400未知错误";
        //ErrorCode
        public string ErrorCode
        {
            get 
            {
                return _ErrorCode;
            }
            protected set
            {
                _ErrorCode =value; 
            }
        }
        public ExceptionBase()
            : base()
        { 
        }
        //构造
        public ExceptionBase(string message)
            : base(message)
        {
        }
        //构造错误处理类型
        public ExceptionBase(string message, System.Exception InnerException)
            : base(message, InnerException)
        {
        }
    }
}
