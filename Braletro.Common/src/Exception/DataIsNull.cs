/*
 * Exception for missing data: Message prefixes the data name with 402, ErrorCode holds the fixed
 * 402 text, and the base message keeps the bare name.
 */
using System;

namespace Braletro.Common.Exception
{
    //数据不存在错误处理类
	public class DataIsNull : ExceptionBase
	{
        //错误信息
        private string _Message = "";
        //构造
        public DataIsNull(string DataName) : base(DataName)
        {
            Init();
            _Message = "402" + DataName + "数据不存在!";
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
            ErrorCode = "402数据不存在!";
        }
	}
}
