/*
 * Sends HTTP GET or POST requests and can serve and save the response body through a cache. The
 * callback form of RequestAsync drives everything else. It takes the key, the store and the on/off
 * switches from an IAPICacheConfiguration, may report a cached entry first, then fetches from the
 * network and reports that result. The string-returning overload and both GetWithCacheAsync
 * helpers are thin wrappers over that callback form. CacheExpiry produces the expiry passed to the
 * store, and CachedResponseEntry is the saved shape of a response.
 */
using System.Net.Http;
using Evtavo.Helpers;
using Evtavo.Services;
using Newtonsoft.Json;

namespace Evtavo.Services.Cache;

/// <summary>
/// Lists GET as cacheable but turns off both reading and saving, so requests using it go to the
/// network every time and never call Get or Store.
/// </summary>
public class DefaultCacheConfiguration : IAPICacheConfiguration
{
    public string? CachedKey
    {
        get
        {
            return null;
        }
    }
    public HashSet<string> EnableCacheMethods
    {
        get
        {
            return validMethods;
        }
    }
    public bool ShouldReturnCachedResponse
    {
        get
        {
            return false;
        }
    }
    public bool ShouldCacheResponse
    {
        get
        {
            return false;
        }
    }
    public IAPICacheable? Cache
    {
        get
        {
            return null;
        }
    }

    public CacheExpiry? Expiry
    {
        get
        {
            return null;
        }
    }

    private readonly HashSet<string> validMethods = [
        "GET"
    ];
}

/// <summary>
/// Singleton: Lazy builds the one instance on first access to Shared, and the private constructor
/// stops other instances.
/// </summary>
public sealed class CachedHttpClient
{
    private static readonly Lazy<CachedHttpClient> sInstance = new(() => new CachedHttpClient());

    public static CachedHttpClient Shared => sInstance.Value;

    private CachedHttpClient()
    {
    }

    public async Task RequestAsync(
        string url,
        string httpMethod,
        IAPICacheConfiguration config,
        Action<string, ResultSource> onResult,
        Dictionary<string, string>? queryParams = null,
        Dictionary<string, string>? headers = null,
        CancellationToken cancellationToken = default)
    {
        // A null key from the configuration falls back to one built from the URL, method and
        // query, and a null cache falls back to the shared storage.
        var cacheKey = config.CachedKey ?? RequestCacheStorage.BuildCacheKey(url, httpMethod, queryParams);
        var cache = config.Cache ?? RequestCacheStorage.Shared;
        // The method is upper-cased before the lookup, so "get" matches a "GET" entry, but only if
        // the set itself holds upper-case names.
        var returnsCached = config.EnableCacheMethods.Contains(httpMethod.ToUpperInvariant()) && config.ShouldReturnCachedResponse;
        var saveToCache = config.EnableCacheMethods.Contains(httpMethod.ToUpperInvariant()) && config.ShouldCacheResponse;

        // A hit is reported before the network call, so the caller can get two callbacks: Cache
        // first, then Remote.
        if (returnsCached)
        {
            var cachedEntry = cache.Get(cacheKey);
            if (cachedEntry != null)
            {
                onResult(cachedEntry.DataAsString!, ResultSource.Cache);
            }
        }

        try
        {
            var finalUrl = BuildUrl(url, queryParams);
            var responseString = await SendRequestAsync(finalUrl, httpMethod, headers, cancellationToken).ConfigureAwait(false);
            // SendRequestAsync only returns a body after a success status, so an empty body is the
            // one success case that is neither saved nor reported as data.
            if (!string.IsNullOrEmpty(responseString))
            {
                if (saveToCache)
                {
                    // The status and content type are fixed values here, not read from the
                    // response.
                    var entry = new CachedResponseEntry
                    {
                        Data = System.Text.Encoding.UTF8.GetBytes(responseString),
                        StatusCode = 200,
                        Url = finalUrl,
                        ContentType = "application/json",
                    };
                    cache.Store(entry, cacheKey, config.Expiry!);
                }
                onResult(responseString, ResultSource.Remote);
            }
            else if (!returnsCached || cache.Get(cacheKey) == null)
            {
                // Null is reported only when no cached entry could have been shown. If a cached
                // entry was already delivered, an empty remote body produces no second callback.
                onResult(null!, ResultSource.Remote);
            }
        }
        catch (Exception ex)
        {
            // Timeouts, cancellation and non-success statuses all arrive here as exceptions.
            LogService.Log($"[CachedHttpClient] Request failed: {ex.Message} for {url}", "CachedHttpClient", "Evtavo.Services.Cache", 98);

            // With cache reading on, a failure is silent: the caller sees only the earlier Cache
            // callback, or no callback at all.
            if (!returnsCached)
            {
                onResult(null!, ResultSource.Remote);
            }
        }
    }

    /// <summary>
    /// Awaitable wrapper that gives the remote body priority over the cached one.
    /// </summary>
    public async Task<string?> RequestAsync(
        string url,
        string httpMethod,
        IAPICacheConfiguration config,
        Dictionary<string, string>? queryParams = null,
        Dictionary<string, string>? headers = null,
        CancellationToken cancellationToken = default)
    {
        string? result = null;
        // Used only as a flag plus value: completing it marks that a Remote callback arrived, even
        // one carrying null.
        var tcs = new TaskCompletionSource<string?>();

        await RequestAsync(url, httpMethod, config, (str, source) =>
        {
            // The callback form is awaited to its end before returning, so both callbacks have
            // already run when the return line reads the task.
            if (source == ResultSource.Remote)
            {
                tcs.TrySetResult(str);
            }
            else
            {
                result = str; // Store cached response (last result wins)
            }
        }, queryParams, headers, cancellationToken).ConfigureAwait(false);

        // Return remote response if available, otherwise fall back to cached result
        return tcs.Task.IsCompleted ? tcs.Task.Result : result;
    }

    /// <summary>
    /// Query pairs are sorted by key and escaped, so the same dictionary always gives the same URL.
    /// For example, "/p" with {b:"2", a:"x y"} becomes "/p?a=x%20y&amp;b=2", and "/p?z=1" would get
    /// "&amp;a=x%20y&amp;b=2" appended.
    /// </summary>
    private static string BuildUrl(string url, Dictionary<string, string>? queryParams)
    {
        if (queryParams == null || queryParams.Count == 0)
        {
            return url;
        }

        var queryString = string.Join("&", queryParams
            .OrderBy(kvp => kvp.Key)
            .Select(kvp => $"{Uri.EscapeDataString(kvp.Key)}={Uri.EscapeDataString(kvp.Value)}"));

        var separator = url.Contains('?') ? "&" : "?";
        return url + separator + queryString;
    }

    private static async Task<string> SendRequestAsync(
        string url,
        string httpMethod,
        Dictionary<string, string>? headers,
        CancellationToken cancellationToken)
    {
        // A new client is created for each request and disposed when the method ends. Headers go
        // only onto this instance, and those that fail to add are skipped without error.
        using var httpClient = new EvtavoHttpClient();
        // After 15 seconds the request is cancelled, which surfaces as an exception caught in
        // RequestAsync.
        httpClient.Timeout = TimeSpan.FromSeconds(15);

        if (headers != null)
        {
            foreach (var header in headers)
            {
                httpClient.DefaultRequestHeaders.TryAddWithoutValidation(header.Key, header.Value);
            }
        }

        HttpResponseMessage response;
        // Only POST is told apart, and it is sent with no body; every other method string is sent
        // as a GET.
        if (httpMethod.Equals("POST", StringComparison.OrdinalIgnoreCase))
        {
            response = await httpClient.PostAsync(url, null, cancellationToken).ConfigureAwait(false);
        }
        else
        {
            response = await httpClient.GetAsync(url, cancellationToken).ConfigureAwait(false);
        }

        // Only a success status yields a body; an error status is raised as a failed request.
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// GET with cache reading and saving both on, the built key, the shared storage and the given
    /// expiry, returning the remote body or else the cached one.
    /// </summary>
    public async Task<string?> GetWithCacheAsync(
        string url,
        CacheExpiry? expiry = null,
        Dictionary<string, string>? queryParams = null,
        Dictionary<string, string>? headers = null,
        CancellationToken cancellationToken = default)
    {
        var config = new ExpiryCacheConfig(expiry);
        return await RequestAsync(
            url,
            "GET",
            config,
            queryParams,
            headers,
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Same as the overload above but passes each result to the callback, so a cached value may
    /// arrive before the remote one.
    /// </summary>
    public async Task GetWithCacheAsync(
        string url,
        Action<string, ResultSource> onResult,
        CacheExpiry? expiry = null,
        Dictionary<string, string>? queryParams = null,
        Dictionary<string, string>? headers = null,
        CancellationToken cancellationToken = default)
    {
        var config = new ExpiryCacheConfig(expiry);
        await RequestAsync(
            url,
            "GET",
            config,
            onResult,
            queryParams,
            headers,
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Turns on both reading and saving for GET and carries whatever expiry it was given, including
    /// null.
    /// </summary>
    private sealed class ExpiryCacheConfig : IAPICacheConfiguration
    {
        private readonly CacheExpiry? expiry;
        private readonly HashSet<string> validMethods = new()
        {
            "GET"
        };

        public ExpiryCacheConfig(CacheExpiry? expiry)
        {
            this.expiry = expiry;
        }

        public string? CachedKey => null;
        public HashSet<string> EnableCacheMethods => validMethods;
        public bool ShouldReturnCachedResponse => true;
        public bool ShouldCacheResponse => true;
        public IAPICacheable? Cache => null;
        public CacheExpiry? Expiry => expiry;
    }
}

/// <summary>
/// The key can be set to replace the built one. The default expiry is 20 × 24 × 60 × 60 = 1,728,000
/// seconds, i.e. 20 days.
/// </summary>
public sealed class MediaLibraryCacheConfig : IAPICacheConfiguration
{
    private readonly HashSet<string> validMethods = new()
    {
        "GET"
    };

    public string? CachedKey { get; init; }
    public HashSet<string> EnableCacheMethods => validMethods;
    public bool ShouldReturnCachedResponse => true;
    public bool ShouldCacheResponse => true;
    public IAPICacheable? Cache => RequestCacheStorage.Shared;
    public CacheExpiry? Expiry { get; init; } = CacheExpiry.Seconds(20 * 24 * 60 * 60);
}

/// <summary>
/// Never and Seconds compute their date from the current time on each read, while AtDate always
/// returns the fixed date it was given.
/// </summary>
public abstract class CacheExpiry
{
    private static readonly CacheExpiry _Never = new NeverExpiry();

    public static CacheExpiry Never => _Never;

    public static CacheExpiry Seconds(double seconds)
    {
        return new SecondsExpiry(seconds);
    }

    public static CacheExpiry AtDate(DateTime date)
    {
        return new DateExpiry(date);
    }

    public abstract DateTime ExpiryDate { get; }

    protected CacheExpiry()
    {
    }

    private sealed class NeverExpiry : CacheExpiry
    {
        public override DateTime ExpiryDate => DateTime.UtcNow.AddYears(68);
    }

    private sealed class SecondsExpiry(double seconds) : CacheExpiry
    {
        /// <summary>
        /// For example, Seconds(60) read at 12:00:00 UTC gives 12:01:00, and reading it again later
        /// gives a later date.
        /// </summary>
        public override DateTime ExpiryDate => DateTime.UtcNow.AddSeconds(seconds);
    }

    private sealed class DateExpiry(DateTime date) : CacheExpiry
    {
        public override DateTime ExpiryDate => date;
    }
}

/// <summary>
/// Stored with these JSON names; IsExpired and DataAsString are ignored by the serializer because
/// they are computed from the stored fields.
/// </summary>
public sealed class CachedResponseEntry
{
    private byte[] data = Array.Empty<byte>();
    [JsonProperty("data")]
    public byte[] Data
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
        }
    }

    private int statusCode;
    [JsonProperty("statusCode")]
    public int StatusCode
    {
        get
        {
            return statusCode;
        }
        set
        {
            statusCode = value;
        }
    }

    private string? url;
    [JsonProperty("url")]
    public string? Url
    {
        get
        {
            return url;
        }
        set
        {
            url = value;
        }
    }

    private string? contentType;
    [JsonProperty("contentType")]
    public string? ContentType
    {
        get
        {
            return contentType;
        }
        set
        {
            contentType = value;
        }
    }

    /// <summary>
    /// Left unset this is DateTime.MinValue, so such an entry always reports as expired.
    /// </summary>
    private DateTime expiryUtc;
    [JsonProperty("expiryUtc")]
    public DateTime ExpiryUtc
    {
        get
        {
            return expiryUtc;
        }
        set
        {
            expiryUtc = value;
        }
    }

    [JsonIgnore]
    public bool IsExpired
    {
        get
        {
            // An entry counts as expired from its exact expiry instant onwards, because the test
            // is >=.
            return DateTime.UtcNow >= ExpiryUtc;
        }
    }

    [JsonIgnore]
    public string? DataAsString
    {
        get
        {
            // Empty data yields null rather than an empty string.
            if (Data.Length == 0)
            {
                return null;
            }

            return System.Text.Encoding.UTF8.GetString(Data);
        }
    }
}
