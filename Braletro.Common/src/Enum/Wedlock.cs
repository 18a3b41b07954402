/*
 * Stored values of a member's marital status (see Braletro.Public.Common.Dictionary.Wedlock).
 */
namespace Braletro.Common.Enum
{
    public enum Wedlock : short
    {
        Secrecy = 5
    }
}
