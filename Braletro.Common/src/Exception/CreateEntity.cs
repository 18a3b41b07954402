/*
 * Exception wrapping a failure to create a data object; its Message is a copy of its 403
 * ErrorCode, and the cause is kept as the inner exception.
 */
using System;

namespace Braletro.Common.Exception
{
    //建立新的数据对象错误处理类
    public class CreateEntity : ExceptionBase
	{
        //错误信息
        private string _Message = "";
        //构造
        public CreateEntity()
            : this(null)
        {
        }
        //构造
        public CreateEntity(System.Exception InnerException)
            : base(String.Empty, InnerException)
        {
            Init();
            // Init must run first, or Message would copy the inherited 400 default instead.
            _Message = ErrorCode;
        }
        //构造
        public override string Message
        {
            get
            {
                return _Message;
            }
        }
        //初始化ErrorCode
        private void Init()
        {
            ErrorCode = "403系统错误,建立新的数据对象失败!";
        }
	}
}
