/*
 * Runs a small HTTP server on the loopback address only, using the first free port from 52020 to
 * 52029, and turns four JSON endpoints into local search, season lookup and playback actions.
 * Start binds the listener and launches ListenLoopAsync, which hands each accepted context to
 * ProcessRequestAsync on a thread-pool task. ProcessRequestAsync routes by exact path and verb and
 * runs VerifyAuth and the disabled-service check before each protected handler. Every branch
 * finishes with WriteJsonAsync, which closes the response. Playback work is queued onto the UI
 * dispatcher and its outcome is passed back through a TaskCompletionSource. Start and Stop share
 * the _isRunning flag with the loop, and the header key is derived once in the static constructor.
 */
using App.Callbacks;
using Evtavo.Contracts.Services;
using Evtavo.Converters.Extra;
using Evtavo.Helpers;
using Newtonsoft.Json;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Evtavo.Services;

/// <summary>
/// Mini Program 到 BMH 的本地 HTTP 桥接服务
///
/// 所有受保护接口使用 AES 加密的 X-Auth-Whisper Header 验证
///
/// API 端点:
///   GET  /api/health          — CLI 健康探测
///   POST /api/search          — 聚合搜索播放资源
///   POST /api/media/play      — 触发 BMH 播放媒体
///   POST /api/tv-season       — 查询剧集的季与集信息
/// </summary>
public class HttpBridgeService
{
    /// <summary>
    /// Assigned only after a port binds successfully. ListenLoopAsync dereferences it with the
    /// null-forgiving operator, so the loop must only be started after Start has set it.
    /// </summary>
    private HttpListener? _httpListener;
    /// <summary>
    /// Its token goes to the listen loop and to each request's Task.Run. Stop cancels it and drops
    /// it, and the next successful Start creates a new one.
    /// </summary>
    private CancellationTokenSource? _listenCts;
    private Task? _listenTask;
    /// <summary>
    /// The port that actually bound, reported by the Port property and by the health response. It
    /// stays 0 until Start succeeds, and Stop does not reset it.
    /// </summary>
    private int _port;
    /// <summary>
    /// Guards Start and Stop against repeated calls and is also checked by the loop condition. Stop
    /// clears it, so the loop ends at its next check even when cancellation has not yet been
    /// observed.
    /// </summary>
    private bool _isRunning;

    /// <summary>
    /// DefaultPort and MaxPort bound an inclusive range of ten candidate ports, tried in ascending
    /// order. A client probing /api/health has to scan the same range to find the bridge.
    /// </summary>
    private const int DefaultPort = 52020;
    private const int MaxPort = 52029;
    /// <summary>
    /// The only input to DeriveAuthKey. Changing it changes AuthKey, so headers encrypted with the
    /// old key then fail decryption in VerifyAuth.
    /// </summary>
    private const string AuthSeed = "<auth-seed-placeholder>";

    // MD5 字节提取下标
    private static readonly int[] Md5Indices =
    [
        0x0F, 0x00, 0x0D, 0x02, 0x0B, 0x04, 0x09, 0x06,
        0x07, 0x08, 0x05, 0x0A, 0x03, 0x0C, 0x01, 0x0E
    ];
    /// <summary>
    /// Sixteen bytes, which makes the cipher in AesDecrypt AES-128. It is computed once and shared
    /// by every instance and every VerifyAuth call.
    /// </summary>
    private static readonly byte[] AuthKey;

    private static long _lastPlayTime;

    /// <summary>
    /// The static constructor runs once, before the first instance is created or any static member
    /// is used, so AuthKey is ready before any request can reach VerifyAuth.
    /// </summary>
    static HttpBridgeService()
    {
        AuthKey = DeriveAuthKey(AuthSeed);
    }

    /// <summary>
    /// After Stop this still returns the last bound port, so callers should read IsRunning to know
    /// whether the bridge is live.
    /// </summary>
    public int Port => _port;
    public bool IsRunning => _isRunning;

    /// <summary>启动 HTTP 桥接服务</summary>
    public void Start()
    {
        // A second Start while running returns at once instead of binding another port.
        if (_isRunning) return;

        // Ports are tried in order until one binds. For example, if 52020 and 52021 are taken, the
        // listener ends up on 52022. If all ten fail, _isRunning stays false and the only record
        // is the final log line.
        for (int port = DefaultPort; port <= MaxPort; port++)
        {
            try
            {
                var listener = new HttpListener();
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                // This throws HttpListenerException when the prefix is already in use. The first
                // catch handles that and the loop moves on to the next port.
                listener.Start();

                // The fields are set only after listener.Start succeeded, so a port that failed
                // leaves no state behind.
                _httpListener = listener;
                _port = port;
                _isRunning = true;

                LogService.Log($"[HttpBridge] 已启动: http://127.0.0.1:{port}",
                    nameof(Start), nameof(HttpBridgeService), 60);

                // The token source must exist before the loop starts so the loop gets a live
                // token. The returned task is stored, not awaited, so Start returns while the loop
                // keeps accepting in the background.
                _listenCts = new CancellationTokenSource();
                _listenTask = ListenLoopAsync(_listenCts.Token);
                // Returning here ends the port scan at the first port that bound.
                return;
            }
            catch (HttpListenerException)
            {
                // An in-use port is logged and skipped, and the scan continues.
                LogService.Log($"[HttpBridge] 端口 {port} 被占用，尝试下一个",
                    nameof(Start), nameof(HttpBridgeService), 68);
            }
            catch (Exception ex)
            {
                // Any other failure is also logged and skipped, so a single bad port never stops
                // the scan.
                LogService.Log($"[HttpBridge] 启动端口 {port} 失败: {ex.Message}",
                    nameof(Start), nameof(HttpBridgeService), 73);
            }
        }

        // Reached only when every port in the range failed to bind.
        LogService.Log("[HttpBridge] 所有端口均被占用，HTTP 桥接服务启动失败",
            nameof(Start), nameof(HttpBridgeService), 78);
    }

    /// <summary>停止 HTTP 桥接服务</summary>
    public void Stop()
    {
        // Calling Stop on a service that is stopped or was never started does nothing.
        if (!_isRunning) return;
        // The flag is cleared before cancelling, so the loop condition already fails when the loop
        // wakes from its cancelled wait.
        _isRunning = false;

        // Cancelling ends the WaitAsync around GetContextAsync with OperationCanceledException,
        // and the loop breaks on it.
        _listenCts?.Cancel();

        try
        {
            // The listener is stopped first and then closed. ObjectDisposedException is ignored
            // because the listener may already be disposed; other errors are logged, and Stop
            // still continues.
            _httpListener?.Stop();
            _httpListener?.Close();
        }
        catch (ObjectDisposedException) { }
        catch (Exception ex)
        {
            LogService.Log($"[HttpBridge] 停止监听异常: {ex.Message}",
                nameof(Stop), nameof(HttpBridgeService), 96);
        }

        // Clearing these lets a later Start create a new listener and token source.
        _httpListener = null;
        _listenCts = null;

        LogService.Log("[HttpBridge] 已停止", nameof(Stop), nameof(HttpBridgeService), 101);
    }

    // ==================== 监听循环 ====================

    private async Task ListenLoopAsync(CancellationToken ct)
    {
        // The loop keeps going only while the service is marked running and the token is not
        // cancelled. Either Stop action ends it.
        while (_isRunning && !ct.IsCancellationRequested)
        {
            try
            {
                // GetContextAsync takes no token, so WaitAsync(ct) is what lets cancellation end
                // the wait for the next connection.
                var context = await _httpListener!.GetContextAsync().WaitAsync(ct);
                // Each request is handled on its own pool task and not awaited, so a slow handler
                // does not block accepting the next connection. Search alone can wait up to eight
                // seconds. Requests therefore run concurrently. Because the token is passed to
                // Task.Run, a context accepted right before cancellation may never be processed.
                _ = Task.Run(() => ProcessRequestAsync(context), ct);
            }
            catch (ObjectDisposedException) { break; }
            catch (OperationCanceledException) { break; }
            catch (Exception ex)
            {
                // Errors other than disposal or cancellation are logged, and the loop goes on to
                // the next connection.
                LogService.Log($"[HttpBridge] 监听循环异常: {ex.Message}",
                    nameof(ListenLoopAsync), nameof(HttpBridgeService), 123);
            }
        }
    }

    // ==================== 请求分发 ====================

    private async Task ProcessRequestAsync(HttpListenerContext context)
    {
        var request = context.Request;
        var response = context.Response;

        try
        {
            // AbsolutePath excludes the query string, so "/api/search?x=1" still routes to search.
            // A missing Url falls back to "/", which ends in the 404 branch.
            var path = request.Url?.AbsolutePath ?? "/";
            var method = request.HttpMethod;

            // Matching is exact and case-sensitive on both path and verb. For example,
            // "/api/health/" with a trailing slash gets 404. Health is the only route that needs
            // no authentication.
            if (path == "/api/health" && method == "GET")
            {
                await HandleHealthAsync(response);
            }
            else if (path == "/api/search" && method == "POST")
            {
                // The order is authentication, then the disabled-service check, then the handler.
                // Each check writes its own response when it rejects, so returning here without
                // writing is expected.
                if (!VerifyAuth(request, response)) return;
                if (await RejectIfCliDisabledAsync(response)) return;
                await HandleSearchAsync(request, response);
            }
            else if (path == "/api/media/play" && method == "POST")
            {
                if (!VerifyAuth(request, response)) return;
                if (await RejectIfCliDisabledAsync(response)) return;
                await HandleMediaPlayAsync(request, response);
            }
            else if (path == "/api/tv-season" && method == "POST")
            {
                if (!VerifyAuth(request, response)) return;
                if (await RejectIfCliDisabledAsync(response)) return;
                await HandleTVSeasonAsync(request, response);
            }
            else if (path == "/api/search" || path == "/api/media/play" || path == "/api/tv-season")
            {
                await WriteJsonAsync(response, 405,
                    ResponseFactory.Error("METHOD_NOT_ALLOWED", "不支持的请求方法: " + method));
            }
            else
            {
                await WriteJsonAsync(response, 404,
                    ResponseFactory.Error("NOT_FOUND", $"接口不存在: {path}"));
            }
        }
        catch (Exception ex)
        {
            // Exceptions that escape a handler end up here. The handlers catch most of their own
            // errors, so this mainly covers failures outside their try blocks.
            LogService.Log($"[HttpBridge] 请求处理异常: {ex}",
                nameof(ProcessRequestAsync), nameof(HttpBridgeService), 176);
            // The 500 write is wrapped in its own try because an earlier WriteJsonAsync may
            // already have closed or aborted the response. Any failure here is dropped.
            try
            {
                await WriteJsonAsync(response, 500, ResponseFactory.Error("INTERNAL_ERROR", "内部服务错误"));
            }
            catch { }
        }
    }

    // ==================== API 处理 ====================

    /// <summary>GET /api/health — CLI 健康探测</summary>
    private async Task HandleHealthAsync(HttpListenerResponse response)
    {
        // The version comes back through an out parameter. The fixed status string, the version
        // text and the bound port let a prober confirm which service answered and on which port.
        XamlBindings.AppInfo.GetVersion(out var version);
        await WriteJsonAsync(response, 200, ResponseFactory.Ok(new ServerStatus
        {
            Status = "bmh-mp-bridge",
            Version = version.ToString(),
            Port = _port
        }));
    }

    /// <summary>掌上观影服务被禁用时直接响应，已响应返回 true</summary>
    private async Task<bool> RejectIfCliDisabledAsync(HttpListenerResponse response)
    {
        // Any failure to resolve the service or read its flag falls through to false, so the
        // request is allowed to proceed.
        try
        {
            if (!App.GetService<INetConfigsService>().IsBmhCliDisabled)
                return false;

            // The rejection uses HTTP 200 with error code CLI_DISABLED, like the parameter errors
            // below. Clients must therefore inspect the body, not the status code.
            await WriteJsonAsync(response, 200,
                ResponseFactory.Error("CLI_DISABLED", "请先关闭掌上 BMH 观影服务器"));
            return true;
        }
        catch { }
        return false;
    }

    /// <summary>POST /api/media/play — 触发 BMH 播放媒体</summary>
    private async Task HandleMediaPlayAsync(
        HttpListenerRequest request, HttpListenerResponse response)
    {
        try
        {
            // 解析请求体
            var bodyJson = await ReadJsonBodyAsync(request);
            // Null means the body could not be read or parsed, because ReadJsonBodyAsync swallows
            // its own errors.
            if (bodyJson == null)
            {
                await WriteJsonAsync(response, 200,
                    ResponseFactory.Error("INVALID_PARAMS", "请求体不是有效的 JSON"));
                return;
            }

            var body = bodyJson.Value;
            // Fields that are missing keep these defaults. A field that is present with the wrong
            // JSON type makes GetInt32 or GetString throw, and the outer catch answers
            // INTERNAL_ERROR. For example, "media_type":"2" sent as a string fails this way.
            int mediaType = 0;
            string tmdbId = string.Empty;
            int seasonIndex = 0;
            int episodeIndex = 0;
            int backendType = 0;
            string mediaId = string.Empty;
            // These flags tell an absent field apart from an explicit 0. Season 0 and episode 0
            // pass the check below, so 0 cannot mean "not given".
            bool hasSeason = false;
            bool hasEpisode = false;

            if (body.TryGetProperty("media_type", out var mtEl))
                mediaType = mtEl.GetInt32();
            if (body.TryGetProperty("tmdb_id", out var tidEl))
                tmdbId = tidEl.GetString() ?? string.Empty;
            if (body.TryGetProperty("season", out var seEl))
            {
                seasonIndex = seEl.GetInt32();
                hasSeason = true;
            }
            if (body.TryGetProperty("episode", out var epEl))
            {
                episodeIndex = epEl.GetInt32();
                hasEpisode = true;
            }
            if (body.TryGetProperty("backend_type", out var btEl))
                backendType = btEl.GetInt32();
            if (body.TryGetProperty("media_id", out var midEl))
                mediaId = midEl.GetString() ?? string.Empty;

            // Only 2 (movie) and 3 (series) are accepted. The check runs before the backend
            // branch, so it applies to media-server requests too.
            if (mediaType != 2 && mediaType != 3)
            {
                await WriteJsonAsync(response, 200,
                    ResponseFactory.Error("INVALID_PARAMS", "media_type 参数非法 (2=电影, 3=剧集)"));
                return;
            }

            // backend_type 1 to 4 means a media-server item identified by media_id. Any other
            // value, including the default 0 when the field is omitted, takes the tmdb_id path.
            // For example, backend_type 7 with a tmdb_id is treated as a tmdb request.
            if (backendType >= 1 && backendType <= 4)
            {
                if (string.IsNullOrWhiteSpace(mediaId))
                {
                    await WriteJsonAsync(response, 200,
                        ResponseFactory.Error("INVALID_PARAMS", "media_id 参数不能为空"));
                    return;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(tmdbId))
                {
                    await WriteJsonAsync(response, 200,
                        ResponseFactory.Error("INVALID_PARAMS", "tmdb_id 参数不能为空"));
                    return;
                }

                // A series played by tmdb_id needs both season and episode present and
                // non-negative. For example, season 1 with no episode field is rejected. The
                // media-server path skips this check because media_id already names the item.
                if (mediaType == 3 && !(hasSeason && hasEpisode && seasonIndex >= 0 && episodeIndex >= 0))
                {
                    await WriteJsonAsync(response, 200,
                        ResponseFactory.Error("INVALID_PARAMS", "剧集播放需要有效的 season 与 episode 参数"));
                    return;
                }
            }

            // 播放视频 — 通过 UI Dispatcher 跨线程调用
            var tcs = new TaskCompletionSource<bool>();
            // The playback work runs on the UI dispatcher because it drives the window manager.
            // Every path inside the lambda, including the catch, sets tcs exactly once, which is
            // what lets the request thread below resume.
            UIDispatcher.TryEnqueue(async () =>
            {
                try
                {
                    var windowManager = App.GetService<MainWindowManager>();

                    // Media-server playback is delegated in full. That method catches its own
                    // exceptions and returns false on any failure.
                    if (backendType >= 1 && backendType <= 4)
                    {
                        tcs.SetResult(await PlayFromMediaServerAsync(windowManager, backendType, mediaId, mediaType));
                        return;
                    }

                    if (mediaType == 2)
                    {
                        // The movie is looked up by tmdb_id. A missing result, missing data or an
                        // empty file list all give false before any window work starts.
                        var movie = await Helpers.NtHelper.Query_MoviesDetails(tmdbId);
                        if (movie?.data?.files == null || movie.data.files.Count == 0)
                        {
                            tcs.SetResult(false);
                            return;
                        }

                        // Only the first file is played, so the order of the list returned by the
                        // query decides which file that is.
                        var file = movie.data.files[0];
                        // The queue is cleared and the window activated before the view model is
                        // built. The previous queue is therefore already gone even if
                        // CreateNewMediaViewModel returns null.
                        windowManager.ClearQueue();
                        await windowManager.ActivateWindowAsync(true);

                        var titles = MediaTitleBuilder.BuildLocalMovieTitles(movie.data);
                        // For a movie, the series-id slot is empty, the movie id is filled in, and
                        // both position slots are 0.
                        var viewModel = await NetDiskHelper.CreateNewMediaViewModel(new PlayRelatedInfo(
                            EmMediaType.EmMediaType_FILM,
                            file,
                            string.IsNullOrEmpty(movie.data.background_image) ? null : new Uri(movie.data.background_image),
                            titles.PlayerTitle,
                            movie.data.tmdb_id,
                            string.Empty,
                            movie.data.id,
                            0,
                            0,
                            false,
                            null,
                            null,
                            null,
                            null,
                            titles.SessionTitle,
                            titles.SessionSubtitle));

                        if (viewModel != null)
                        {
                            windowManager.PlayMedia(viewModel);
                            tcs.SetResult(true);
                            return;
                        }
                        tcs.SetResult(false);
                    }
                    else
                    {
                        var series = await Helpers.NtHelper.Query_TVSeriesDetails(tmdbId);
                        if (series?.data?.seasons == null)
                        {
                            tcs.SetResult(false);
                            return;
                        }

                        NtHelperRecord.TVSeries_Detail_RES.Seasons? targetSeason = null;
                        int seasonPosition = 0;
                        // The season is matched by its index field, not by its place in the list;
                        // seasonPosition records the list place. For example, with season indexes
                        // [1, 2], asking for season 2 gives seasonPosition 1. If no index matches,
                        // targetSeason stays null and the check below gives false.
                        for (int i = 0; i < series.data.seasons.Count; i++)
                        {
                            if (series.data.seasons[i].index == seasonIndex)
                            {
                                targetSeason = series.data.seasons[i];
                                seasonPosition = i;
                                break;
                            }
                        }

                        if (targetSeason?.versions == null || targetSeason.versions.Count == 0)
                        {
                            tcs.SetResult(false);
                            return;
                        }

                        NtHelperRecord.TVSeries_Detail_RES.Episodes? targetEpisode = null;
                        int episodePosition = 0;
                        // episodePosition counts every episode passed before the match, across all
                        // versions, and is not reset per version. For example, if version A holds
                        // episodes 1, 2 and 3 and version B holds 4 and 5, asking for episode 5
                        // gives position 4. Asking for episode 2 gives position 1.
                        foreach (var version in targetSeason.versions)
                        {
                            foreach (var ep in version.episodes)
                            {
                                if (ep.index == episodeIndex)
                                {
                                    targetEpisode = ep;
                                    break;
                                }
                                episodePosition++;
                            }
                            // The inner break only leaves the episode loop, so this break stops
                            // the version loop once a match is found.
                            if (targetEpisode != null) break;
                        }

                        // An episode that was not found, or one with no files, ends in false
                        // before the queue is touched.
                        if (targetEpisode?.files == null || targetEpisode.files.Count == 0)
                        {
                            tcs.SetResult(false);
                            return;
                        }

                        var file = targetEpisode.files[0];
                        windowManager.ClearQueue();
                        await windowManager.ActivateWindowAsync(true);

                        var titles = MediaTitleBuilder.BuildLocalSeriesTitles(series.data.name, targetEpisode);
                        // For an episode, the series id is filled in and the movie-id slot is
                        // empty. The season and episode positions are the list positions found
                        // above, not the requested indexes.
                        var viewModel = await NetDiskHelper.CreateNewMediaViewModel(new PlayRelatedInfo(
                            EmMediaType.EmMediaType_TVEPISODE,
                            file,
                            !string.IsNullOrEmpty(targetEpisode.poster_image) ? new Uri(targetEpisode.poster_image) : null,
                            titles.PlayerTitle,
                            series.data.tmdb_id,
                            series.data.id,
                            string.Empty,
                            seasonPosition,
                            episodePosition,
                            false,
                            null,
                            null,
                            null,
                            null,
                            titles.SessionTitle,
                            titles.SessionSubtitle));

                        if (viewModel != null)
                        {
                            windowManager.PlayMedia(viewModel);
                            tcs.SetResult(true);
                            return;
                        }
                        tcs.SetResult(false);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception on the UI side is logged and turned into false, so the request
                    // still gets a FAILED answer.
                    LogService.Log($"[HttpBridge] 播放异常: {ex}",
                        nameof(HandleMediaPlayAsync), nameof(HttpBridgeService), 764);
                    tcs.SetResult(false);
                }
            });

            // The request thread waits here until the dispatcher work sets tcs. There is no
            // timeout, so this wait lasts as long as the remote lookups do.
            if (await tcs.Task)
            {
                // The parsed request values are echoed back. On the media-server path, TmdbId is
                // empty unless one was sent, and season and episode are whatever was sent, or 0.
                await WriteJsonAsync(response, 200, ResponseFactory.Ok(new MediaRequest
                {
                    Accepted = true,
                    MediaType = mediaType,
                    TmdbId = tmdbId,
                    Season = seasonIndex,
                    Episode = episodeIndex
                }));
            }
            else
            {
                // Every false outcome gets this same message, whether the lookup found nothing,
                // had no files, or failed to build a view model.
                await WriteJsonAsync(response, 200,
                    ResponseFactory.Error("FAILED", "播放请求失败，请确认网盘 Token 已配置"));
            }
        }
        catch (Exception ex)
        {
            // Parsing errors, such as a field of the wrong JSON type, land here and return HTTP
            // 200 with INTERNAL_ERROR and the exception message.
            LogService.Log($"[HttpBridge] 播放请求异常: {ex}",
                nameof(HandleMediaPlayAsync), nameof(HttpBridgeService), 790);
            await WriteJsonAsync(response, 200,
                ResponseFactory.Error("INTERNAL_ERROR", "播放请求异常: " + ex.Message));
        }
    }

    // ==================== 媒体服务器播放 ====================

    /// <summary>
    /// 在已配置的媒体服务器中查找媒体详情并直接在播放窗口中播放
    /// </summary>
    private async Task<bool> PlayFromMediaServerAsync(
        MainWindowManager windowManager, int backendType, string mediaId, int mediaType)
    {
        try
        {
            // Only the info object for the chosen backend is set. The other three stay null and
            // are passed to PlayRelatedInfo as null.
            EmbyRelatedInfo? embyInfo = null;
            JellyfinRelatedInfo? jellyfinInfo = null;
            FnosRelatedInfo? fnosInfo = null;
            ZspaceRelatedInfo? zspaceInfo = null;
            // detail is shared by all cases. Each case returns false when no credential yielded a
            // detail, so detail is non-null after the switch.
            EmbyRecord.EmbyVideoDetailInfo? detail = null;
            string driveType;

            switch (backendType)
            {
                case 1: // Emby
                    {
                        // The label becomes drive_type on the file info built after the switch and
                        // is also passed to GetNetDiskUserName.
                        driveType = "Emby 直达";
                        var creds = await NetDiskHelper.GetEmbyCredentialsAsync();
                        // With no credentials for this backend there is nothing to query, so the
                        // method gives false.
                        if (creds == null || creds.Count == 0) return false;
                        // Credentials are tried in order, and the first one that returns a detail
                        // wins. For example, with three accounts where the second returns a
                        // detail, the third is never queried.
                        foreach (var cred in creds)
                        {
                            detail = await NetDiskHelper.EmbyNetDisk.GetMediaItemDetailInfo(cred, mediaId, false);
                            // A null detail moves on to the next credential. If none returns one,
                            // detail is null after the loop and the case gives false.
                            if (detail == null) continue;
                            var userName = await NetDiskHelper.GetNetDiskUserName("Emby 直达", cred.user_id);
                            // Only id, name, type and media sources are copied into the item. Null
                            // name and type become empty strings.
                            var item = new EmbyRecord.Item
                            {
                                Id = detail.Id,
                                Name = detail.Name ?? string.Empty,
                                Type = detail.Type ?? string.Empty,
                                MediaSources = detail.MediaSources
                            };
                            embyInfo = new EmbyRelatedInfo(cred, item, userName, string.Empty, string.Empty);
                            break;
                        }
                        if (detail == null) return false;
                        break;
                    }

                // Cases 2 to 4 repeat case 1 with their own credential source, detail query and
                // info type. The same EmbyVideoDetailInfo and EmbyRecord.Item types are reused for
                // each backend.
                case 2: // Jellyfin
                    {
                        driveType = "Jellyfin 直达";
                        var creds = await NetDiskHelper.GetJellyfinCredentialsAsync();
                        if (creds == null || creds.Count == 0) return false;
                        foreach (var cred in creds)
                        {
                            detail = await NetDiskHelper.JellyfinNetDisk.GetMediaItemDetailInfo(cred, mediaId, false);
                            if (detail == null) continue;
                            var userName = await NetDiskHelper.GetNetDiskUserName("Jellyfin 直达", cred.user_id);
                            var item = new EmbyRecord.Item
                            {
                                Id = detail.Id,
                                Name = detail.Name ?? string.Empty,
                                Type = detail.Type ?? string.Empty,
                                MediaSources = detail.MediaSources
                            };
                            jellyfinInfo = new JellyfinRelatedInfo(cred, item, userName, string.Empty, string.Empty);
                            break;
                        }
                        if (detail == null) return false;
                        break;
                    }

                case 3: // Fnos
                    {
                        // Same pattern as case 1, ending in fnosInfo.
                        driveType = "飞牛 直达";
                        var creds = await NetDiskHelper.GetFnosCredentialsAsync();
                        if (creds == null || creds.Count == 0) return false;
                        foreach (var cred in creds)
                        {
                            detail = await NetDiskHelper.FnosNetDisk.GetMediaItemDetailInfo(cred, mediaId, false);
                            if (detail == null) continue;
                            var userName = await NetDiskHelper.GetNetDiskUserName("飞牛 直达", cred.user_id);
                            var item = new EmbyRecord.Item
                            {
                                Id = detail.Id,
                                Name = detail.Name ?? string.Empty,
                                Type = detail.Type ?? string.Empty,
                                MediaSources = detail.MediaSources
                            };
                            fnosInfo = new FnosRelatedInfo(cred, item, userName, string.Empty, string.Empty);
                            break;
                        }
                        if (detail == null) return false;
                        break;
                    }

                case 4: // zspace
                    {
                        // Same pattern as case 1, ending in zspaceInfo.
                        driveType = "极空间 直达";
                        var creds = await NetDiskHelper.GetZspaceCredentialsAsync();
                        if (creds == null || creds.Count == 0) return false;
                        foreach (var cred in creds)
                        {
                            detail = await NetDiskHelper.ZspaceNetDisk.GetMediaItemDetailInfo(cred, mediaId, false);
                            if (detail == null) continue;
                            var userName = await NetDiskHelper.GetNetDiskUserName("极空间 直达", cred.user_id);
                            var item = new EmbyRecord.Item
                            {
                                Id = detail.Id,
                                Name = detail.Name ?? string.Empty,
                                Type = detail.Type ?? string.Empty,
                                MediaSources = detail.MediaSources
                            };
                            zspaceInfo = new ZspaceRelatedInfo(cred, item, userName, string.Empty, string.Empty);
                            break;
                        }
                        if (detail == null) return false;
                        break;
                    }

                // The only caller passes 1 to 4, so this branch is not reached from the code
                // shown. It also means driveType is assigned on every path that continues past the
                // switch.
                default:
                    return false;
            }

            // The file info carries only the drive-type label and the media id. The view model
            // builder must get the rest from the related info object.
            var fileInfo = new NtHelperRecord.Base_File_Info
            {
                drive_path_info = new NtHelperRecord.Drive_Path_Info { drive_type = driveType },
                id = mediaId
            };
            // mediaType 2 plays as a film and any other value as an episode. Only 2 and 3 reach
            // this method.
            var playType = mediaType == 2 ? EmMediaType.EmMediaType_FILM : EmMediaType.EmMediaType_TVEPISODE;
            // The movie title builder is used for both films and episodes, taking only the detail
            // name.
            var titles = MediaTitleBuilder.BuildEmbyMovieTitles(detail.Name);
            var playerTitle = titles.PlayerTitle;

            // Here the queue is cleared only after the lookup succeeded. A failed lookup therefore
            // leaves the current queue untouched, unlike the tmdb path.
            windowManager.ClearQueue();
            await windowManager.ActivateWindowAsync(true);

            // mediaId fills both the series-id and movie-id slots, the tmdb-id slot is empty, and
            // both positions are 0.
            var viewModel = await NetDiskHelper.CreateNewMediaViewModel(new PlayRelatedInfo(
                playType,
                fileInfo,
                null,
                playerTitle,
                string.Empty,
                mediaId,
                mediaId,
                0,
                0,
                false,
                embyInfo,
                jellyfinInfo,
                fnosInfo,
                zspaceInfo,
                titles.SessionTitle,
                titles.SessionSubtitle));

            if (viewModel != null)
            {
                windowManager.PlayMedia(viewModel);
                return true;
            }
            return false;
        }
        catch (Exception ex)
        {
            // Any failure is logged and reported as false, which the caller turns into a FAILED
            // response.
            LogService.Log($"[HttpBridge] 媒体服务器播放异常: {ex}",
                nameof(PlayFromMediaServerAsync), nameof(HttpBridgeService), 972);
            return false;
        }
    }

    /// <summary>POST /api/tv-season — 获取剧集的季与集信息</summary>
    private async Task HandleTVSeasonAsync(
        HttpListenerRequest request, HttpListenerResponse response)
    {
        try
        {
            var bodyJson = await ReadJsonBodyAsync(request);
            if (bodyJson == null)
            {
                await WriteJsonAsync(response, 200,
                    ResponseFactory.Error("INVALID_PARAMS", "请求体不是有效的 JSON"));
                return;
            }

            var body = bodyJson.Value;
            string tmdbId = string.Empty;
            string mediaId = string.Empty;
            int backendType = 0;

            if (body.TryGetProperty("tmdb_id", out var tidEl))
                tmdbId = tidEl.GetString() ?? string.Empty;
            if (body.TryGetProperty("media_id", out var midEl))
                mediaId = midEl.GetString() ?? string.Empty;
            // A backend_type that is not a JSON number throws, and the catch below answers
            // INTERNAL_ERROR.
            if (body.TryGetProperty("backend_type", out var btEl))
                backendType = btEl.GetInt32();

            // For backend 1 to 4, the media-server method writes its own response, which is why
            // this path returns straight after it.
            if (backendType >= 1 && backendType <= 4)
            {
                if (string.IsNullOrWhiteSpace(mediaId))
                {
                    await WriteJsonAsync(response, 200,
                        ResponseFactory.Error("INVALID_PARAMS", "media_id 参数不能为空"));
                    return;
                }

                await HandleMediaServerSeasonsAsync(response, backendType, mediaId);
                return;
            }

            if (string.IsNullOrWhiteSpace(tmdbId))
            {
                await WriteJsonAsync(response, 200,
                    ResponseFactory.Error("INVALID_PARAMS", "tmdb_id 参数不能为空"));
                return;
            }

            // 调用 Nt API 获取电视剧详情
            var result = await Helpers.NtHelper.Query_TVSeriesDetails(tmdbId);

            // A non-zero code is treated like a missing result and reported as not found.
            if (result == null || result.code != 0 || result.data == null)
            {
                await WriteJsonAsync(response, 200,
                    ResponseFactory.Error("FAILED", "未找到该剧集媒体"));
                return;
            }

            var data = result.data;

            // 提取季信息
            var seasons = new List<SeasonInfo>();
            // When seasons is null the response still succeeds, with an empty season list and
            // TotalSeasons 0.
            if (data.seasons != null)
            {
                foreach (var season in data.seasons)
                {
                    var episodes = new List<EpisodeInfo>();
                    if (season.versions != null)
                    {
                        // 收集所有版本的集信息（去重）
                        var seenIndexes = new HashSet<int>();
                        // For an episode index listed by several versions, the first version seen
                        // wins, and its HasSource is kept. For example, if version A lists episode
                        // 3 with no files and version B lists it with files, HasSource is false.
                        foreach (var version in season.versions)
                        {
                            if (version.episodes != null)
                            {
                                foreach (var ep in version.episodes)
                                {
                                    // HashSet.Add returns false for an index already seen, which
                                    // is what drops the duplicates.
                                    if (seenIndexes.Add(ep.index))
                                    {
                                        episodes.Add(new EpisodeInfo
                                        {
                                            Index = ep.index,
                                            Name = ep.name ?? string.Empty,
                                            HasSource = ep.files != null && ep.files.Count > 0
                                        });
                                    }
                                }
                            }
                        }

                        // Sorting by index happens after the merge because versions can list
                        // episodes in different orders.
                        episodes = episodes.OrderBy(e => e.Index).ToList();
                    }

                    // AvailableEpisodes counts distinct indexes found, including those with
                    // HasSource false. TotalEpisodes is the upstream figure and can differ from
                    // it.
                    seasons.Add(new SeasonInfo
                    {
                        Index = season.index,
                        Name = season.name ?? string.Empty,
                        ShortName = season.short_name ?? string.Empty,
                        TotalEpisodes = season.total_episodes,
                        AvailableEpisodes = episodes.Count,
                        Episodes = episodes
                    });
                }
            }

            // TotalSeasons counts the raw season entries. A missing season_index_list becomes an
            // empty list, not null.
            await WriteJsonAsync(response, 200, ResponseFactory.Ok(new ShowInfo
            {
                TmdbId = data.tmdb_id,
                Name = data.name ?? string.Empty,
                TotalSeasons = data.seasons?.Count ?? 0,
                OnlyOneSeason = data.only_one_season,
                SeasonIndexList = data.season_index_list ?? new List<int>(),
                Seasons = seasons
            }));
        }
        catch (Exception ex)
        {
            LogService.Log($"[HttpBridge] 获取剧集信息异常: {ex}",
                nameof(HandleTVSeasonAsync), nameof(HttpBridgeService), 1090);
            await WriteJsonAsync(response, 200,
                ResponseFactory.Error("INTERNAL_ERROR", "服务异常: " + ex.Message));
        }
    }

    /// <summary>从媒体服务器读取剧集的季与集信息</summary>
    private async Task HandleMediaServerSeasonsAsync(
        HttpListenerResponse response, int backendType, string mediaId)
    {
        try
        {
            EmbyRecord.EmbyTVSeriesSeasonInfo? seasonInfo = null;
            // Entry i of this list is taken to belong to season i of seasonInfo.Items. The
            // per-season loops below append in season order to keep that pairing.
            var episodeInfos = new List<EmbyRecord.EmbyTVSeriesEpisodeInfo>();

            // Backend 1 gets seasons and episodes together from one helper. The first credential
            // that returns seasons wins; if its episodes are null, the list stays empty.
            if (backendType == 1)
            {
                var creds = await NetDiskHelper.GetEmbyCredentialsAsync();
                if (creds != null)
                {
                    foreach (var cred in creds)
                    {
                        var (relatedSeasons, relatedEpisodes) =
                            await Evtavo.Views.EmbyVideoDetailPage.GetEmbyTvSeriesRelatedInfo(cred, mediaId);
                        if (relatedSeasons != null)
                        {
                            seasonInfo = relatedSeasons;
                            if (relatedEpisodes != null)
                                episodeInfos = relatedEpisodes.ToList();
                            break;
                        }
                    }
                }
            }
            else if (backendType == 2)
            {
                var creds = await NetDiskHelper.GetJellyfinCredentialsAsync();
                if (creds != null)
                {
                    foreach (var cred in creds)
                    {
                        // seasonInfo is overwritten for each credential, and a null result moves
                        // on to the next one. Episode lists are fetched one season at a time, in
                        // order.
                        seasonInfo = await NetDiskHelper.JellyfinNetDisk.GetTVSeriesSeasonsInfo(cred, mediaId);
                        if (seasonInfo == null) continue;
                        foreach (var season in seasonInfo.Items)
                        {
                            // SeasonId falls back to the item's own Id when it is null.
                            var seasonId = season.SeasonId ?? season.Id;
                            episodeInfos.Add(await NetDiskHelper.JellyfinNetDisk.GetTVSeriesEpisodesInfo(
                                cred, season.SeriesId ?? string.Empty, seasonId));
                        }
                        // The break follows the first credential that returned seasons, even if
                        // its episode lists came back empty.
                        break;
                    }
                }
            }
            else if (backendType == 3)
            {
                var creds = await NetDiskHelper.GetFnosCredentialsAsync();
                if (creds != null)
                {
                    foreach (var cred in creds)
                    {
                        // Same sequence as backend 2, using the backend-3 helpers.
                        seasonInfo = await NetDiskHelper.FnosNetDisk.GetTVSeriesSeasonsInfo(cred, mediaId);
                        if (seasonInfo == null) continue;
                        foreach (var season in seasonInfo.Items)
                        {
                            var seasonId = season.SeasonId ?? season.Id;
                            episodeInfos.Add(await NetDiskHelper.FnosNetDisk.GetTVSeriesEpisodesInfo(
                                cred, season.SeriesId ?? string.Empty, seasonId));
                        }
                        break;
                    }
                }
            }
            else if (backendType == 4)
            {
                var creds = await NetDiskHelper.GetZspaceCredentialsAsync();
                if (creds != null)
                {
                    foreach (var cred in creds)
                    {
                        // Same sequence as backend 2, using the backend-4 helpers.
                        seasonInfo = await NetDiskHelper.ZspaceNetDisk.GetTVSeriesSeasonsInfo(cred, mediaId);
                        if (seasonInfo == null) continue;
                        foreach (var season in seasonInfo.Items)
                        {
                            var seasonId = season.SeasonId ?? season.Id;
                            episodeInfos.Add(await NetDiskHelper.ZspaceNetDisk.GetTVSeriesEpisodesInfo(
                                cred, season.SeriesId ?? string.Empty, seasonId));
                        }
                        break;
                    }
                }
            }

            // This covers no credentials, every credential returning null, and an empty season
            // list. All give FAILED.
            if (seasonInfo?.Items == null || seasonInfo.Items.Count == 0)
            {
                await WriteJsonAsync(response, 200,
                    ResponseFactory.Error("FAILED", "未找到该剧集的季信息"));
                return;
            }

            var seasons = new List<SeasonInfo>();
            // The loop stops at the shorter of the two lists. For example, 3 seasons with only 2
            // episode lists yield 2 season entries, while TotalSeasons below still reports 3.
            for (int i = 0; i < seasonInfo.Items.Count && i < episodeInfos.Count; i++)
            {
                var seasonItem = seasonInfo.Items[i];
                var episodeInfo = episodeInfos[i];
                var episodes = new List<EpisodeInfo>();
                // A null episode entry gives a season with no episodes rather than being skipped.
                if (episodeInfo?.Items != null)
                {
                    foreach (var ep in episodeInfo.Items)
                    {
                        // Each listed episode is marked as having a source, and its Id is returned
                        // as MediaId for later media_id requests.
                        episodes.Add(new EpisodeInfo
                        {
                            Index = ep.IndexNumber,
                            Name = ep.Name ?? string.Empty,
                            MediaId = ep.Id,
                            HasSource = true
                        });
                    }
                }

                // ShortName is built from the season number, so index 2 gives "第2季". TotalEpisodes
                // comes from the episode query's record count, or 0 when that entry is null.
                seasons.Add(new SeasonInfo
                {
                    Index = seasonItem.IndexNumber,
                    Name = seasonItem.Name ?? string.Empty,
                    ShortName = $"第{seasonItem.IndexNumber}季",
                    TotalEpisodes = episodeInfo?.TotalRecordCount ?? 0,
                    AvailableEpisodes = episodes.Count,
                    Episodes = episodes
                });
            }

            string sourceName;
            // These labels are the same strings PlayFromMediaServerAsync uses as drive types. The
            // only caller passes 1 to 4, so the default label is not reached from here.
            switch (backendType)
            {
                case 1:
                    sourceName = "Emby 直达";
                    break;
                case 2:
                    sourceName = "Jellyfin 直达";
                    break;
                case 3:
                    sourceName = "飞牛 直达";
                    break;
                case 4:
                    sourceName = "极空间 直达";
                    break;
                default:
                    sourceName = "未知";
                    break;
            }

            // The show name is taken from the first season's SeriesName. OnlyOneSeason is true for
            // zero or one season.
            await WriteJsonAsync(response, 200, ResponseFactory.Ok(new ShowInfo
            {
                Source = sourceName,
                MediaId = mediaId,
                Name = seasonInfo.Items.FirstOrDefault()?.SeriesName ?? string.Empty,
                TotalSeasons = seasonInfo.Items.Count,
                OnlyOneSeason = seasonInfo.Items.Count <= 1,
                Seasons = seasons
            }));
        }
        catch (Exception ex)
        {
            LogService.Log($"[HttpBridge] 获取媒体服务器剧集信息异常: {ex}",
                nameof(HandleMediaServerSeasonsAsync), nameof(HttpBridgeService), 1241);
            await WriteJsonAsync(response, 200,
                ResponseFactory.Error("INTERNAL_ERROR", "服务异常: " + ex.Message));
        }
    }

    /// <summary>POST /api/search — 搜索播放资源（在服务端完成聚合）</summary>
    private async Task HandleSearchAsync(
        HttpListenerRequest request, HttpListenerResponse response)
    {
        try
        {
            var bodyJson = await ReadJsonBodyAsync(request);
            if (bodyJson == null)
            {
                await WriteJsonAsync(response, 200,
                    ResponseFactory.Error("INVALID_PARAMS", "请求体不是有效的 JSON"));
                return;
            }

            var body = bodyJson.Value;
            string keyword = string.Empty;
            // These defaults apply when a field is absent: page 1, 20 items per page, and sources
            // 2 and 3.
            int pageid = 1;
            int pagecount = 20;
            int[] sources = new[] { 2, 3 };

            if (body.TryGetProperty("keyword", out var kwEl))
                keyword = kwEl.GetString() ?? string.Empty;
            if (body.TryGetProperty("pageid", out var pEl))
                pageid = pEl.GetInt32();
            if (body.TryGetProperty("pagecount", out var pcEl))
                pagecount = pcEl.GetInt32();
            if (body.TryGetProperty("sources", out var srcEl))
            {
                // sources is a comma-separated string. For example, "1, 3,x,-2" becomes [1, 3],
                // because non-numbers map to 0 and anything not positive is dropped. An empty
                // string keeps the defaults. "x" alone gives an empty array. A JSON number makes
                // GetString throw, which lands in the catch.
                var srcStr = srcEl.GetString();
                if (!string.IsNullOrEmpty(srcStr))
                    sources = srcStr.Split(',').Select(s => int.TryParse(s.Trim(), out var v) ? v : 0).Where(v => v > 0).ToArray();
            }

            // The keyword is checked only after every field has parsed, so a type error in another
            // field is reported first, as INTERNAL_ERROR.
            if (string.IsNullOrWhiteSpace(keyword))
            {
                await WriteJsonAsync(response, 200,
                    ResponseFactory.Error("INVALID_PARAMS", "keyword 参数不能为空"));
                return;
            }

            // ==================== 并行查询所有来源 ====================

            var allResults = new List<MediaItem>();
            // totalCount and hasMore are written by several concurrent tasks, always inside
            // lock(allResults) together with the list.
            int totalCount = 0;
            bool hasMore = false;
            var tasks = new List<Task>();

            // 媒体服务器分页偏移
            int serverOffset = (pageid - 1) * pagecount;
            // The offset is (pageid - 1) × pagecount. For example, page 3 with 20 per page gives
            // 40. Page 0 gives -20, which is clamped to 0.
            if (serverOffset < 0) serverOffset = 0;

            // Nt 来源：向 Nt API 发起请求
            tasks.Add(Task.Run(async () =>
            {
                // This source pages by pageid and pagecount directly, while the media servers
                // below use serverOffset.
                try
                {
                    var ntResult = await Helpers.NtHelper.Query_SearchVideo(keyword, pageid, pagecount, sources);
                    // Only code 0 with non-null data contributes items and a total. Anything else
                    // adds nothing.
                    if (ntResult?.code == 0 && ntResult.data != null)
                    {
                        int ntTotal = ntResult.data.total_count;
                        // TmdbId and MediaId both take the same id. The poster falls back to
                        // poster_image_fallback and then to an empty string.
                        var items = ntResult.data.list?.Select(v => new MediaItem
                        {
                            MediaId = v.id,
                            Title = v.name,
                            MediaType = v.media_type,
                            Year = v.release_year ?? string.Empty,
                            PosterUrl = v.poster_image ?? v.poster_image_fallback ?? string.Empty,
                            Source = v.source,
                            SourceName = "最优线路",
                            TmdbId = v.id
                        }) ?? Enumerable.Empty<MediaItem>();
                        lock (allResults)
                        {
                            allResults.AddRange(items);
                            totalCount += ntTotal;
                        }
                    }
                }
                catch (Exception ex) { LogService.Log($"[HttpBridge] Nt 搜索异常: {ex.Message}", nameof(HandleSearchAsync), nameof(HttpBridgeService), 290); }
            }));

            // The four credential fetches start together and run while the search task above is
            // already in flight.
            var embyTask = NetDiskHelper.GetEmbyCredentialsAsync();
            var jellyfinTask = NetDiskHelper.GetJellyfinCredentialsAsync();
            var fnosTask = NetDiskHelper.GetFnosCredentialsAsync();
            var zspaceTask = NetDiskHelper.GetZspaceCredentialsAsync();
            try
            {
                // WhenAll throws if any fetch failed. The catch only logs, and the checks below
                // keep the results of the fetches that did succeed.
                await Task.WhenAll(embyTask, jellyfinTask, fnosTask, zspaceTask);
            }
            catch (Exception ex)
            {
                LogService.Log($"[HttpBridge] 获取网盘凭据异常: {ex.Message}", nameof(HandleSearchAsync), nameof(HttpBridgeService), 311);
            }

            // A faulted or cancelled fetch gives null, and that backend is skipped.
            var embyCreds = embyTask.IsCompletedSuccessfully ? embyTask.Result : null;
            var jellyfinCreds = jellyfinTask.IsCompletedSuccessfully ? jellyfinTask.Result : null;
            var fnosCreds = fnosTask.IsCompletedSuccessfully ? fnosTask.Result : null;
            var zspaceCreds = zspaceTask.IsCompletedSuccessfully ? zspaceTask.Result : null;

            // Emby 来源：每个凭据一个任务
            if (embyCreds != null)
            {
                // There is one task per credential, so two accounts on the same backend are
                // searched in parallel and both their items and totals are summed.
                foreach (var cred in embyCreds)
                {
                    tasks.Add(Task.Run(async () =>
                    {
                        try
                        {
                            var info = await NetDiskHelper.EmbyNetDisk.SearchEmbyVideo(cred, keyword, serverOffset, pagecount);
                            if (info == null) return;
                            // Each credential's total and has-more flag come from its own result,
                            // and any one credential reporting more pages sets hasMore.
                            int actualTotal = info.GetReliableTotal();
                            bool credHasMore = info.HasMorePages(pageid, pagecount);
                            // Source is fixed at 1 here, matching the backend_type value that the
                            // play and season endpoints accept with media_id. Poster and TmdbId
                            // are empty for media-server items.
                            var directItems = (info.Items != null && info.Items.Count > 0)
                                ? info.Items.Select(i => new MediaItem
                                {
                                    MediaId = i.Id,
                                    Title = i.Name ?? string.Empty,
                                    MediaType = NetDiskHelper.EmbyNetDisk.ToEmMediaType(i.Type) == EmMediaType.EmMediaType_FILM ? 2 : 3,
                                    Year = i.ProductionYear?.ToString() ?? string.Empty,
                                    PosterUrl = string.Empty,
                                    Source = 1,
                                    SourceName = "Emby 直达",
                                    TmdbId = string.Empty
                                }) : Enumerable.Empty<MediaItem>();
                            lock (allResults)
                            {
                                allResults.AddRange(directItems);
                                totalCount += actualTotal;
                                if (credHasMore) hasMore = true;
                            }
                        }
                        catch (Exception ex) { LogService.Log($"[HttpBridge] Emby 搜索异常: {ex.Message}", nameof(HandleSearchAsync), nameof(HttpBridgeService), 360); }
                    }));
                }
            }

            // Jellyfin 来源：每个凭据一个任务
            if (jellyfinCreds != null)
            {
                // Same as the backend-1 block, with Source 2. Its type mapping also uses the
                // backend-1 ToEmMediaType.
                foreach (var cred in jellyfinCreds)
                {
                    tasks.Add(Task.Run(async () =>
                    {
                        try
                        {
                            var info = await NetDiskHelper.JellyfinNetDisk.SearchJellyfinVideo(cred, keyword, serverOffset, pagecount);
                            if (info == null) return;
                            int actualTotal = info.GetReliableTotal();
                            bool credHasMore = info.HasMorePages(pageid, pagecount);
                            var directItems = (info.Items != null && info.Items.Count > 0)
                                ? info.Items.Select(i => new MediaItem
                                {
                                    MediaId = i.Id,
                                    Title = i.Name ?? string.Empty,
                                    MediaType = NetDiskHelper.EmbyNetDisk.ToEmMediaType(i.Type) == EmMediaType.EmMediaType_FILM ? 2 : 3,
                                    Year = i.ProductionYear?.ToString() ?? string.Empty,
                                    PosterUrl = string.Empty,
                                    Source = 2,
                                    SourceName = "Jellyfin 直达",
                                    TmdbId = string.Empty
                                }) : Enumerable.Empty<MediaItem>();
                            lock (allResults)
                            {
                                allResults.AddRange(directItems);
                                totalCount += actualTotal;
                                if (credHasMore) hasMore = true;
                            }
                        }
                        catch (Exception ex) { LogService.Log($"[HttpBridge] Jellyfin 搜索异常: {ex.Message}", nameof(HandleSearchAsync), nameof(HttpBridgeService), 406); }
                    }));
                }
            }

            // Fnos 来源：每个凭据一个任务
            if (fnosCreds != null)
            {
                // Same as the backend-1 block, with Source 3 and the same type mapping.
                foreach (var cred in fnosCreds)
                {
                    tasks.Add(Task.Run(async () =>
                    {
                        try
                        {
                            var info = await NetDiskHelper.FnosNetDisk.SearchFnosVideo(cred, keyword, serverOffset, pagecount);
                            if (info == null) return;
                            int actualTotal = info.GetReliableTotal();
                            bool credHasMore = info.HasMorePages(pageid, pagecount);
                            var directItems = (info.Items != null && info.Items.Count > 0)
                                ? info.Items.Select(i => new MediaItem
                                {
                                    MediaId = i.Id,
                                    Title = i.Name ?? string.Empty,
                                    MediaType = NetDiskHelper.EmbyNetDisk.ToEmMediaType(i.Type) == EmMediaType.EmMediaType_FILM ? 2 : 3,
                                    Year = i.ProductionYear?.ToString() ?? string.Empty,
                                    PosterUrl = string.Empty,
                                    Source = 3,
                                    SourceName = "飞牛 直达",
                                    TmdbId = string.Empty
                                }) : Enumerable.Empty<MediaItem>();
                            lock (allResults)
                            {
                                allResults.AddRange(directItems);
                                totalCount += actualTotal;
                                if (credHasMore) hasMore = true;
                            }
                        }
                        catch (Exception ex) { LogService.Log($"[HttpBridge] Fnos 搜索异常: {ex.Message}", nameof(HandleSearchAsync), nameof(HttpBridgeService), 452); }
                    }));
                }
            }

            // Zspace 来源：每个凭据一个任务
            if (zspaceCreds != null)
            {
                // Same as the backend-1 block, with Source 4 and the same type mapping.
                foreach (var cred in zspaceCreds)
                {
                    tasks.Add(Task.Run(async () =>
                    {
                        try
                        {
                            var info = await NetDiskHelper.ZspaceNetDisk.SearchZspaceVideo(cred, keyword, serverOffset, pagecount);
                            if (info == null) return;
                            int actualTotal = info.GetReliableTotal();
                            bool credHasMore = info.HasMorePages(pageid, pagecount);
                            var directItems = (info.Items != null && info.Items.Count > 0)
                                ? info.Items.Select(i => new MediaItem
                                {
                                    MediaId = i.Id,
                                    Title = i.Name ?? string.Empty,
                                    MediaType = NetDiskHelper.EmbyNetDisk.ToEmMediaType(i.Type) == EmMediaType.EmMediaType_FILM ? 2 : 3,
                                    Year = i.ProductionYear?.ToString() ?? string.Empty,
                                    PosterUrl = string.Empty,
                                    Source = 4,
                                    SourceName = "极空间 直达",
                                    TmdbId = string.Empty
                                }) : Enumerable.Empty<MediaItem>();
                            lock (allResults)
                            {
                                allResults.AddRange(directItems);
                                totalCount += actualTotal;
                                if (credHasMore) hasMore = true;
                            }
                        }
                        catch (Exception ex) { LogService.Log($"[HttpBridge] Zspace 搜索异常: {ex.Message}", nameof(HandleSearchAsync), nameof(HttpBridgeService), 498); }
                    }));
                }
            }

            // 最多等待 8 秒
            await Task.WhenAny(Task.WhenAll(tasks), Task.Delay(8000));

            // Tasks still running after the eight-second cap keep going and may add to allResults
            // later. That is why the snapshot below is copied under the lock; their results are
            // not in this response.
            List<MediaItem> resultItems;
            int effectiveTotal;
            bool computedHasMore;
            lock (allResults)
            {
                resultItems = allResults.ToList();
                // The total is never below the number of items returned. For example, if sources
                // report 0 but return 5 items, the total is 5.
                effectiveTotal = Math.Max(totalCount, resultItems.Count);
                // The long cast keeps the product from overflowing int. For example, page 2 with
                // 20 per page and a total of 45 gives 40 < 45, so there are more pages.
                computedHasMore = hasMore || ((long)pageid * pagecount) < effectiveTotal;
            }
            // nextPage 0 means there is no further page.
            int nextPage = computedHasMore ? pageid + 1 : 0;

            // Count can exceed pagecount because each source and credential contributes up to a
            // page of its own.
            await WriteJsonAsync(response, 200, ResponseFactory.Ok(new MediaPage
            {
                TotalCount = effectiveTotal,
                Count = resultItems.Count,
                HasMore = computedHasMore,
                NextPage = nextPage,
                Items = resultItems
            }));
        }
        catch (Exception ex)
        {
            // Errors outside the per-source tasks, such as a bad field type, are reported as
            // INTERNAL_ERROR with HTTP 200.
            LogService.Log($"[HttpBridge] 搜索请求异常: {ex}",
                nameof(HandleSearchAsync), nameof(HttpBridgeService), 527);
            await WriteJsonAsync(response, 200,
                ResponseFactory.Error("INTERNAL_ERROR", "搜索异常: " + ex.Message));
        }
    }

    // ==================== 鉴权 ====================

    /// <summary>
    /// 验证 X-Auth-Whisper Header
    /// 格式：hex 编码的 AES 密文 → 解密 → 校验前缀、后缀与毫秒时间戳（5 分钟内有效）
    /// </summary>
    private bool VerifyAuth(HttpListenerRequest request, HttpListenerResponse response)
    {
        // The header lookup is case-insensitive.
        var authHeader = request.Headers["X-Auth-Whisper"];
        if (string.IsNullOrEmpty(authHeader))
        {
            // VerifyAuth is synchronous, so Wait blocks until the 401 is written and closed before
            // false is returned.
            WriteJsonAsync(response, 401,
                ResponseFactory.Error("UNAUTHORIZED", "Missing X-Auth-Whisper header")).Wait();
            return false;
        }

        try
        {
            // An odd-length string drops its last character; for example "0a1" gives the single
            // byte 0x0A. Non-hex characters throw, which the catch turns into a 401.
            var encryptedBytes = HexToBytes(authHeader);
            // A wrong key, a length that is not a multiple of 16, or bad padding throws
            // CryptographicException, which ends in "Auth processing error".
            var decryptedBytes = AesDecrypt(encryptedBytes, AuthKey);
            // Trailing NUL characters are removed after the padding is stripped, before the prefix
            // and suffix checks.
            var decrypted = Encoding.UTF8.GetString(decryptedBytes).TrimEnd('\0');

            // The plaintext must be "zenvalor#", then a millisecond timestamp, then "_paopao", for
            // example "zenvalor#123_paopao".
            if (!decrypted.StartsWith("zenvalor#") || !decrypted.EndsWith("_paopao"))
            {
                WriteJsonAsync(response, 401,
                    ResponseFactory.Error("UNAUTHORIZED", "Auth header format invalid")).Wait();
                return false;
            }

            // Replace removes every occurrence, not only the prefix and suffix; what remains must
            // parse as a long. For example, "zenvalor#123_paopao" gives "123". Default parsing
            // also accepts surrounding whitespace and a leading sign.
            var tsStr = decrypted.Replace("zenvalor#", "").Replace("_paopao", "");
            if (!long.TryParse(tsStr, out var ts))
            {
                WriteJsonAsync(response, 401,
                    ResponseFactory.Error("UNAUTHORIZED", "Timestamp parse error")).Wait();
                return false;
            }

            var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // 300000 ms is five minutes, and Math.Abs applies the limit in both directions, so
            // timestamps in the future are also limited. A difference of exactly 300000 passes;
            // 300001 fails.
            if (Math.Abs(now - ts) > 300000)
            {
                WriteJsonAsync(response, 401,
                    ResponseFactory.Error("UNAUTHORIZED", "Timestamp expired")).Wait();
                return false;
            }

            // Returning true writes nothing, so the caller goes on to produce the only response
            // for this request.
            return true;
        }
        catch (Exception ex)
        {
            // Only the exception message is logged, and the client gets a generic 401 either way.
            LogService.Log($"[HttpBridge] 鉴权异常: {ex.Message}",
                nameof(VerifyAuth), nameof(HttpBridgeService), 1318);
            WriteJsonAsync(response, 401,
                ResponseFactory.Error("UNAUTHORIZED", "Auth processing error")).Wait();
            return false;
        }
    }

    /// <summary>
    /// 从种子字符串派生 AES 密钥：MD5(seed) → 按下标提取 16 字节
    /// </summary>
    private static byte[] DeriveAuthKey(string seed)
    {
        // MD5 yields 16 bytes, and each key byte is picked from the hash by position. Md5Indices
        // must hold 16 entries, each within 0 to 15, or this loop throws.
        using var md5 = MD5.Create();
        var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(seed));

        var key = new byte[16];
        for (int i = 0; i < 16; i++)
        {
            key[i] = hash[Md5Indices[i]];
        }
        return key;
    }

    /// <summary>AES-128-ECB + PKCS7 解密</summary>
    private static byte[] AesDecrypt(byte[] data, byte[] key)
    {
        // The 16-byte key selects AES-128, with ECB mode and PKCS7 padding; a client must encrypt
        // with the same settings.
        using var aes = Aes.Create();
        aes.Key = key;
        aes.Mode = CipherMode.ECB;
        aes.Padding = PaddingMode.PKCS7;

        using var decryptor = aes.CreateDecryptor();
        // TransformFinalBlock removes the padding and throws on bad input, and VerifyAuth relies
        // on that throw to reject the header.
        return decryptor.TransformFinalBlock(data, 0, data.Length);
    }

    /// <summary>hex 字符串转 byte 数组</summary>
    private static byte[] HexToBytes(string hex)
    {
        // Integer division sizes the array, which is why a trailing odd character is ignored.
        var bytes = new byte[hex.Length / 2];
        for (int i = 0; i < bytes.Length; i++)
        {
            // Base-16 parsing accepts both upper- and lower-case hex digits.
            bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
        }
        return bytes;
    }

    // ==================== 工具方法 ====================

    /// <summary>从 HTTP 请求读取 JSON Body</summary>
    private static async Task<JsonElement?> ReadJsonBodyAsync(HttpListenerRequest request)
    {
        try
        {
            // The body is decoded with the request's declared content encoding and read in full
            // before parsing.
            using var reader = new StreamReader(request.InputStream, request.ContentEncoding);
            var json = await reader.ReadToEndAsync();
            // An empty or malformed body throws, and the catch turns that into null. A valid but
            // non-object root such as an array is returned as is; TryGetProperty then throws in
            // the handler, whose catch answers INTERNAL_ERROR.
            var doc = JsonDocument.Parse(json);
            return doc.RootElement;
        }
        catch { }
        return null;
    }

    /// <summary>写入 JSON 响应</summary>
    private static async Task WriteJsonAsync(HttpListenerResponse response, int statusCode, object data)
    {
        string json;
        bool serialized = false;
        try
        {
            // Responses are serialized with Newtonsoft, while request bodies are parsed with
            // System.Text.Json.
            json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            serialized = true;
        }
        catch (Exception ex)
        {
            LogService.Log($"[HttpBridge] 序列化异常: {ex}",
                nameof(WriteJsonAsync), nameof(HttpBridgeService), 1394);
            // If serialization fails, the status becomes 500 and a fixed JSON body is sent
            // instead.
            statusCode = 500;
            json = "{\"success\":false,\"message\":\"响应序列化失败\"}";
        }

        try
        {
            // Status and headers must be set before the first write to the output stream.
            response.StatusCode = statusCode;
            response.ContentType = "application/json; charset=utf-8";
            var buffer = Encoding.UTF8.GetBytes(json);
            // The length is the UTF-8 byte count, not the character count. Each Chinese character
            // in a message takes three bytes.
            response.ContentLength64 = buffer.Length;
            await response.OutputStream.WriteAsync(buffer, 0, buffer.Length);
            // Close ends the response, so each request should reach WriteJsonAsync only once. A
            // second call fails, and this method logs it and aborts.
            response.Close();
        }
        catch (Exception ex)
        {
            LogService.Log($"[HttpBridge] 写响应异常 (serialized={serialized}): {ex.Message}",
                nameof(WriteJsonAsync), nameof(HttpBridgeService), 1413);
            // Abort drops the connection after a failed write. Its own exceptions are ignored
            // because nothing more can be sent.
            try { response.Abort(); } catch { }
        }
    }
}
