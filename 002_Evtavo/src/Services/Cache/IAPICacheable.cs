/*
 * Keyed response store. Store takes an expiry and returns bool, Get looks up by key, and removal
 * works for one key, for all entries or for expired entries.
 */
using Microsoft.UI.Dispatching;

namespace Evtavo.Services.Cache;


public interface IAPICacheable
{
    bool Store(CachedResponseEntry entry, string key, CacheExpiry expiry);

    CachedResponseEntry Get(string key);

    bool Remove(string key);

    void RemoveAll();

    void RemoveExpired();
}
