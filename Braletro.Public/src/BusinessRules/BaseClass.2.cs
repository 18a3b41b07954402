namespace Braletro.Public.BusinessRules
{
    /// <summary>
    /// 业务规则基类
    /// </summary>
    public class BaseClass : Braletro.Common.BusinessRules.BaseClass
    {
    }
}
