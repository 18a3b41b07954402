/*
 * Defines an article-level BaseClass that adds nothing to the common BaseClass.
 */
using Braletro.Common.BusinessRules;

namespace Braletro.Article.BusinessRules
{
    /// <summary>
    /// Unqualified, BaseClass would name this class itself, giving a circular base.
    /// </summary>
    public class BaseClass : Braletro.Common.BusinessRules.BaseClass
    {
        public BaseClass()
        {
            
        }

    }
}
