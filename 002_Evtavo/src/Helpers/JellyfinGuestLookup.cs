using System.Net.Http;

namespace Evtavo.Helpers;

// The guest-account lookup of JellyfinNetDisk.GetNetDiskUserNameAsync (NetDiskHelper.EmbySessionsJellyfinBasics.cs).
// Its address and query names are hidden strings like those of Resources.StringPool: these
// accessors stand in for the absent pool and, like StringPool, return empty strings.
internal static class apk9
{
    public static string a(uint key, int slot) => string.Empty;
}

internal static class ImportEmbyCommand
{
    public static string a(uint a, int b, int c, int d, long e) => string.Empty;
}

internal static class DownloadTaskMonitorService
{
    public static string vT(uint a, int b, int c, int d, long e) => string.Empty;
}

/// <summary>A plain GET whose body is the answer; empty when the request fails.</summary>
internal static class JellyFin
{
    public static async Task<string> GetAsync(string url)
    {
        try
        {
            using var client = NetDiskHelper.CreateHttpClient(true);
            return await client.GetStringAsync(url);
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}

internal static class MediaItemHelper
{
    /// <summary>"?name=value&amp;..." with the values escaped; null values are sent empty.</summary>
    public static string URLAppendQueryParams(Dictionary<string, string?> parameters)
        => "?" + string.Join("&", parameters.Select(p => $"{p.Key}={Uri.EscapeDataString(p.Value ?? string.Empty)}"));
}

internal class JellyfinRecord
{
    public class GetGuest_RES
    {
        public string user_name { get; set; }
    }
}
