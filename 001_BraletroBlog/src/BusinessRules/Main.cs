/*
 * Declares an empty business-rules class deriving from BaseClass.
 */
using Braletro.Blog.Entity;

namespace Braletro.Blog.BusinessRules
{
    public class Main:BaseClass
    {
    }
}
