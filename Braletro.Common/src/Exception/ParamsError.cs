/*
 * Exception for bad input whose text is built in the constructor and returned by the overridden
 * Message, while the base receives no message; ErrorCode is always the 401 code. One constructor
 * prefixes a free message, and the others describe the allowed range for a number, a date or a
 * text length.
 */
using System;

namespace Braletro.Common.Exception
{
    //参数错误处理类
    public class ParamsError : ExceptionBase
    {
        //错误信息
        private string _Message = "";
        //构造
        public ParamsError(string message)
            : base()
        {
            _Message = "参数错误:" + message;
            Init();
        }
        //构造(输入范围为int)
        public ParamsError(string ParamsName, string ParamsDisplayName, int MixValue, int MaxValue)
            : base()
        {
            // Example: ("Age", "年龄", 1, 120) yields 参数错误:年龄[Age]输入有误,该参数必须是1至120的数字,请检查后再试!
            _Message = "参数错误:" + ParamsDisplayName + "[" + ParamsName + "]输入有误,";
            _Message = _Message + "该参数必须是" + MixValue + "至" + MaxValue + "的数字,";
            _Message = _Message + "请检查后再试!";
            Init();
        }
        //构造(输入范围为DateTime)
        public ParamsError(string ParamsName, string ParamsDisplayName, DateTime MixValue, DateTime MaxValue)
            : base()
        {
            _Message = "参数错误:" + ParamsDisplayName + "[" + ParamsName + "]输入有误,"; ;
            // Dates are joined through DateTime.ToString, so their format follows the current
            // culture.
            _Message = _Message + "该参数必须是" + MixValue + "至" + MaxValue + "的时间,";
            _Message = _Message + "请检查后再试!";
            Init();
        }
        //构造(输入范围为string)
        public ParamsError(string ParamsName, string ParamsDisplayName, int MixLength, int MaxLength, string MySafeLevel)
            : base()
        {
            _Message = "参数错误:" + ParamsDisplayName + "[" + ParamsName + "]输入有误,"; ;
            _Message = _Message + "该参数必须是长度为" + MixLength + "至" + MaxLength;
            // Only these four exact level codes add a description; any other value adds none, and
            // the length range then runs straight into the closing sentence.
            if (MySafeLevel == "1111110")
            {
                _Message = _Message + "位的纯文字,";
            }
            if (MySafeLevel == "1111100")
            {
                _Message = _Message + "位可以包含一般超文本格式的文字,";
            }
            if (MySafeLevel == "1000000")
            {
                _Message = _Message + "位不包含潜在危险字符的文字,";
            }
            if (MySafeLevel == "1100000")
            {
                _Message = _Message + "位不包含潜在危险字符与脚本的文字,";
            }
            _Message = _Message + "请检查后再试!";
            Init();
        }
        //初始化ErrorCode
        private void Init()
        {
            ErrorCode = "401参数错误";
        }
        //错误信息
        public override string Message
        {
            get
            {
                return _Message;
            }
        }
    }
}
