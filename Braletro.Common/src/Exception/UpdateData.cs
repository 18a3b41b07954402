/*
 * Exception wrapping a failed database update; its Message repeats its 406 ErrorCode, and the
 * cause stays as the inner exception.
 */
using System;

namespace Braletro.Common.Exception
{
    //更新数据至数据库错误处理类
	public class UpdateData : ExceptionBase
	{
        //错误信息
        private string _Message = "";
        //构造
        public UpdateData(System.Exception InnerException)
            : base(String.Empty, InnerException)
        {
            Init();
            // Copies ErrorCode only after Init has set it; reordering would capture the 400
            // default.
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
            ErrorCode = "406系统错误:更新数据至数据库时发生了错误!";
        }
	}
}
