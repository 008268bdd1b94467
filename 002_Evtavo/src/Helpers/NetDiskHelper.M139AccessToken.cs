/*
 * Obtains an access token for one stored drive account by forwarding a request through NtHelper,
 * unwrapping a two-level code/data response, and saving the token with its expiry through
 * NtHelper.Save_DriveToken before returning it. Separately, fetches text over HTTP, retrying when
 * an exception is thrown, and follows a chain of text responses: the first usable line of each
 * response is either returned or, when it points at another list of the same kind, fetched in turn
 * up to a fixed depth. FileInfo_REP is a plain data shape for a file-listing response, with nested
 * item, media and thumbnail types.
 */
using Evtavo.Helpers;
using Evtavo.Services;
using Microsoft.UI.Dispatching;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SystemPath = System.IO.Path;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{

    /// <summary>
    /// The checked failure paths return string.Empty rather than throwing, so callers test for an
    /// empty result; a non-empty return means the token was both received and saved.
    /// </summary>
    private static async Task<string> GetM139AccessTokenAsync(
        NtHelperRecord.GetDriveAllTokens_RES.M139_credentials credentials)
    {
        // 构建Query_M139Forwarding请求参数
        string url = StringPool.zK();
        string method = StringPool.aej();

        // 构建UrlInfo参数
        var urlInfo = new JObject {
            [StringPool.qP()] = StringPool.aeg()
        };

        // 构建Header参数
        var header = new JObject {
            [StringPool.aeH()] = StringPool.aeh(),
            [StringPool.aeI()] = StringPool.aei(),
            [StringPool.aeJ()] = credentials.token,
        };

        // 调用Query_M139Forwarding获取AccessToken
        var res = await NtHelper.Query_M139Forwarding(url, method, urlInfo, header.ToString(Formatting.None));
        if (string.IsNullOrEmpty(res))
        {
            LogService.Log(StringPool.aeK() + res, StringPool.aek(), StringPool.Sq(), 14156);
            return string.Empty;
        }

        var res2 = JObject.Parse(res);
        if (res2 is null)
        {
            LogService.Log(StringPool.aeL() + res, StringPool.aek(), StringPool.Sq(), 14163);
            return string.Empty;
        }
        // The outer object must carry both a code and a data entry; the same two keys are looked
        // up again one level down, because the useful payload is wrapped twice.
        if (!res2.TryGetValue(StringPool.ael(), out var code) || !res2.TryGetValue(StringPool.ps(), out var data))
        {
            LogService.Log(StringPool.aeL() + res, StringPool.aek(), StringPool.Sq(), 14168);
            return string.Empty;
        }

        var code2 = code.Value<int>();
        // Only code 0 counts as success; any other value, at this level or the inner one, ends
        // with an empty result.
        if (code2 != 0)
        {
            LogService.Log(StringPool.aeL() + res, StringPool.aek(), StringPool.Sq(), 14174);
            return string.Empty;
        }

        // 解析响应中的AccessToken和ExpiresIn
        var data2 = data.Value<JObject>();
        if (data2 is null)
        {
            LogService.Log(StringPool.aeL() + res, StringPool.aek(), StringPool.Sq(), 14180);
            return string.Empty;
        }
        if (!data2.TryGetValue(StringPool.ael(), out var code3) || !data2.TryGetValue(StringPool.ps(), out var data3))
        {
            LogService.Log(StringPool.aeL() + res, StringPool.aek(), StringPool.Sq(), 14186);
            return string.Empty;
        }
        var code3Value = code3.Value<int>();
        if (code3Value != 0)
        {
            LogService.Log(StringPool.aeL() + res, StringPool.aek(), StringPool.Sq(), 14192);
            return string.Empty;
        }

        var data4 = data3.Value<JObject>();
        if (data4 is null)
        {
            LogService.Log(StringPool.aeL() + res, StringPool.aek(), StringPool.Sq(), 14198);
            return string.Empty;
        }

        if (!data4.TryGetValue(StringPool.aeM(), out var expiresIn) || !data4.TryGetValue(StringPool.aem(), out var accessToken))
        {
            LogService.Log(StringPool.aeL() + res, StringPool.aek(), StringPool.Sq(), 14205);
            return string.Empty;
        }
        var expiresInValue = expiresIn.Value<int>();
        var accessTokenValue = accessToken.Value<string>();
        if (string.IsNullOrEmpty(accessTokenValue))
        {
            LogService.Log(StringPool.aeL() + res, StringPool.aek(), StringPool.Sq(), 14212);
            return string.Empty;
        }

        // 计算过期时间（当前时间 + ExpiresIn小时）
        var now = DateTimeOffset.UtcNow;
        var currentTimestamp = now.ToUnixTimeSeconds();
        // ExpiresIn is taken as hours and turned into seconds: with now at 1000 s and ExpiresIn 2,
        // the expiry is 1000 + 2 × 3600 = 8200.
        var expireTimestamp = currentTimestamp + (expiresInValue * 60 * 60);

        // 准备保存到数据库的JSON数据
        var tokenJson = new JObject {
            [StringPool.aEK()] = new JObject {
                [StringPool.aEk()] = StringPool.Su(),
                [StringPool.aEL()] = credentials.user_id,
                [StringPool.aEl()] = credentials.username,
                [StringPool.WA()] = accessTokenValue,
                [StringPool.aEm()] = expireTimestamp,
                [StringPool.aEN()] = credentials.create_time,
                [StringPool.aEn()] = currentTimestamp * 1000L,
                [StringPool.aeN()] = credentials.m139_device_id
            }
        }.ToString(Formatting.None);

        // 保存Token
        var saveResult = await NtHelper.Save_DriveToken(StringPool.Su(), tokenJson);
        // The token is returned only when the save reports code 0; a null result, code 10011 or
        // any other nonzero code gives an empty string even though a token was received.
        if (saveResult is null)
            return string.Empty;
        if (saveResult?.code == 10011)
            return string.Empty;
        if (0 != saveResult?.code)
            return string.Empty;

        // 返回AccessToken
        return accessTokenValue;
    }

    /// <summary>
    /// GET with the headers; a network failure is tried again, at most twice. Null when the answer
    /// is not a success or every try fails.
    /// </summary>
    private static async Task<string> SendRequestWithRetryAsync(string url, IReadOnlyDictionary<string, string> headers, int retryCount)
    {
        try
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            // A null header map is read as empty. The result of TryAddWithoutValidation is
            // ignored, so a header that the request header collection refuses is left out without
            // notice.
            foreach (var header in headers ?? new Dictionary<string, string>())
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            using var response = await HttpClientHelper.GetInstance().SendAsync(request).ConfigureAwait(false);
            // A non-success status is not retried; only thrown exceptions reach the catch blocks
            // below.
            if (!response.IsSuccessStatusCode)
                return null;
            return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }
        catch (Exception ex) when (retryCount < 2)
        {
            LogService.Log($"SendRequestWithRetryAsync retry {retryCount + 1}: {ex.Message}");
            // Callers start at 0, so attempts at counts 0 and 1 are retried and the one at 2 falls
            // through to the final catch, which makes three attempts in all.
            return await SendRequestWithRetryAsync(url, headers, retryCount + 1).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            LogService.Log($"SendRequestWithRetryAsync failed: {ex.Message}");
            return null;
        }
    }

    /// <summary>
    /// Returns null when the depth limit is reached, the fetch yields nothing, no usable line is
    /// found, or a scheme check fails. Each hop passes its own scheme down, so every later hop must
    /// keep that scheme.
    /// </summary>
    private static async Task<string> SendRequestAsync(
        string url, IReadOnlyDictionary<string, string> headers, int redirectDepth, string requiredScheme)
    {
        // From a starting depth of 0, fetches happen at depths 0, 1 and 2, and a fourth hop is
        // refused.
        if (redirectDepth >= 3)
        {
            LogService.Log($"{StringPool.aen()}{redirectDepth}{StringPool.aeO()}{url}", StringPool.aeo(), StringPool.Sq(), 12640);
            return null;
        }

        var content = await SendRequestWithRetryAsync(url, headers, 0).ConfigureAwait(false);
        if (string.IsNullOrEmpty(content))
            return null;

        // Lines are trimmed, and blank lines or lines starting with '#' are skipped; for the text
        // "#A\n\n  b/c\n" the result is "b/c". Trimming also removes a trailing '\r' from CRLF
        // text.
        var nextUrl = content.Split('\n', StringSplitOptions.None)
            .Select(line => line.Trim())
            .FirstOrDefault(line => line.Length > 0 && !line.StartsWith('#'));
        if (string.IsNullOrEmpty(nextUrl))
        {
            LogService.Log(StringPool.aeP() + url, StringPool.aeo(), StringPool.Sq(), 12657);
            return null;
        }

        // A line that is not an absolute URI, such as that "b/c", is returned as it stands,
        // without being resolved against url.
        if (!Uri.TryCreate(nextUrl, UriKind.Absolute, out var uri))
            return nextUrl;

        // Only an absolute URI whose path ends in the single extension compared here is treated as
        // another list to fetch; any other absolute URI is the final answer.
        if (!string.Equals(SystemPath.GetExtension(uri.AbsolutePath), StringPool.acX(), StringComparison.OrdinalIgnoreCase))
            return nextUrl;

        var scheme = uri.Scheme.ToLowerInvariant();
        // The scheme is lowercased first, so the check against the two allowed values ignores
        // case.
        if (scheme != StringPool.aep() && scheme != StringPool.aeQ())
        {
            LogService.Log(StringPool.aeq() + scheme, StringPool.aeo(), StringPool.Sq(), 12675);
            return null;
        }

        if (!string.IsNullOrEmpty(requiredScheme) && requiredScheme != scheme)
        {
            LogService.Log(StringPool.aeR() + requiredScheme + StringPool.yV() + scheme, StringPool.aeo(), StringPool.Sq(), 12681);
            return null;
        }

        // Passing scheme as requiredScheme fixes the scheme for the rest of the chain.
        return await SendRequestAsync(nextUrl, headers, redirectDepth + 1, scheme).ConfigureAwait(false);
    }
}

/// <summary>
/// Property names follow the response's field names as written, in lowercase with underscores, so a
/// by-name deserializer binds them without attributes.
/// </summary>
public class FileInfo_REP
{

    public class Item
    {
        public int category { get; set; }

        public string dlink { get; set; }

        public ulong duration { get; set; }

        public string filename { get; set; }

        public ulong fs_id { get; set; }

        public int isdir { get; set; }

        public ulong local_ctime { get; set; }

        public ulong local_mtime { get; set; }

        public string md5 { get; set; }

        public Media_info media_info { get; set; }

        public ulong oper_id { get; set; }

        public string path { get; set; }

        public ulong server_ctime { get; set; }

        public ulong server_mtime { get; set; }

        public ulong size { get; set; }

        public Thumbs thumbs { get; set; }
    }

    /// <summary>
    /// Names declares no members, so a by-name deserializer has nothing to fill from that field.
    /// </summary>
    public class Names
    {
    }

    public class Media_info
    {
        public int channels { get; set; }

        public uint duration { get; set; }

        public uint duration_ms { get; set; }

        public string extra_info { get; set; }

        /// <summary>
        /// File_size is a string here, unlike Item.size, which is a ulong.
        /// </summary>
        public string file_size { get; set; }

        public double frame_rate { get; set; }

        public uint height { get; set; }

        public string meta_info { get; set; }

        public string resolution { get; set; }

        public int rotate { get; set; }

        public int sample_rate { get; set; }

        public int use_segment { get; set; }

        public uint width { get; set; }
    }

    public class Thumbs
    {
        public string icon { get; set; }

        public string url1 { get; set; }

        public string url2 { get; set; }

        public string url3 { get; set; }

        public string url4 { get; set; }
    }

    public string errmsg { get; set; }

    public int errno { get; set; }

    public IList<Item> list { get; set; }

    public Names names { get; set; }

    /// <summary>
    /// Typed as object so that it accepts whatever JSON type arrives, whether a number or a string.
    /// </summary>
    public object request_id { get; set; }
}
