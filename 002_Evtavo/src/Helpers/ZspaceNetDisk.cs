/*
 * Builds authenticated HTTP requests for a media server's drive account, caches downloaded images
 * and subtitles on local disk, and turns a play request into a player view model. Each small
 * request class holds Credentials and a RequestPath, and some also hold a Body and UserId. It gets
 * a client from CreateHttpClient, adds its headers and returns the pending task without awaiting
 * it. HandlePlayFile checks the play info, gets a stream URL and subtitle list from
 * GetItemPlayUrlAndSubtitles, and caches each valid subtitle through GetPicUrl2Async. It then
 * passes a joined header string to the player options. CreateMediaViewModelAsync, GetResumeItems
 * and TestConnectionAsync only forward to other methods.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Evtavo.Converters.Extra;
using Evtavo.Core.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    /// <summary>
    /// 极影视网盘相关功能
    /// </summary>
    public partial class ZspaceNetDisk : NetDiskBase
    {
        private sealed partial class HideFromResumeRequest
        {
            /// <summary>
            /// Set through an object initializer before SendPost runs; SendPost reads it only to
            /// obtain the client, so no Authorization or Cookie header is sent with this request.
            /// </summary>
            public NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials Credentials;
            public string RequestPath;

            /// <summary>
            /// Posts the constant body with a JSON content type; the returned task is not awaited
            /// here, so the caller must await it to observe failures.
            /// </summary>
            internal Task<HttpResponseMessage> SendPost()
            {
                var content = new StringContent(ApiConstants.EMPTY);
                content.Headers.ContentType = new MediaTypeHeaderValue(ApiConstants.ZspaceHeaders.ContentTypeApplicationJson);
                // Assigning a new MediaTypeHeaderValue replaces the charset that StringContent
                // sets by default, so the charset must be set again after the assignment, not
                // before.
                content.Headers.ContentType.CharSet = ApiConstants.ZspaceHeaders.Utf8CharsetUpper;
                return CreateHttpClient(Credentials).PostAsync(RequestPath, content);
            }
        }

        /// <summary>
        /// POST请求
        /// </summary>
        private sealed class AuthenticatedPostRequest
        {
            /// <summary>
            /// Read for token and zspace_user_id in SendPost, so it must be set before the call or
            /// SendPost throws NullReferenceException.
            /// </summary>
            public NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials Credentials;
            /// <summary>
            /// Sent as-is as the JSON body; StringContent throws ArgumentNullException if it is
            /// null.
            /// </summary>
            public string Body;
            public string RequestPath;

            /// <summary>
            /// Adds the token and the user cookie to this client's default headers, then posts Body
            /// as UTF-8 JSON to RequestPath.
            /// </summary>
            internal Task<HttpResponseMessage> SendPost()
            {
                var httpClient = CreateHttpClient(Credentials);
                // DefaultRequestHeaders.Add parses values of known headers such as Authorization,
                // so a token it cannot parse raises FormatException here rather than when the
                // request is sent.
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Authorization, Credentials.token);
                // The cookie value is COOKIE_P, then the account's zspace_user_id, then
                // UNDERSCORE_SUFFIX; for user id "42" it is COOKIE_P + "42" + UNDERSCORE_SUFFIX.
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Cookie, ApiConstants.COOKIE_P + Credentials.zspace_user_id + ApiConstants.UNDERSCORE_SUFFIX);
                var content = new StringContent(Body);

                content.Headers.ContentType = new MediaTypeHeaderValue(ApiConstants.ZspaceHeaders.ContentTypeApplicationJson);
                content.Headers.ContentType.CharSet = ApiConstants.ZspaceHeaders.Utf8CharsetUpper;

                return httpClient.PostAsync(RequestPath, content);
            }
        }

        /// <summary>
        /// Get请求
        /// </summary>
        private sealed class AuthenticatedGetRequest
        {
            public NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials Credentials;
            public string RequestPath;

            /// <summary>
            /// Sends a GET to RequestPath with the Authorization token and user cookie as default
            /// headers. A relative RequestPath resolves only if the client has a BaseAddress.
            /// </summary>
            internal Task<HttpResponseMessage> Execute()
            {
                var httpClient = CreateHttpClient(Credentials);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Authorization, Credentials.token);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Cookie, ApiConstants.COOKIE_P + Credentials.zspace_user_id + ApiConstants.UNDERSCORE_SUFFIX);
                return httpClient.GetAsync(RequestPath);
            }
        }

        /// <summary>
        /// Get请求
        /// </summary>
        private sealed class AuthenticatedFetchRequest
        {
            public NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials Credentials;
            public string RequestPath;

            /// <summary>
            /// Builds the same two headers and the same GET as AuthenticatedGetRequest.Execute, so
            /// any change to header handling has to be repeated in each such class.
            /// </summary>
            internal Task<HttpResponseMessage> Execute()
            {
                var httpClient = CreateHttpClient(Credentials);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Authorization, Credentials.token);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Cookie, ApiConstants.COOKIE_P + Credentials.zspace_user_id + ApiConstants.UNDERSCORE_SUFFIX);
                return httpClient.GetAsync(RequestPath);
            }
        }

        /// <summary>
        /// Get请求
        /// </summary>
        private sealed class AuthenticatedDownloadRequest
        {
            public NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials Credentials;
            public string RequestPath;

            /// <summary>
            /// Same header set and GET as the other authenticated GET classes; the response task
            /// goes back to the caller unawaited.
            /// </summary>
            internal Task<HttpResponseMessage> Execute()
            {
                var httpClient = CreateHttpClient(Credentials);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Authorization, Credentials.token);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Cookie, ApiConstants.COOKIE_P + Credentials.zspace_user_id + ApiConstants.UNDERSCORE_SUFFIX);
                return httpClient.GetAsync(RequestPath);
            }
        }

        /// <summary>
        /// Get请求
        /// </summary>
        private sealed class DetailRequest
        {
            public NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials Credentials;
            public string RequestPath;

            /// <summary>
            /// Same as the other GET classes, plus an X-Client-Id header taken from ServiceToken
            /// when Execute runs, so a ServiceToken set later affects only requests built after it.
            /// </summary>
            internal Task<HttpResponseMessage> Execute()
            {
                var httpClient = CreateHttpClient(Credentials);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Authorization, Credentials.token);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Cookie, ApiConstants.COOKIE_P + Credentials.zspace_user_id + ApiConstants.UNDERSCORE_SUFFIX);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.XClientId, ServiceToken);
                return httpClient.GetAsync(RequestPath);
            }
        }

        /// <summary>
        /// Get请求
        /// </summary>
        private sealed class AuthenticatedReadRequest
        {
            public NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials Credentials;
            public string RequestPath;

            /// <summary>
            /// Same two default headers and GET as AuthenticatedGetRequest.Execute.
            /// </summary>
            internal Task<HttpResponseMessage> Execute()
            {
                var httpClient = CreateHttpClient(Credentials);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Authorization, Credentials.token);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Cookie, ApiConstants.COOKIE_P + Credentials.zspace_user_id + ApiConstants.UNDERSCORE_SUFFIX);
                return httpClient.GetAsync(RequestPath);
            }
        }

        /// <summary>
        /// Get请求
        /// </summary>
        private sealed class AuthenticatedLoadRequest
        {
            public NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials Credentials;
            public string RequestPath;

            /// <summary>
            /// Same two default headers and GET as AuthenticatedGetRequest.Execute.
            /// </summary>
            internal Task<HttpResponseMessage> Execute()
            {
                var httpClient = CreateHttpClient(Credentials);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Authorization, Credentials.token);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Cookie, ApiConstants.COOKIE_P + Credentials.zspace_user_id + ApiConstants.UNDERSCORE_SUFFIX);
                return httpClient.GetAsync(RequestPath);
            }
        }

        /// <summary>
        /// Get请求
        /// </summary>
        private sealed class AuthenticatedQueryRequest
        {
            public NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials Credentials;
            public string RequestPath;

            /// <summary>
            /// Same two default headers and GET as AuthenticatedGetRequest.Execute.
            /// </summary>
            internal Task<HttpResponseMessage> Execute()
            {
                var httpClient = CreateHttpClient(Credentials);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Authorization, Credentials.token);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Cookie, ApiConstants.COOKIE_P + Credentials.zspace_user_id + ApiConstants.UNDERSCORE_SUFFIX);
                return httpClient.GetAsync(RequestPath);
            }
        }

        /// <summary>
        /// Get请求
        /// </summary>
        private sealed class AuthenticatedListRequest
        {
            public NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials Credentials;
            public string RequestPath;

            /// <summary>
            /// Same two default headers and GET as AuthenticatedGetRequest.Execute.
            /// </summary>
            internal Task<HttpResponseMessage> Execute()
            {
                var httpClient = CreateHttpClient(Credentials);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Authorization, Credentials.token);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Cookie, ApiConstants.COOKIE_P + Credentials.zspace_user_id + ApiConstants.UNDERSCORE_SUFFIX);
                return httpClient.GetAsync(RequestPath);
            }
        }

        /// <summary>
        /// POST请求（支持添加依赖服务）
        /// </summary>
        private sealed class AuthenticatedFormPostRequest
        {
            public NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials Credentials;
            public string Body;
            /// <summary>
            /// Sent as the XApprequestId header on the request body, not as part of the body text.
            /// </summary>
            public string UserId;
            public string RequestPath;

            /// <summary>
            /// Unlike the other requests, this one puts the token and UserId on the content
            /// headers, so they travel only with this body, and it sends no Authorization or Cookie
            /// header.
            /// </summary>
            internal Task<HttpResponseMessage> Execute()
            {
                var httpClient = CreateHttpClient(Credentials);
                var content = new StringContent(Body);
                content.Headers.ContentType = new MediaTypeHeaderValue(ApiConstants.ZspaceHeaders.ContentTypeApplicationJson);
                content.Headers.ContentType.CharSet = ApiConstants.ZspaceHeaders.Utf8CharsetUpper;
                content.Headers.Add(ApiConstants.ZspaceHeaders.AccessToken, Credentials.token);
                content.Headers.Add(ApiConstants.ZspaceHeaders.XApprequestId, UserId);
                return httpClient.PostAsync(RequestPath, content);
            }
        }

        /// <summary>
        /// POST请求（支持添加依赖服务）
        /// </summary>
        private sealed class EncodedFormPostRequest
        {
            public NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials Credentials;
            public string Body;
            public string UserId;
            public string RequestPath;

            /// <summary>
            /// Adds an Accept-Encoding entry and an X-Client-Id to the client defaults, then posts
            /// Body with the token and UserId on the content headers, as
            /// AuthenticatedFormPostRequest does.
            /// </summary>
            internal Task<HttpResponseMessage> Execute()
            {
                var httpClient = CreateHttpClient(Credentials);
                httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue(ApiConstants.ZspaceHeaders.AcceptEncodingGzipDeflateBr));
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.XClientId, global::XamlBindings.AppInfo.A());
                var content = new StringContent(Body);
                content.Headers.ContentType = new MediaTypeHeaderValue(ApiConstants.ZspaceHeaders.ContentTypeApplicationJson);
                content.Headers.ContentType.CharSet = ApiConstants.ZspaceHeaders.Utf8CharsetUpper;
                content.Headers.Add(ApiConstants.ZspaceHeaders.AccessToken, Credentials.token);
                content.Headers.Add(ApiConstants.ZspaceHeaders.XApprequestId, UserId);
                return httpClient.PostAsync(RequestPath, content);
            }
        }

        /// <summary>
        /// 获取极影视服务器端图片并缓存到本地
        /// </summary>
        /// <param name="credential"></param>
        /// <param name="href">图片地址</param>
        /// <param name="path">缓存相对路径</param>
        /// <returns>图片缓存路径</returns>
        public async Task<string> GetPicUrl2Async(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential, string href, string path)
        {
            // Cache files live under the NORRABEX folder in LocalApplicationData; CreateDirectory
            // does nothing if the folder already exists.
            var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var savePath = Path.Combine(folderPath, ApiConstants.NORRABEX);
            Directory.CreateDirectory(savePath);
            // Joined by plain concatenation, not Path.Combine, so path must begin with a separator
            // to land inside the folder; root "...\Local\X" plus "\a.jpg" gives
            // "...\Local\X\a.jpg".
            var caching_path = savePath + path;
            // The download first goes to this second path, with CACHE_SUFFIX between the root and
            // path. The converted copy is then written to caching_path, which callers receive.
            savePath = savePath + ApiConstants.CACHE_SUFFIX + path;
            // A cached file of 200 bytes or less counts as missing and is downloaded again; a
            // 150-byte file fails this check, a 201-byte file is returned at once.
            if (File.Exists(caching_path) && new FileInfo(caching_path).Length > 200)
            {
                return caching_path;
            }
            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Get, href);
                var httpClient = CreateHttpClient(credential);
                // Clearing first makes the lines below the whole header set of this client,
                // whatever headers CreateHttpClient added.
                httpClient.DefaultRequestHeaders.Clear();
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.XClientId, ApiConstants.CLIENT_ID);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.XClientSecret, ApiConstants.CLIENT_SECRET);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.XScheme, ApiConstants.SCHEME);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.XAppId, ApiConstants.APP_ID);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.XPlatform, ApiUrls.X_PLATFORM);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.XBackendType, ApiConstants.BACKEND_TYPE);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.XClientVersion, ApiConstants.CLIENT_VERSION);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.XDeviceId, ApiConstants.DEVICE_ID);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Authorization, credential.token);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.Cookie, ApiConstants.COOKIE_P + credential.zspace_user_id + ApiConstants.UNDERSCORE_SUFFIX);
                httpClient.DefaultRequestHeaders.Add(ApiConstants.ZspaceHeaders.XToken, ApiConstants.ACCESS_TOKEN);
                // After 10 seconds SendAsync is cancelled; the resulting exception is caught below
                // and the method returns an empty string.
                httpClient.Timeout = TimeSpan.FromSeconds(10);
                var response = await httpClient.SendAsync(request);
                // A non-success status throws HttpRequestException, which the catch below logs
                // with the URL, the temp path and the thread id.
                response.EnsureSuccessStatusCode();
                var bytes = await response.Content.ReadAsByteArrayAsync();
                if (bytes == null)
                {
                    LogService.Log(L字符串变量 + href + L元素提示信息, L图片下载出错, LogService.LOG_CONST.ERROR, 10343);
                    return string.Empty;
                }
                // The same 200-byte floor as the cache check; a 180-byte reply is logged with its
                // length and rejected without writing any file.
                if (bytes.Length <= 200)
                {
                    LogService.Log(L字符串变量 + href + L元素提示信息2 + bytes.Length, L图片下载出错, LogService.LOG_CONST.ERROR, 10348);
                    return string.Empty;
                }
                // Overwrites any temp file left by an earlier download of the same path.
                await File.WriteAllBytesAsync(savePath, bytes);
                if (File.Exists(savePath))
                {
                    // Given the temp file, the final cache path and UTF-8; only the file written
                    // at caching_path is checked and returned.
                    FileCharsetConvertHelper.Convert(savePath, caching_path, Encoding.UTF8);
                    // If the converted file is 200 bytes or less, control falls through to the
                    // failure log and an empty return.
                    if (new FileInfo(caching_path).Length > 200)
                    {
                        return caching_path;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends up here, so the method never throws to its caller; failure
                // shows only as an empty string.
                LogService.Log(ApiConstants.PIC_DOWNLOAD_URL_PREFIX + href + ApiConstants.PIC_SAVE_PATH_PREFIX + savePath + L当前线程 + Thread.CurrentThread.ManagedThreadId + L元素提示信息4 + ex.Message, L图片下载出错, LogService.LOG_CONST.ERROR, 10370);
            }
            // Reached after an exception, or when the temp file or converted file is missing or
            // too small; callers treat the empty string as failure.
            LogService.Log(ApiConstants.PIC_DOWNLOAD_URL_PREFIX + href + ApiConstants.PIC_SAVE_PATH_PREFIX + savePath + L元素提示信息3, L图片下载出错, LogService.LOG_CONST.ERROR, 10372);
            return string.Empty;
        }

        /// <summary>
        /// 根据极影视视频资源id获取播放地址
        /// </summary>
        /// <returns>播放地址</returns>
        public async Task<(bool success, string message, MediaViewModel? model)> HandlePlayFile(PlayRelatedInfo MODEL)
        {
            // Each failure path logs, reports a play-fail event with reason "network_error" and
            // returns success false with a null model. Only the empty-URL path returns a message.
            if (MODEL.ZspaceRelatedInfo == null)
            {
                var ps = ApiConstants.NETWORK_FILE_REQUEST_PARAM_EMPTY;
                LogService.Log(ps, ApiConstants.ZSPACE_PLAY_LOG_TITLE, LogService.LOG_CONST.ERROR, 9560);
                DataReportHelper.SendPlayFailEvent((int)MODEL.MediaType, MODEL.Base_File_Info.drive_path_info.drive_type, "network_error", ps);
                return (false, string.Empty, null);
            }
            // MediaSources must not be null, because its Count is read when the file id is chosen
            // below.
            if (MODEL.ZspaceRelatedInfo.Item.MediaSources == null)
            {
                var ps = ApiConstants.NETWORK_FILE_REQUEST_SOURCE_EMPTY;
                LogService.Log(ps, ApiConstants.ZSPACE_PLAY_LOG_TITLE, LogService.LOG_CONST.ERROR, 9568);
                DataReportHelper.SendPlayFailEvent((int)MODEL.MediaType, MODEL.Base_File_Info.drive_path_info.drive_type, "network_error", ps);
                return (false, string.Empty, null);
            }
            // The returned message matters only when mediaUrl is empty, where it is logged,
            // reported and returned.
            var (mediaUrl, playSessionId, mediaSourceId, externalSubtitles, message)
                = await GetItemPlayUrlAndSubtitles(MODEL.ZspaceRelatedInfo.Credential, MODEL.ZspaceRelatedInfo.Item);
            if (string.IsNullOrEmpty(mediaUrl))
            {
                LogService.Log(L字符串变量RES + message, ApiConstants.ZSPACE_PLAY_LOG_TITLE, LogService.LOG_CONST.ERROR, 9578);
                DataReportHelper.SendPlayFailEvent((int)MODEL.MediaType, MODEL.Base_File_Info.drive_path_info.drive_type, "network_error", message);
                return (false, message, null);
            }
            // The URL must be absolute, because its Host picks the client id value and the Uri is
            // passed to WrapProxyUrl.
            if (Uri.TryCreate(mediaUrl, UriKind.Absolute, out var uri) is false)
            {
                var err = L格式不支持获取接口返回的路径 + mediaUrl;
                LogService.Log(err, ApiConstants.ZSPACE_PLAY_LOG_TITLE, LogService.LOG_CONST.ERROR, 9587);
                DataReportHelper.SendPlayFailEvent((int)MODEL.MediaType, MODEL.Base_File_Info.drive_path_info.drive_type, "network_error", err);
                return (false, string.Empty, null);
            }
            // Stored on the shared PlayRelatedInfo, which is also passed to CreateMediaViewModel
            // below.
            MODEL.ZspaceRelatedInfo.PlaySessionId = playSessionId;
            MODEL.ZspaceRelatedInfo.MediaSourceId = mediaSourceId;
            // Uses the first media source's ItemId and falls back to Item.Id if that id is null or
            // there are no sources; sources [{ItemId = null}] give Item.Id.
            MODEL.Base_File_Info.id = MODEL.ZspaceRelatedInfo?.Item.MediaSources.Count > 0 ? MODEL.ZspaceRelatedInfo.Item.MediaSources[0].ItemId ?? MODEL.ZspaceRelatedInfo.Item.Id
                : MODEL.ZspaceRelatedInfo.Item.Id;
            // externalSubtitles must not be null, as foreach over null throws
            // NullReferenceException.
            foreach (var subtitle in externalSubtitles)
            {
                // A subtitle with a non-absolute link is logged and skipped; playback still goes
                // on.
                if (!Uri.TryCreate(subtitle.LinkUrl, UriKind.Absolute, out var subtitleUri))
                {
                    LogService.Log(ApiConstants.ZSPACE_SUBTITLE_URL_INVALID + subtitle.Name + ApiConstants.SUBTITLE_LOCATION_SEPARATOR + subtitle.Location + L字符串变量5 + subtitle.LinkUrl, ApiConstants.ZSPACE_PLAY_LOG_TITLE, LogService.LOG_CONST.ERROR, 9612);
                    continue;
                }
                // Subtitles are cached through the image routine, with Location as the relative
                // cache path, so a subtitle of 200 bytes or less is rejected there.
                var localSubtitle = await GetPicUrl2Async(MODEL.ZspaceRelatedInfo.Credential, subtitle.LinkUrl, subtitle.Location);
                if (string.IsNullOrEmpty(localSubtitle))
                {
                    LogService.Log(L字符串变量4 + subtitle.Name + ApiConstants.SUBTITLE_LOCATION_SEPARATOR + subtitle.Location + L字符串变量5 + subtitle.LinkUrl, ApiConstants.ZSPACE_PLAY_LOG_TITLE, LogService.LOG_CONST.ERROR, 9618);
                }
                else
                {
                    // Only subtitles cached locally are added, each with its remote Uri and local
                    // file path.
                    MODEL.ExternalSubtitles.Add(new PlayRelatedInfo.ExternalSubtitle(subtitle.Name, subtitleUri, localSubtitle));
                    LogService.Log(L字符串变量6 + MODEL.PlayerTitle + ApiConstants.SINGLE_QUOTE_SUFFIX + subtitle.Location + L字符串变量5 + subtitle.LinkUrl + L元素提示信息5 + localSubtitle, ApiConstants.ZSPACE_PLAY_LOG_TITLE, LogService.LOG_CONST.ERROR, 9622);
                }
            }
            string url;
            // A substring match on the host: any host containing the HOST_192_168_1 text takes
            // EXTERNAL_URL, and every other host takes ServiceToken, or the EMPTY constant when it
            // is null.
            if (uri.Host.Contains(ApiConstants.HOST_192_168_1))
            {
                url = ApiConstants.EXTERNAL_URL;
            }
            else
            {
                url = ServiceToken ?? ApiConstants.EMPTY;
            }
            // These headers go to the player as option text below; they are not set on any
            // HttpClient here.
            var headers = new Dictionary<string, string>
            {
                { ApiConstants.ZspaceHeaders.Authorization, MODEL.ZspaceRelatedInfo.Credential.token },
                { ApiConstants.ZspaceHeaders.Cookie, ApiConstants.COOKIE_P + MODEL.ZspaceRelatedInfo.Credential.zspace_user_id + ApiConstants.UNDERSCORE_SUFFIX },
                { ApiConstants.ZspaceHeaders.XZspaceApiAppId, ApiConstants.WEB },
                { ApiConstants.ZspaceHeaders.XClientId, url ?? ApiConstants.EMPTY }
            };
            // Each pair becomes "Key:Value", joined by COMMA_SPACE; pairs A=1 and B=2 give "A:1" +
            // COMMA_SPACE + "B:2".
            var str_headers = string.Join(ApiConstants.COMMA_SPACE, headers.Select(kvp => $"{kvp.Key}:{kvp.Value}"));
            // WrapProxyUrl returns mediaUrl unchanged; verify_tls_cert only decides whether a log
            // line is written.
            var vm = MainWindowManager.CreateMediaViewModel(WrapProxyUrl(mediaUrl, uri, MODEL.ZspaceRelatedInfo.Credential.verify_tls_cert, ApiConstants.ZSPACE_PROXY_NAME), MODEL);
            // Both options are constant prefixes with values appended: the chosen client id value
            // and the joined header string.
            vm.SetVlcOptions(new[] { ApiConstants.NO_STIMEOUT + url, ApiConstants.NO_BSF_BOUND + str_headers });
            return (true, string.Empty, vm);
        }

        /// <summary>The player's item of a Zspace file is built by HandlePlayFile.</summary>
        public override async Task<(bool, string, MediaViewModel)> CreateMediaViewModelAsync(PlayRelatedInfo playRelatedInfo)
            => await HandlePlayFile(playRelatedInfo);

        /// <summary>The drive type of Zspace files (Drive_Path_Info.drive_type) and of its accounts.</summary>
        public const string DriveType = "zspace";

        /// <summary>
        /// The resume list of the account, one page. The Zspace server's resume list does not use
        /// the further arguments of this shared call.
        /// </summary>
        public static Task<EmbyRecord.GetResume_RES?> GetResumeItems(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credentials, string userId,
            int? startIndex, int? limit, string? parentId = null, bool includeAudio = false, bool includePhoto = false, bool includeVideo = true)
            => GetResumeListAsync(credentials, startIndex, limit);

        /// <summary>
        /// The cached, status-giving server request (ValidateDriveWithFlagAndStatusAsync) under
        /// the name the item requests call. The key carries the account's token, so it is kept
        /// out of the log line.
        /// </summary>
        private static Task<(bool, string, System.Net.HttpStatusCode?)> TestConnectionAsync(string url, string key, Func<Task<HttpResponseMessage>> send, bool forceRefresh)
            => ValidateDriveWithFlagAndStatusAsync(url, key, send, forceRefresh, logKey: false);

        // Log texts of this file; the code does not show them.
        private const string L字符串变量 = "";
        private const string L字符串变量4 = "";
        private const string L字符串变量5 = "";
        private const string L字符串变量6 = "";
        private const string L字符串变量RES = "";
        private const string L元素提示信息 = "";
        private const string L元素提示信息2 = "";
        private const string L元素提示信息3 = "";
        private const string L元素提示信息4 = "";
        private const string L元素提示信息5 = "";
        private const string L图片下载出错 = "";
        private const string L当前线程 = "";
        private const string L格式不支持获取接口返回的路径 = "";
    }
}

public partial class NetDiskHelper
{
    /// <summary>
    /// The address the player opens for a media server's stream. No local proxy is part of the
    /// program, so the stream is opened at its own address; a server whose certificate is not
    /// to be verified is named in the log.
    /// </summary>
    public static string WrapProxyUrl(string url, Uri uri, bool verifyTlsCert, string proxyName)
    {
        // Logs only when certificate checking is off and the scheme is https; an http address with
        // checking off writes no log.
        if (!verifyTlsCert && uri.Scheme == Uri.UriSchemeHttps)
            LogService.Log($"{proxyName}: {uri.Host} without certificate check", nameof(WrapProxyUrl), nameof(NetDiskHelper));
        // Returns the caller's original string rather than uri.ToString(), so its exact text is
        // kept.
        return url;
    }

    /// <summary>The account kind under which a user's name is looked up (GetNetDiskUserName).</summary>
    public static class UserProfileKeys
    {
        /// <summary>
        /// Equals DriveType, so changing DriveType also changes the key under which user names are
        /// looked up.
        /// </summary>
        public const string ZSPACE_USER_NAME = ZspaceNetDisk.DriveType;
    }
}
