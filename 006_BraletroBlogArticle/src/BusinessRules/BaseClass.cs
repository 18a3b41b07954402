using Braletro.Blog.Article.Entity;

namespace Braletro.Blog.Article.BusinessRules
{
    public class BaseClass : Common.BusinessRules.BaseClass
    {
        public BaseClass()
        {
        }
    }
}
