/*
 * Lists seven cache priority levels, numbered 0 to 6 alphabetically, that callers pass to
 * Cache<T>.Insert when storing items.
 */
using System.Web;
using System.Web.Caching;


namespace Braletro.Common.Helper.Caching
{
    /// <summary>
    /// 表示缓存对象的优先级。这也确定了在运行时系统收回已缓存项目的顺序。 
    /// </summary>
    public enum CacheItemPriority
    {
        AboveNormal = 0,
        BelowNormal = 1,
        Default = 2,
        High = 3,
        Low = 4,
        Normal = 5,
        NotRemovable = 6
    }
}
