/*
 * Cache settings that turn caching off: no key, no store and no expiry, with both the read and
 * write flags false, though one method name is still listed.
 */
using System.Collections.Generic;

namespace Evtavo.Services.Cache;

public sealed class NoCacheConfig : IAPICacheConfiguration
{
    public string CachedKey => null;

    private readonly HashSet<string> _enableCacheMethods = new() { Resources.StringPool.rp() };
    public HashSet<string> EnableCacheMethods => _enableCacheMethods;

    public bool ShouldReturnCachedResponse => false;

    public bool ShouldCacheResponse => false;

    public IAPICacheable Cache => null;

    public CacheExpiry Expiry => null;
}
