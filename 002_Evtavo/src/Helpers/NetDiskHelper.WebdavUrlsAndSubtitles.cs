/*
 * Turns the WebDAV credentials stored for a drive user into request headers, a username and
 * password, a base URL and a playable file address. It also lists subtitle files that sit next to
 * a video. GetWebdavCredentialsAsync is the source for all of them. BuildBaseUrlAsync relies on
 * ResolveCredentialsAsync, and ResolveFileUrlAsync and SearchSubtitlesAsync rely on both. Before
 * any URL that carries a password is logged, MaskUserInfo strips the user info from it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Services;
using App.Callbacks;
using Resources;

namespace Evtavo.Helpers { public partial class NetDiskHelper {
    private partial class NetDiskService : NetDiskHelper.NetDiskBase {

/// <summary>
/// Returns a dictionary that always holds the default pooled key/value pair. A second entry, the
/// pooled prefix followed by the token, is added only when a drive user id is found through the
/// null-conditional chain and its stored token is non-empty. A null pinfo therefore yields just the
/// default entry.
/// </summary>
private static async Task<Dictionary<string, string>> GetNetworkCredentialAsyncImpl(PlayRelatedInfo pinfo)
{
    var credentials = new Dictionary<string, string>();
    credentials[StringPool.Qv()] = StringPool.ST();
    string driveUserId = pinfo?.Base_File_Info?.drive_path_info?.drive_user_id;
    if (!string.IsNullOrEmpty(driveUserId))
    {
        GetDriveAllTokens_RES.Webdav_credentials webdav = await GetWebdavCredentialsAsync(driveUserId).ConfigureAwait(false);
        if (!string.IsNullOrEmpty(webdav?.token))
        {
            credentials[StringPool.acC()] = StringPool.alR() + webdav.token;
        }
    }
    return credentials;
}

/// <summary>
/// The username comes from the stored credentials. The password is recovered from the Base64 token:
/// it is the decoded text after the username prefix, minus one leading ':'. For example, username
/// "bob" and decoded "bob:secret" give "secret". If the username is empty or the prefix does not
/// match, the password stays the pooled default.
/// </summary>
internal static async Task<(string, string)> ResolveCredentialsAsync(string driveUserId)
{
    GetDriveAllTokens_RES.Webdav_credentials webdav = await GetWebdavCredentialsAsync(driveUserId);
    if (webdav == null)
    {
        LogService.Log(StringPool.alr(), StringPool.alS(), StringPool.Sq(), 1803);
        return (StringPool.GetString5(), StringPool.GetString5());
    }
    string userName = webdav.username ?? StringPool.GetString5();
    string password = StringPool.GetString5();
    string token = webdav.token;
    if (string.IsNullOrEmpty(token))
    {
        LogService.Log(StringPool.als() + driveUserId, StringPool.alS(), StringPool.Sq(), 1814);
        return (userName, password);
    }
    string decoded = UrlEncoder.DecodeBase64(token) ?? StringPool.GetString5();
    if (userName.Length > 0 && decoded.StartsWith(userName))
    {
        password = decoded.Substring(userName.Length);
        if (password.StartsWith(':'))
        {
            password = password.Substring(1);
        }
    }
    return (userName, password);
}

/// <summary>
/// The credentials are fetched here and again inside ResolveCredentialsAsync. The username is
/// path-encoded and the password query-encoded, joined by the pooled separator. The port is
/// appended after the same separator only when it is non-zero. For example, server S with port 8080
/// yields host "S" + separator + "8080". A port of 0 leaves the bare server.
/// </summary>
internal static async Task<string> BuildBaseUrlAsync(string driveUserId)
{
    GetDriveAllTokens_RES.Webdav_credentials webdav = await GetWebdavCredentialsAsync(driveUserId);
    if (webdav == null)
    {
        LogService.Log(StringPool.alr(), StringPool.alT(), StringPool.Sq(), 1836);
        return StringPool.GetString5();
    }
    var (userName, password) = await ResolveCredentialsAsync(driveUserId);
    string userInfo = string.IsNullOrEmpty(userName)
        ? StringPool.GetString5()
        : UrlEncoder.EncodePathSegment(webdav.username) + StringPool.qp() + UrlEncoder.EncodeQueryValue(password);
    string host = webdav.port != 0
        ? $"{webdav.server}{StringPool.qp()}{webdav.port}"
        : webdav.server;
    return $"{webdav.scheme}{StringPool.aJM()}{userInfo}{StringPool.alt()}{host}";
}

/// <summary>
/// Returns the file's absolute URI and an empty message on success. On failure it returns null with
/// a pooled message text.
/// </summary>
internal static async Task<(Uri, string)> ResolveFileUrlAsync(string driveUserId, string path)
{
    GetDriveAllTokens_RES.Webdav_credentials webdav = await GetWebdavCredentialsAsync(driveUserId);
    if (webdav == null)
    {
        LogService.Log(StringPool.alr(), StringPool.alU(), StringPool.Sq(), 1859);
        return (null, string.Empty);
    }
    string baseUrl = await BuildBaseUrlAsync(driveUserId);
    string fullPath = path;
    if (!string.IsNullOrEmpty(webdav.path))
    {
        // Only one trailing '/' is removed from the root so it joins cleanly with a path that
        // begins with '/'. For example, "/dav/" plus "/movies/a.mkv" gives "/dav/movies/a.mkv".
        string root = webdav.path.EndsWith('/')
            ? webdav.path.Substring(0, webdav.path.Length - 1)
            : webdav.path;
        fullPath = root + path;
    }
    string requestUrl = baseUrl + UrlEncoder.EncodePath(fullPath);
    string loggedUrl = MaskUserInfo(requestUrl);
    LogService.Log(StringPool.alu() + fullPath + StringPool.rq() + loggedUrl, StringPool.alU(), StringPool.Sq(), 1875);
    string redirectLocation = string.Empty;
    var cancellation = new CancellationTokenSource();
    cancellation.CancelAfter(TimeSpan.FromSeconds(RequestTimeoutSeconds));
    try
    {
        var (userName, password) = await ResolveCredentialsAsync(driveUserId);
        // Automatic redirects are turned off so that a redirect status reaches the checks below
        // and its Location header can be read.
        var client = new EvtavoHttpClient(new HttpClientHandler
        {
            Credentials = new NetworkCredential { UserName = userName, Password = password },
            AllowAutoRedirect = false
        });
        client.DefaultRequestHeaders.Add(StringPool.Qv(), StringPool.ST());
        var request = new HttpRequestMessage(HttpMethod.Get, requestUrl);
        // Requesting only bytes 0 to 1 lets the server show a redirect or an error without sending
        // the whole file.
        request.Headers.Range = new RangeHeaderValue(0L, 1L);
        HttpResponseMessage response = await client.SendAsync(request, cancellation.Token);
        // These redirect statuses record the Location. A success, or any status not handled here,
        // leaves redirectLocation empty, so the request URL itself is returned below.
        if (response.StatusCode == HttpStatusCode.Found
            || response.StatusCode == HttpStatusCode.RedirectKeepVerb
            || response.StatusCode == HttpStatusCode.Moved
            || response.StatusCode == HttpStatusCode.RedirectMethod)
        {
            redirectLocation = response.Headers.Location?.ToString();
        }
        else if (response.StatusCode == HttpStatusCode.Unauthorized)
        {
            LogService.Log(StringPool.alV() + loggedUrl, StringPool.alU(), StringPool.Sq(), 1909);
            return (null, StringPool.alv());
        }
        else if (response.StatusCode == HttpStatusCode.NotFound)
        {
            LogService.Log(StringPool.alV() + loggedUrl, StringPool.alU(), StringPool.Sq(), 1914);
            return (null, StringPool.alW());
        }
    }
    catch (TaskCanceledException ex) when (cancellation.IsCancellationRequested)
    {
        LogService.Log(StringPool.alw() + ex.Message + StringPool.rq() + loggedUrl, StringPool.alU(), StringPool.Sq(), 1920);
        return (null, StringPool.alX());
    }
    catch (HttpRequestException ex)
    {
        LogService.Log($"{StringPool.ach()}{ex.StatusCode}{StringPool.acI()}{ex.Message}{StringPool.aci()}{ex.Message}{StringPool.rq()}{loggedUrl}", StringPool.alU(), StringPool.Sq(), 1925);
        return (null, StringPool.alX());
    }
    catch (Exception ex)
    {
        LogService.Log(StringPool.acJ() + ex.Message + StringPool.rq() + loggedUrl, StringPool.alU(), StringPool.Sq(), 1930);
        return (null, StringPool.alX());
    }
    LogService.Log($"{StringPool.alx()}{MaskUserInfo(baseUrl)}{StringPool.alY()}{fullPath}{StringPool.qQ()}{StringPool.aly()}{loggedUrl}{StringPool.alZ()}{redirectLocation}", StringPool.alU(), StringPool.Sq(), 1934);
    // A null or empty redirect location means the direct request URL is used. A value that cannot
    // form an absolute URI returns null with an empty message.
    if (!Uri.TryCreate(string.IsNullOrEmpty(redirectLocation) ? requestUrl : redirectLocation, UriKind.Absolute, out Uri uri))
    {
        LogService.Log(StringPool.alz() + loggedUrl + StringPool.alZ() + redirectLocation, StringPool.alU(), StringPool.Sq(), 1941);
        return (null, string.Empty);
    }
    return (uri, string.Empty);
}

/// <summary>
/// Lists the video's folder on the WebDAV server (PROPFIND, depth 1) and keeps the subtitle files,
/// graded by their name against the video's; the server then ranks the rest.
/// </summary>
private static async Task<List<SubtitleCandidate>> SearchSubtitlesAsync(string driveUserId, string filePath, PlayRelatedInfo playInfo)
{
    var candidates = new List<SubtitleCandidate>();
    GetDriveAllTokens_RES.Webdav_credentials webdav = await GetWebdavCredentialsAsync(driveUserId);
    if (webdav == null)
        return candidates;
    // The folder is everything before the last '/'. For example, "/movies/a.mkv" gives "/movies".
    // A path with no slash lists the root folder.
    int slash = filePath.LastIndexOf('/');
    string folder = slash >= 0 ? filePath.Substring(0, slash) : string.Empty;
    string videoName = System.IO.Path.GetFileNameWithoutExtension(filePath);
    string root = string.IsNullOrEmpty(webdav.path) ? string.Empty : webdav.path.TrimEnd('/');
    string folderUrl = await BuildBaseUrlAsync(driveUserId) + UrlEncoder.EncodePath(root + folder + "/");
    try
    {
        var (userName, password) = await ResolveCredentialsAsync(driveUserId);
        using var client = new EvtavoHttpClient(new HttpClientHandler
        {
            Credentials = new NetworkCredential { UserName = userName, Password = password }
        });
        client.Timeout = TimeSpan.FromSeconds(RequestTimeoutSeconds);
        using var request = new HttpRequestMessage(new HttpMethod("PROPFIND"), folderUrl);
        request.Headers.Add("Depth", "1");
        using HttpResponseMessage response = await client.SendAsync(request);
        // The body is parsed whatever the status code. A reply that is not XML throws, which lands
        // in the catch below and leaves candidates as they are.
        var listing = System.Xml.Linq.XDocument.Parse(await response.Content.ReadAsStringAsync());
        foreach (var href in listing.Descendants().Where(e => e.Name.LocalName == "href"))
        {
            // Each href is URL-decoded and its trailing '/' trimmed before the last segment is
            // taken. This way, folder entries also yield a name to grade.
            string name = System.IO.Path.GetFileName(Uri.UnescapeDataString(href.Value).TrimEnd('/'));
            var level = GradeSubtitleName(name, videoName);
            if (level == null)
                continue;
            // Each accepted name is resolved through a separate ranged request. Names whose
            // address cannot be resolved are dropped.
            var (url, _) = await ResolveFileUrlAsync(driveUserId, folder + "/" + name);
            if (url == null)
                continue;
            candidates.Add(new SubtitleCandidate { Name = name, Url = url, Level = level.Value });
        }
    }
    catch (Exception ex)
    {
        LogService.Log("WebDAV subtitle listing failed: " + ex.Message + " " + MaskUserInfo(folderUrl));
    }
    // MatchSubtitlesAsync runs even after a failed listing, on whatever candidates were collected
    // before the failure.
    await MatchSubtitlesAsync(candidates, filePath, playInfo);
    return candidates;
}

/// <summary>A fresh address of the file, for the player when the current one stops working.</summary>
private static string GetSourceFileUrl(string driveUserId, string path)
    => ResolveFileUrlAsync(driveUserId, path).GetAwaiter().GetResult().Item1?.OriginalString;

private static string MaskUserInfo(string url)
{
    if (string.IsNullOrEmpty(url))
    {
        return url;
    }
    int schemeEnd = url.IndexOf("://", StringComparison.Ordinal);
    if (schemeEnd < 0)
    {
        return url;
    }
    int hostStart = schemeEnd + 3;
    int authorityEnd = url.IndexOf('/', hostStart);
    if (authorityEnd < 0)
    {
        authorityEnd = url.Length;
    }
    int at = url.LastIndexOf('@', authorityEnd - 1, authorityEnd - hostStart);
    return at < 0 ? url : url.Substring(0, hostStart) + url.Substring(at + 1);
}

}}
}
