using Braletro.Common;
using Braletro.Common.BusinessRules;

namespace Braletro.Album.BusinessRules
{
    /// <summary>
    /// 相册业务设置
    /// </summary>
    public class BaseClass : Braletro.Common.BusinessRules.BaseClass
    {
    }
}
