/*
 * Adds no members of its own to the common business-rules base class it derives from.
 */
using Braletro.Blog.Article.Entity;

namespace Braletro.Blog.Article.BusinessRules
{
    public class BaseClass : Braletro.Common.BusinessRules.BaseClass
    {
        public BaseClass()
        {
        }
    }
}
