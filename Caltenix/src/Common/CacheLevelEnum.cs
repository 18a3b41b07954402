/*
 * The steps of the CacheLevel (0-4) and IndexCacheLevel (0-2) settings.
 */
namespace Caltenix.Common
{
    public enum CacheLevelEnum : short
    {
        OFF = 0,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
        MaxLevel = 4,
        Index1 = 1,
        Index2 = 2,
        MaxIndexLevel = 2
    }
}
