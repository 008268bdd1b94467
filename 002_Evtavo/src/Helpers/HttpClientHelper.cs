using System.Net;
using System.Text;

namespace Evtavo.Helpers;

/// <summary>
/// The HTTP calls of the drive providers. The blocking Post goes through the shared client, so the
/// authorization header that the Aliyun drive sets on GetInstance() applies to it; the GETs use a
/// client of their own, so that token never reaches the other drives' hosts. Failures give an
/// empty body.
/// </summary>
public class HttpClientHelper
{
    private static readonly HttpClient SharedClient = new EvtavoHttpClient();
    private static readonly HttpClient GetClient = new EvtavoHttpClient();

    public static HttpClient GetInstance() => SharedClient;

    /// <summary>GET with the parameters as an encoded query; the body whatever the status.</summary>
    public static async Task<string> GetAsync(string url, Dictionary<string, string> parameters)
    {
        var query = string.Join("&", (parameters ?? new()).Select(p => $"{Uri.EscapeDataString(p.Key)}={Uri.EscapeDataString(p.Value ?? string.Empty)}"));
        var requestUrl = query.Length == 0 ? url : url + (url.Contains('?') ? "&" : "?") + query;
        try
        {
            using var response = await GetClient.GetAsync(requestUrl);
            return await response.Content.ReadAsStringAsync();
        }
        catch (Exception ex)
        {
            Services.LogService.Log($"HttpClientHelper.GetAsync {url}: {ex.Message}");
            return string.Empty;
        }
    }

    public static async Task<string> WebHttpGetAsync(string url, Dictionary<string, string> headers, int timeoutSeconds)
    {
        try
        {
            using var cancellation = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds));
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            foreach (var header in headers ?? new())
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            using var response = await GetClient.SendAsync(request, cancellation.Token);
            return await response.Content.ReadAsStringAsync(cancellation.Token);
        }
        catch (Exception ex)
        {
            Services.LogService.Log($"HttpClientHelper.WebHttpGetAsync {url}: {ex.Message}");
            return string.Empty;
        }
    }

    /// <summary>Blocking POST of a JSON body; status gets the answer's status code.</summary>
    public string Post(string url, string jsonBody, ref HttpStatusCode status)
    {
        try
        {
            using var content = new StringContent(jsonBody ?? string.Empty, Encoding.UTF8, "application/json");
            using var response = SharedClient.PostAsync(url, content).GetAwaiter().GetResult();
            status = response.StatusCode;
            return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }
        catch (Exception ex)
        {
            Services.LogService.Log($"HttpClientHelper.Post {url}: {ex.Message}");
            return string.Empty;
        }
    }

    /// <summary>Blocking GET with optional headers; the body whatever the status.</summary>
    public string Get(string url, Dictionary<string, string>? headers)
    {
        try
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            foreach (var header in headers ?? new())
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            using var response = GetClient.SendAsync(request).GetAwaiter().GetResult();
            return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }
        catch (Exception ex)
        {
            Services.LogService.Log($"HttpClientHelper.Get {url}: {ex.Message}");
            return string.Empty;
        }
    }
}
