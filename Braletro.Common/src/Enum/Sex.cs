/*
 * Stored values of a member's sex (see Braletro.Public.Common.Dictionary.Sex).
 */
namespace Braletro.Common.Enum
{
    public enum Sex : short
    {
        Secrecy = 3
    }
}
