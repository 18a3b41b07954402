using Braletro.Public;
using Braletro.Common;
using Braletro.Common.Helper;


namespace Braletro.Blog.BusinessRules
{
    /// <summary>
    /// Blog系统，业务规则，基类。
    /// </summary>
    public class BaseClass : Braletro.Common.BusinessRules.BaseClass
    {
        /// <summary>
        /// Blog系统，业务规则，基类，构造函数。
        /// </summary>
        public BaseClass()
        {
        }
    }
}
