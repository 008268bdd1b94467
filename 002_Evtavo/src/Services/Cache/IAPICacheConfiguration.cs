/*
 * Per-request cache settings: the cache key, a set of method names enabled for caching, read and
 * write switches, the backing store and the expiry.
 */
using System.Collections.Generic;
using System.Net.Http;

namespace Evtavo.Services.Cache;

public interface IAPICacheConfiguration
{
    string CachedKey { get; }

    HashSet<string> EnableCacheMethods { get; }

    bool ShouldReturnCachedResponse { get; }

    bool ShouldCacheResponse { get; }

    IAPICacheable Cache { get; }

    CacheExpiry Expiry { get; }

}
