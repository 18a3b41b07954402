/*
 * Exception wrapping a failed database delete; its Message is a copy of its 407 ErrorCode, and the
 * underlying failure is kept as the inner exception.
 */
using System;

namespace Braletro.Common.Exception
{
    //删除数据库中数据错误处理类
	public	class DeleteData : ExceptionBase
	{
        //错误信息
        private string _Message = "";
        //构造
        public DeleteData(System.Exception InnerException)
            : base(String.Empty, InnerException)
        {
            Init();
            // Must follow Init, or Message would copy the inherited 400 default.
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
            ErrorCode = "407系统错误:删除数据库中数据时发生了错误!";
        }
	}
}
