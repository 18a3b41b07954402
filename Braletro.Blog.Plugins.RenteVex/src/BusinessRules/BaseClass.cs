/*
 * Plugin-wide business base class that adds nothing to Braletro.Common.BusinessRules.BaseClass;
 * Link derives from it.
 */
using Braletro.Common;
using Braletro.Common.Exception;
using Braletro.Common.BusinessRules;
using Braletro.Common.DataAccess;
using Braletro.Blog.Plugins.RenteVex.Entity;
using Braletro.Blog.Plugins.RenteVex.Common.Dictionary;

namespace Braletro.Blog.Plugins.RenteVex.BusinessRules
{
    public class BaseClass : Braletro.Common.BusinessRules.BaseClass
    {
    }
}
