/*
 * Shares the common business-rule base with this assembly's rules.
 */
namespace Braletro.Public.BusinessRules
{
    using Braletro.Common.BusinessRules;

    public class BaseClass
    : Braletro.Common.BusinessRules.BaseClass
    {
    }
}
