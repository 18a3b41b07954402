/*
 * Exception wrapping a failed data object update; its Message repeats its 404 ErrorCode, and the
 * original failure stays as the inner exception.
 */
using System;

namespace Braletro.Common.Exception
{
    //更新数据对象错误处理类
	public class UpdateEntity : ExceptionBase
	{
        //错误信息
        private string _Message = "";
        //构造
        public UpdateEntity()
            : this(null)
        {
        }
        //构造
        public UpdateEntity(System.Exception InnerException)
            : base(String.Empty, InnerException)
        {
            Init();
            // Copies ErrorCode after Init has set it; reversing these steps would capture the 400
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
            ErrorCode = "404系统错误:更新数据对象失败!";
        }
	}
}
