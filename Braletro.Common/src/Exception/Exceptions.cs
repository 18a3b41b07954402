/*
 * Defines the application's exception family: an abstract base carrying an ErrorCode string whose
 * leading digits give a numeric code, plus one subclass per failure kind. Each subclass sets its
 * code in a private Init called from every one of its constructors. Most subclasses also override
 * Message to return text built at construction, so their Message ignores whatever reached the base
 * constructor.
 */
using System;

namespace Braletro.Common.Exception
{
    //抛出异常
    public abstract class ExceptionBase : System.Exception
    {
        public string ErrorCode
        {
            get { return _ErrorCode; }
            // Only subclasses can change the code; callers read it to classify the failure.
            protected set { _ErrorCode = value; }
        }
        /// <summary>
        /// Starts as the unknown-error code (400) until a subclass's Init replaces it.
        /// </summary>
        private string _ErrorCode = "400未知错误";

        public ExceptionBase()
            : base()
        {
        }

        public ExceptionBase(string message)
            : base(message)
        {
        }

        public ExceptionBase(string message, System.Exception InnerException)
            : base(message, InnerException)
        {

        }
    }

    /// <summary>
    /// 400-9999应用程序错误
    /// 400未知的错误
    /// 401参数错误,
    /// 402数据不存在
    /// 403系统错误 建立新的数据对象失败!
    /// 404系统错误 更新数据对象失败
    /// 405系统错误 插入新数据至数据库失败
    /// 406系统错误 更新数据至数据库时发生了错误
    /// 407系统错误 删除数据库中的数据失败
    /// 420权限验证失败
    /// </summary>
    public class Unknow : ExceptionBase
    {
        /// <summary>
        /// Unknow and Other keep the base Message, so the text passed in is what callers see.
        /// </summary>
        public Unknow()
            : base()
        {
            this.Init();
        }

        public Unknow(string message)
            : base(message)
        {
            this.Init();
        }
        public Unknow(string message, System.Exception InnerException)
            : base(message, InnerException)
        {
            Init();
        }
        private void Init()
        {
            this.ErrorCode = "400未知错误";
        }
    }
    public class ParamsError : ExceptionBase
    {
        private string _Message = "";
        /// <summary>
        /// These constructors call the parameterless base constructor, so base.Message holds the
        /// framework default; the Message override below supplies the real text.
        /// </summary>
        public ParamsError(string message)
        {
            this.Init();
            this._Message = "参数错误:" + message;
        }
        public ParamsError(string ParamsName, string ParamsDisplayName, int MixValue, int MaxValue)
        {
            this.Init();
            // Worked example: ParamsError("Rank", "等级", 0, 9) yields
            // 参数错误:等级[Rank]输入有误,该参数必须是0至9的数字,请检查后再试!
            this._Message = "参数错误:" + ParamsDisplayName + "[" + ParamsName + "]输入有误," + "该参数必须是" + MixValue + "至" + MaxValue + "的数字,";
            this._Message += "请检查后再试!";
        }
        /// <summary>
        /// DateTime bounds are appended in their default string form, which follows the current
        /// culture.
        /// </summary>
        public ParamsError(string ParamsName, string ParamsDisplayName, DateTime MixValue, DateTime MaxValue)
        {
            this.Init();
            this._Message = "参数错误:" + ParamsDisplayName + "[" + ParamsName + "]输入有误," + "该参数必须是" + MixValue + "至" + MaxValue + "的时间,";
            this._Message += "请检查后再试!";
        }
        /// <summary>
        /// The fifth argument selects which text description follows the length range; a value
        /// matching none of the four checks adds no description before 请检查后再试!.
        /// </summary>
        public ParamsError(string ParamsName, string ParamsDisplayName, int MixLength, int MaxLength, string MySafeLevel)
        {
            this.Init();
            this._Message = "参数错误:" + ParamsDisplayName + "[" + ParamsName + "]输入有误,";
            this._Message += "该参数必须是长度为" + MixLength + "至" + MaxLength;
            if (MySafeLevel == "1111110") this._Message += "位的纯文字,";
            if (MySafeLevel == "1111100") this._Message += "位可以包含一般超文本格式的文字,";
            if (MySafeLevel == "1000000") this._Message += "位不包含潜在危险字符的文字,";
            if (MySafeLevel == "1100000") this._Message += "位不包含潜在危险字符与脚本的文字,";
            this._Message += "请检查后再试!";

        }
        private void Init()
        {
            this.ErrorCode = "401参数错误";
        }
        public override string Message
        {
            get
            {
                return _Message;
            }
        }
    }
    public class DataIsNull : ExceptionBase
    {
        private string _Message = "";
        public DataIsNull(String DataName)
            : base(DataName)
        {
            this.Init();
            // DataName also goes to the base, but Message returns this prefixed form; for example,
            // "用户" gives 402用户数据不存在!.
            this._Message = "402" + DataName + "数据不存在!";
        }
        public override string Message
        {
            get
            {
                return _Message;
            }
        }
        private void Init()
        {
            this.ErrorCode = "402数据不存在!";
        }
    }
    public class CreateEntity : ExceptionBase
    {
        private string _Message = "";
        /// <summary>
        /// Wraps a lower-level failure: the cause stays in InnerException, while Message is the
        /// fixed 403 text copied from ErrorCode.
        /// </summary>
        public CreateEntity(System.Exception InnerException)
            : base(string.Empty, InnerException)
        {
            this.Init();
            // Must follow Init; otherwise Message would capture the base default code 400未知错误
            // instead.
            this._Message = this.ErrorCode;
        }
        public override string Message
        {
            get
            {
                return _Message;
            }
        }
        private void Init()
        {
            this.ErrorCode = "403系统错误,建立新的数据对象失败!";
        }
    }
    public class UpdateEntity : ExceptionBase
    {
        private string _Message = "";
        /// <summary>
        /// Follows the same pattern as CreateEntity with the 404 code, as do InsertData (405),
        /// UpdateData (406) and DeleteData (407).
        /// </summary>
        public UpdateEntity(System.Exception InnerException)
            : base(string.Empty, InnerException)
        {
            this.Init();
            this._Message = this.ErrorCode;
        }
        public override string Message
        {
            get
            {
                return _Message;
            }
        }
        private void Init()
        {
            this.ErrorCode = "404系统错误:更新数据对象失败!";
        }
    }
    public class InsertData : ExceptionBase
    {
        private string _Message = "";
        public InsertData(System.Exception InnerException)
            : base(string.Empty, InnerException)
        {
            this.Init();
            this._Message = this.ErrorCode;
        }
        public override string Message
        {
            get
            {
                return _Message;
            }
        }
        private void Init()
        {
            this.ErrorCode = "405系统错误:插入数据至数据库时发生了错误!";
        }
    }
    public class UpdateData : ExceptionBase
    {
        private string _Message = "";
        public UpdateData(System.Exception InnerException)
            : base(string.Empty, InnerException)
        {
            this.Init();
            this._Message = this.ErrorCode;
        }
        public override string Message
        {
            get
            {
                return _Message;
            }
        }
        private void Init()
        {
            this.ErrorCode = "406系统错误:更新数据至数据库时发生了错误!";
        }
    }
    public class DeleteData : ExceptionBase
    {
        private string _Message = "";
        public DeleteData(System.Exception InnerException)
            : base(string.Empty, InnerException)
        {
            this.Init();
            this._Message = this.ErrorCode;
        }
        public override string Message
        {
            get
            {
                return _Message;
            }
        }
        private void Init()
        {
            this.ErrorCode = "407系统错误:删除数据库中数据时发生了错误!";
        }
    }
    public class Other : ExceptionBase
    {
        public Other()
            : base()
        {
            this.Init();
        }

        public Other(string message)
            : base(message)
        {
            this.Init();
        }
        public Other(string message, System.Exception InnerException)
            : base(message, InnerException)
        {
            Init();
        }
        private void Init()
        {
            // Leaves the code empty, so the message passed in is the only description; ErrorCode
            // can be changed only from a subclass.
            this.ErrorCode = ""; //由自己定义
        }
    }
    public class PowerCheck : ExceptionBase
    {
        private string _Message = "";
        /// <summary>
        /// Builds the denial text from the permission's name, looked up by its bit in the PowerList
        /// data. The name stays 未知 (unknown) when the lookup fails for any reason, including no
        /// matching row, because the catch discards the error.
        /// </summary>
        public PowerCheck(int PowerBit)
        {
            string _Name = "未知";
            try
            {
                _Name = Braletro.Common.BLL.PowerList.LoadDataSet().Tables[0].Select("PowerBit = " + PowerBit)[0]["Name"].ToString();
            }
            catch
            {
            }
            // Example: bit 20 with no matching row gives 420您没有未知(20)权限,不允许此操作.
            this._Message = "420您没有" + _Name + "(" + PowerBit + ")" + "权限,不允许此操作.";
            this.Init();
        }
        private void Init()
        {
            this.ErrorCode = "420权限验证失败";
        }
        public override string Message
        {
            get
            {
                return _Message;
            }
        }
    }
}
