/*
 * Names of the AppSetting.CacheLevel steps: 0 caches nothing, 1 caches server-wide data (settings,
 * dictionaries, config files), 2 and above cache entities as well.
 */
namespace Braletro.Common.SchemaProvider
{
    public class CacheCommonLevel
    {
        public const short NoCaching = 0;
        public const short ServerCaching = 1;
        public const short EntityCaching = 2;
    }
}
