/*
 * Cache settings that read and write responses through the shared RequestCacheStorage, under a key
 * set at initialization and with a one-hour expiry by default.
 */
using System.Collections.Generic;

namespace Evtavo.Services.Cache;

public sealed class SearchResultCacheConfig : IAPICacheConfiguration
{
    public string CachedKey { get; init; }

    private readonly HashSet<string> _enableCacheMethods = new() { Resources.StringPool.rp() };
    public HashSet<string> EnableCacheMethods => _enableCacheMethods;

    public bool ShouldReturnCachedResponse => true;

    public bool ShouldCacheResponse => true;

    public IAPICacheable Cache => RequestCacheStorage.Shared;

    /// <summary>
    /// 3600 seconds is one hour; an initializer on Expiry replaces this default.
    /// </summary>
    private readonly CacheExpiry _expiry = CacheExpiry.Seconds(3600d);

    public CacheExpiry Expiry
    {
        get => _expiry;
        init => _expiry = value;
    }
}
