using CommunityToolkit.Diagnostics;
using static Evtavo.Helpers.EmbyRecord;
using Microsoft.Windows.ApplicationModel.Resources;
using static Evtavo.Helpers.NtHelperRecord;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Evtavo.Services;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;
using XamlBindings;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    /// <summary>飞牛Fnos文件服务器</summary>
    public partial class FnosNetDisk : NetDiskBase
    {
        /// <summary>检索剧集的下一个。</summary>
        public async static Task<EmbyTVSeriesNextUpInfo?> GetNextUp(Fnos_credentials Credentials, string Payload)
        {
            var headers = new Dictionary<string, string>
            {
                ["api_key"] = EmbyServerApiKEY,
                ["Connection"] = "keep-alive",
                ["series_id"] = Payload,
            };
            if (!string.IsNullOrEmpty(Credentials.fnos_user_id))
                headers["fnos_user_id"] = Credentials.fnos_user_id;
            string host = BuildBaseUrl(Credentials) ?? Constants.None;
            string Path = host + "?" + string.Join("&", headers.Select(it => $"{it.Key}={it.Value}"));
            string headerValue = $"EmbyServerApiKEY: {Credentials.token}\r\nfnos.fnos_user_id: {Credentials.fnos_user_id}";
            (bool IsSuccess, string result) = await ValidateDriveAsync(Path, headerValue, async () =>
            {
                var baseUrl = Path.Split("?")[0];
                var parameters = Path.Split("?")[1].Split("&").Select(param => param.Split("=")).ToDictionary(param => param[0], param => param[1]);
                using var httpClientHandler = new HttpClientHandler { AllowAutoRedirect = false };
                using var httpClient = new EvtavoHttpClient(httpClientHandler);
                httpClient.DefaultRequestHeaders.Add("User-Agent", AppInfo.EmbyForwardUserAgent);
                httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
                return await httpClient.GetAsync($"{baseUrl}?{string.Join("&", parameters.Select(it => $"{it.Key}={it.Value}"))}");
            });

            if (!IsSuccess || string.IsNullOrEmpty(result))
            {
                LogService.Log($"下一个黑洞请求失败：url：{Path}", "Evtavo$uApplication$uDomain$uOnNextInfo$pGetNextUp$m04e21349f27602ed1757002156671a85", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6997);
                return null;
            }
            var onNextInfo = Json.ToObjectAsync<EmbyTVSeriesNextUpInfo>(result);
            if (onNextInfo == null)
            {
                LogService.Log($"下一个领域无法建立JSON对象：url：{Path}\r\n{result}", "Evtavo$uApplication$uDomain$uOnNextInfo$pGetNextUp$m04e21349f27602ed1757002156671a85", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 7004);
                return null;
            }
            return onNextInfo;
        }
        /// <summary>查询剧集一季详细信息</summary>
        public async static Task<EmbyTVSeriesSeasonInfo?> GetEmbyTVSeriesSeason(Fnos_credentials Credentials, string SeasonKey)
        {
            var headers = new Dictionary<string, string>();
            headers["api_key"] = EmbyServerApiKEY;
            string host = BuildBaseUrl(Credentials) ?? Constants.None;
            string Path = $"{host}/{SeasonKey}?{string.Join("&", headers.Select(it => $"{it.Key}={it.Value}"))}";
            string headerValue = $"EmbyServerApiKEY: {Credentials.token}\r\nfnos.fnos_user_id: {Credentials.fnos_user_id}";
            (bool IsSuccess, string result) = await ValidateDriveAsync(Path, headerValue, async () =>
            {
                var baseUrl = Path.Split("?")[0];
                var parameters = Path.Split("?")[1].Split("&").Select(param => param.Split("=")).ToDictionary(param => param[0], param => param[1]);
                using var httpClientHandler = new HttpClientHandler { AllowAutoRedirect = false };
                using var httpClient = new EvtavoHttpClient(httpClientHandler);
                httpClient.DefaultRequestHeaders.Add("User-Agent", AppInfo.NetDiskUserAgent);
                httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
                return await httpClient.GetAsync($"{baseUrl}?{string.Join("&", parameters.Select(it => $"{it.Key}={it.Value}"))}");
            });

            if (!IsSuccess || string.IsNullOrEmpty(result))
            {
                LogService.Log($"季节列表请求失败：url：{Path}", "Evtavo$uApplication$uDomain$uEmbyTVSeriesSeasonInfo$pGetEmbyTVSeriesSeason$mef3b8d1c6c231f7b0ba6c7056363e826", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6912);
                return null;
            }
            var tvSeriesInfo = Json.ToObjectAsync<EmbyTVSeriesSeasonInfo>(result);
            if (tvSeriesInfo == null)
            {
                LogService.Log($"季节 JSON 序列化对象出错：url：{Path}\r\n{result}", "Evtavo$uApplication$uDomain$uEmbyTVSeriesSeasonInfo$pGetEmbyTVSeriesSeason$mef3b8d1c6c231f7b0ba6c7056363e826", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6919);
                return null;
            }
            return tvSeriesInfo;
        }
        /// <summary>检查视频媒体地址是否可访问，返回可访问地址与失败提示</summary>
        private static async Task<(string, string)> ResolveUrlPairAsync(string Url, string FallbackUrl, Fnos_credentials Credentials)
        {
            string? redirectTarget = string.Empty;
            var timeoutSource = new CancellationTokenSource();
            timeoutSource.CancelAfter(TimeSpan.FromSeconds(RetryLimit));
            try
            {
                var httpClient = new EvtavoHttpClient(new HttpClientHandler
                {
                    AllowAutoRedirect = false
                });
                httpClient.DefaultRequestHeaders.Add("User-Agent", ProviderKey);
                httpClient.DefaultRequestHeaders.Add("Connection", "keep-alive");
                if (Credentials != null)
                {
                    httpClient.DefaultRequestHeaders.Add("X-Emby-Token", Credentials.token);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "MediaBrowser UserId=\"" + Credentials.fnos_user_id + "\"");
                }
                var request = new HttpRequestMessage(HttpMethod.Get, Url);
                request.Headers.Range = new RangeHeaderValue(0L, 1L);
                HttpResponseMessage response = await httpClient.SendAsync(request, timeoutSource.Token);
                LogService.Log($"检查视频地址返回状态码：{response.StatusCode}，url：{Url}", "Evtavo$uApplication$uDomain$uFnosPlaybackInfo$pGetFnosHttpCode", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6322);
                if (response.StatusCode == HttpStatusCode.Found || response.StatusCode == HttpStatusCode.RedirectKeepVerb || response.StatusCode == HttpStatusCode.Moved || response.StatusCode == HttpStatusCode.RedirectMethod)
                {
                    redirectTarget = response.Headers.Location?.ToString();
                    LogService.Log($"视频地址重定向：{Url} -> {redirectTarget}", "Evtavo$uApplication$uDomain$uFnosPlaybackInfo$pGetFnosHttpCode", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6330);
                }
                else if (response.StatusCode == HttpStatusCode.PartialContent || response.StatusCode == HttpStatusCode.OK)
                {
                    LogService.Log($"视频地址可访问：{Url}", "Evtavo$uApplication$uDomain$uFnosPlaybackInfo$pGetFnosHttpCode", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6335);
                }
                else
                {
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        LogService.Log($"视频地址未授权：{Url}", "Evtavo$uApplication$uDomain$uFnosPlaybackInfo$pGetFnosHttpCode", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6339);
                        return (string.Empty, FallbackUrl + "：无权限访问");
                    }
                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        LogService.Log($"视频地址不存在：{Url}", "Evtavo$uApplication$uDomain$uFnosPlaybackInfo$pGetFnosHttpCode", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6344);
                        return (string.Empty, "视频文件不存在");
                    }
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        LogService.Log($"视频地址请求失败，状态码：{response.StatusCode}，url：{Url}", "Evtavo$uApplication$uDomain$uFnosPlaybackInfo$pGetFnosHttpCode", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6349);
                        return (string.Empty, "视频地址无法访问");
                    }
                }
            }
            catch (TaskCanceledException ex) when (timeoutSource.IsCancellationRequested)
            {
                LogService.Log($"请求超时（{RetryLimit}秒）：{ex.Message}，url：{Url}", "Evtavo$uApplication$uDomain$uFnosPlaybackInfo$pGetFnosHttpCode", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6355);
                return (string.Empty, "视频地址无法访问");
            }
            catch (HttpRequestException ex)
            {
                LogService.Log($"网络请求异常，状态码：{ex.StatusCode}，信息：{ex.Message}，详情：{ex.Message}，url：{Url}", "Evtavo$uApplication$uDomain$uFnosPlaybackInfo$pGetFnosHttpCode", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6360);
                return (string.Empty, "视频地址无法访问");
            }
            catch (Exception ex)
            {
                LogService.Log("请求异常：" + ex.Message + "，url：" + Url, "Evtavo$uApplication$uDomain$uFnosPlaybackInfo$pGetFnosHttpCode", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6365);
                return (string.Empty, string.Empty);
            }
            return (string.IsNullOrEmpty(redirectTarget) ? Url : redirectTarget, string.Empty);
        }
        /// <summary>获取用户配置</summary>
        public async static Task<EmbyUserConfigInfo?> GetEmbyUsers(Fnos_credentials Credentials)
        {
            string host = BuildBaseUrl(Credentials) ?? Constants.None;
            string Path = host + "?userId=" + Credentials.fnos_user_id;
            string headerValue = $"EmbyServerApiKEY: {Credentials.token}\r\nfnos.fnos_user_id: {Credentials.fnos_user_id}";
            (bool IsSuccess, string result) = await ValidateDriveAsync(Path, headerValue, async () =>
            {
                var baseUrl = Path.Split("?")[0];
                var parameters = Path.Split("?")[1].Split("&").Select(param => param.Split("=")).ToDictionary(param => param[0], param => param[1]);
                using var httpClientHandler = new HttpClientHandler { AllowAutoRedirect = false };
                using var httpClient = new EvtavoHttpClient(httpClientHandler);
                httpClient.DefaultRequestHeaders.Add("User-Agent", AppInfo.NetDiskUserAgent);
                httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
                return await httpClient.GetAsync($"{baseUrl}?{string.Join("&", parameters.Select(it => $"{it.Key}={it.Value}"))}");
            });

            if (!IsSuccess || string.IsNullOrEmpty(result))
            {
                LogService.Log($"获取用户配置请求失败：url：{Path}", "Evtavo$uApplication$uDomain$uEmbyUserConfigInfo$pGetEmbyUsers$maf7dc44bd0b19d9d4cabc6086548fc87", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6648);
                return null;
            }
            var tvSeriesInfo = Json.ToObjectAsync<EmbyUserConfigInfo>(result);
            if (tvSeriesInfo == null)
            {
                LogService.Log($"获取用户配置JSON序列化对象错误：url：{Path}\r\n{result}", "Evtavo$uApplication$uDomain$uEmbyUserConfigInfo$pGetEmbyUsers$maf7dc44bd0b19d9d4cabc6086548fc87", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6655);
                return null;
            }
            return tvSeriesInfo;
        }
        /// <summary>客户端播放媒体时，应调用该端点以获取设备的播放信息。它返回一个对象，该对象应该用于后续对主流媒体URL的调用。必须提供播放会话Id</summary>
        public async static Task<(string mediaUrl, string PlaySessionId, string deviceProfile)> GetPlaybackInfo(Fnos_credentials Credentials, MediaSource Source, Item Item)
        {
            string title = string.Empty;
            string directUrl = string.Empty;
            string proxyUrl = BuildStreamQuery(Credentials, Source, Item);
            string sessionUrl = string.Empty;
            GetPlaybackInfo_RES? playbackInfo = await GetPlaybackInfoAsync(Credentials, Source, Item);
            if (playbackInfo == null)
            {
                LogService.Log($"返回为空，请求在线视频媒体文件信息出错：{Credentials.user_id}", "Evtavo$uApplication$uDomain$uFnosPlaybackInfo$pGetPlaybackInfo$m59520f87905b9902faaccdbd2e078fa1", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6253);
            }
            else
            {
                if (playbackInfo.ErrorCode == Constants.INVALUD_TOKEN)
                {
                    LogService.Log($"未登录或登录过期", "Evtavo$uApplication$uDomain$uFnosPlaybackInfo$pGetPlaybackInfo$m59520f87905b9902faaccdbd2e078fa1", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6257);
                    return (string.Empty, string.Empty, ResourceExtensions.GetLocalized(ResourcesUtil.EmbyLoginTitle));
                }
                directUrl = ResolvePlayableUrl(Credentials, playbackInfo);
                if (!string.IsNullOrEmpty(playbackInfo.PlaySessionId))
                {
                    sessionUrl = BuildItemStreamUrl(Credentials, Source, playbackInfo.PlaySessionId, Item);
                }
            }
            LogService.Log($"启动器.MEDIA_HOST:{directUrl}\r\nMetadata URL:{proxyUrl}\r\nStream URL:{sessionUrl}", "Evtavo$uApplication$uDomain$uFnosPlaybackInfo$pGetPlaybackInfo$m59520f87905b9902faaccdbd2e078fa1", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6269);

            title = string.Empty;
            string message = string.Empty;
            var codes = new List<string>() { directUrl, proxyUrl, sessionUrl };
            foreach (var candidate in codes)
            {
                if (string.IsNullOrEmpty(candidate)) continue;
                string userName = await NetDiskHelper.GetNetDiskUserName("fnos", Credentials.user_id);
                (title, message) = await ResolveUrlPairAsync(candidate, userName, Credentials);
                LogService.Log($"请求Code检查视频媒体相关信息是否可访问:{candidate}：{title}", "Evtavo$uApplication$uDomain$uFnosPlaybackInfo$pGetPlaybackInfo$m59520f87905b9902faaccdbd2e078fa1", "Evtavo/Evtavo/Helpers/NetDiskHelper.cs", 6283);
                if (!string.IsNullOrEmpty(title)) break;
            }
            return (title, playbackInfo?.PlaySessionId ?? Constants.None, message);
        }
    }
}
