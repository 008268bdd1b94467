/*
 * Marks whether a result came from the cache (0) or from remote (1).
 */
namespace Evtavo.Services.Cache;

public enum ResultSource
{
    Cache,
    Remote,
}
