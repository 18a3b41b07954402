/*
 * Exception wrapping a failed database insert; its Message is a copy of its 405 ErrorCode, and the
 * cause is kept as the inner exception.
 */
using System;

namespace Braletro.Common.Exception
{
    //插入数据至数据库错误处理类
	public class InsertData : ExceptionBase
	{
        //错误信息
        private string _Message = "";
        //构造
        public InsertData(System.Exception InnerException)
            : base(String.Empty, InnerException)
        {
            Init();
            // Depends on Init having run, or Message would hold the inherited 400 default.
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
            ErrorCode = "405系统错误:插入数据至数据库时发生了错误!";
        }
	}
}
