using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;
using Evtavo.Services;

namespace Evtavo.Helpers;

/// <summary>
/// The request steps that the Emby-style server clients (Emby, Jellyfin, fnOS, Zspace) share:
/// sending a request and reading its answer, a per-session answer cache, and joining addresses.
/// </summary>
public partial class NetDiskHelper
{
    private static readonly ConcurrentDictionary<string, string> ServerAnswerCache = new();

    /// <summary>A client for one server; certificate checks are skipped when the account says not to verify.</summary>
    public static EvtavoHttpClient CreateHttpClient(bool verifyTlsCert)
    {
        var handler = new HttpClientHandler();
        if (!verifyTlsCert)
            handler.ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => true;
        return new EvtavoHttpClient(handler);
    }

    /// <summary>
    /// Sends the request and reads the body. Success is a 2xx answer; description names the
    /// request in the log.
    /// </summary>
    public static async Task<(bool, string)> ValidateDriveAsync(string url, string description, Func<Task<HttpResponseMessage>> send)
    {
        // A null description would drop the word from the log line; the empty string keeps the
        // line as it always was.
        var (success, body, _) = await ValidateDriveWithStatusAsync(url, description ?? string.Empty, send);
        return (success, body);
    }

    /// <summary>
    /// As ValidateDriveAsync, and also gives the status of the answer (null when no answer
    /// came), so that callers can tell a refused sign-in apart. A null description is left out
    /// of the log line, for requests whose description carries a token.
    /// </summary>
    public static async Task<(bool, string, HttpStatusCode?)> ValidateDriveWithStatusAsync(string url, string? description, Func<Task<HttpResponseMessage>> send)
    {
        var logged = description == null ? url : url + " " + description;
        try
        {
            using var response = await send();
            var body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                LogService.Log($"{(int)response.StatusCode} {logged}", nameof(ValidateDriveAsync), nameof(NetDiskHelper));
                return (false, body, response.StatusCode);
            }
            return (true, body, response.StatusCode);
        }
        catch (Exception ex)
        {
            LogService.Log($"{ex.GetType().Name}: {ex.Message} {logged}", nameof(ValidateDriveAsync), nameof(NetDiskHelper));
            return (false, string.Empty, null);
        }
    }

    /// <summary>
    /// As ValidateDriveAsync, but a good answer is kept under key and url, and given again
    /// without a request unless forceRefresh is set.
    /// </summary>
    public static async Task<(bool, string)> ValidateDriveWithFlagAsync(string url, string key, Func<Task<HttpResponseMessage>> send, bool forceRefresh)
    {
        var (success, body, _) = await ValidateDriveWithFlagAndStatusAsync(url, key, send, forceRefresh);
        return (success, body);
    }

    /// <summary>
    /// As ValidateDriveWithFlagAsync, and also gives the status of the answer (null when it came
    /// from the cache or no answer came). logKey false keeps the key out of the log line, for
    /// keys that carry a token.
    /// </summary>
    public static async Task<(bool, string, HttpStatusCode?)> ValidateDriveWithFlagAndStatusAsync(string url, string key, Func<Task<HttpResponseMessage>> send, bool forceRefresh, bool logKey = true)
    {
        var cacheKey = key + "\n" + url;
        if (!forceRefresh && ServerAnswerCache.TryGetValue(cacheKey, out var cached))
            return (true, cached, null);
        var (success, body, status) = await ValidateDriveWithStatusAsync(url, logKey ? key ?? string.Empty : null, send);
        if (success && !string.IsNullOrEmpty(body))
            ServerAnswerCache[cacheKey] = body;
        return (success, body, status);
    }

    /// <summary>Joins a server address and a path with exactly one slash between them.</summary>
    public static string CombinePath(string baseUrl, string path)
    {
        if (string.IsNullOrEmpty(path))
            return baseUrl ?? string.Empty;
        if (string.IsNullOrEmpty(baseUrl))
            return path;
        return baseUrl.TrimEnd('/') + "/" + path.TrimStart('/');
    }

    /// <summary>
    /// The full address of the first remote (strm) media source, which plays as it is; empty
    /// when no source has one.
    /// </summary>
    public static string GetRemotePlaybackPath(EmbyRecord.GetPlaybackInfo_RES playbackInfo)
    {
        foreach (var source in playbackInfo?.MediaSources ?? [])
        {
            if (Uri.TryCreate(source.Path, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                return source.Path;
        }
        return string.Empty;
    }
}
