/*
 * Bridges the app to a native engine. A static constructor initializes the engine once with app
 * folders and command-line data, keeps its request, log, misc, update and data-report services in
 * static fields, and destroys it at process exit. Most query methods build a RequestInfo, hand it
 * to the request service with a callback, and turn that callback into a Task through a
 * TaskCompletionSource. That Task completes with null on a non-zero native code and otherwise with
 * the body, raw or parsed into a record. Cached variants read RequestCacheStorage.Shared, always
 * call the network, and store fresh results for 20 days.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using App.Callbacks;
using clr.wrapper;
using Evtavo.Contracts.Services;
using Evtavo.Services;
using Evtavo.Services.Cache;
using Evtavo.ViewModels;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using XamlBindings;
using JsonSerializer = System.Text.Json.JsonSerializer;


namespace Evtavo.Helpers
{
    /// <summary>
    /// All methods and fields of NtHelper are static, and the first use of any of them runs the
    /// static constructor below. A failed engine init therefore surfaces at that first use as a
    /// TypeInitializationException. Using the nested resolver type alone does not trigger that
    /// constructor.
    /// </summary>
    public class NtHelper
    {
        /// <summary>
        /// Json.NET contract resolver that leaves chosen properties out of the output.
        /// Save_RecordWatched builds a new one for each request, listing the fields that are empty
        /// in that request.
        /// </summary>
        public class IgnorePropertiesResolver : DefaultContractResolver
        {
            /// <summary>
            /// Holds the serialized property names to omit. The HashSet uses the default ordinal,
            /// case-sensitive string comparer, and duplicate names collapse into one entry.
            /// </summary>
            private readonly HashSet<string> _propsToIgnore;

            public IgnorePropertiesResolver(IEnumerable<string> propertyNames)
            {
                // The names are copied into the set once, so changing the passed collection
                // afterwards does not affect this resolver.
                this._propsToIgnore = new HashSet<string>(propertyNames);
            }

            /// <summary>
            /// Json.NET calls this once per member while building a type's contract.
            /// DefaultContractResolver caches contracts per resolver instance, so the ignore list
            /// is fixed for the life of this instance.
            /// </summary>
            protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                // PropertyName is the name written to JSON after any attribute renaming, so the
                // set must hold those names rather than C# member names. ShouldSerialize always
                // returning false drops the property entirely instead of writing null.
                if (this._propsToIgnore.Contains(property.PropertyName))
                {
                    // 这个属性应该被忽略
                    property.ShouldSerialize = instance => false;
                }
                return property;
            }
        }

        /// <summary>
        /// Runs once, before the first use of NtHelper and after static field initializers such as
        /// AlbumsPageSize = 10.
        /// </summary>
        static NtHelper()
        {
            // The exception thrown on engine failure reaches the caller wrapped in a
            // TypeInitializationException. A static constructor is not retried, so every later
            // access to NtHelper in the process fails the same way.
            if (!Init())
            {
                throw new Exception();
            }

            // Registered only after Init has succeeded, so Destroy only ever runs against an
            // engine that was stored. The lambda ignores its sender and event arguments.
            AppDomain.CurrentDomain.ProcessExit += (x, _) => Destroy();
        }

        /// <summary>
        /// No-op handler that ForceUpdate passes as the StartUpdateResultCallback. The int and
        /// string reported by the update service are discarded.
        /// </summary>
        private static void OnForceUpdate(int x, string y) { }

        /// <summary>
        /// Process-wide page size read and written through GetAlbumsPageSize and SetAlbumsPageSize.
        /// It starts at 10 and is not validated, so zero or negative values are kept as given.
        /// </summary>
        private static int AlbumsPageSize = 10;

        /// <summary>
        /// Each of the four folder helpers combines the per-user LocalApplicationData folder,
        /// APP_NAME and one sub-folder name. They only build path strings and create nothing. Init
        /// passes all four to the engine, and ReOpenLog reuses the two log paths.
        /// </summary>
        static public string GetLogDirPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), BaseConstants.APP_NAME, BaseConstants.LOG_DIR_NAME);
        }

        static public string GetLogCacheDirPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), BaseConstants.APP_NAME, BaseConstants.LOG_CACHE_DIR_NAME);
        }

        static public string GetDataDirPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), BaseConstants.APP_NAME, BaseConstants.DATA_DIR_NAME);
        }

        static public string GetOtherDirPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), BaseConstants.APP_NAME, BaseConstants.OTHER_DIR_NAME);
        }

        /// <summary>
        /// Builds the InitConfig, starts the engine and, only when the engine reports success,
        /// fills the static service fields. Returning false leaves those fields unset, and the
        /// static constructor then throws, so no wrapper can reach them.
        /// </summary>
        private static bool Init()
        {
            // Command-line data handed to the engine as the first InitConfig argument.
            ShorterData shorterData = CommandLineHelper.GetShorter();

            const string PRODUCT_NAME = BaseConstants.SVR_PRODUCT_NAME;
            Version VERSION = new Version(BaseConstants.SVR_VERSION);
            string COMMIT_ID = BaseConstants.SVR_COMMIT_ID;
            string logDirPath = GetLogDirPath();
            string logCacheDirPath = GetLogCacheDirPath();
            string dataDirPath = GetDataDirPath();
            string otherDirPath = GetOtherDirPath();
            // VERSION.ToString() normalizes the text, so "01.2.3" is passed as "1.2.3". The
            // arguments go in this order: command-line data, version text, build number, server
            // type, then the log, log cache, data and other folders.
            InitConfig conf = new InitConfig(shorterData, VERSION.ToString(), (uint)VERSION.Build, XamlBindings.AppInfo.GetServerType(), logDirPath, logCacheDirPath, dataDirPath, otherDirPath);

            // The adapter is passed only to engine.Init together with the config and is not kept
            // in a field here.
            ConsoleOutputAdapter globalAdapter = new ConsoleOutputAdapter();
            IEngine engine = IEngine.Get();
            // IEngine.Get() supplies the engine object. If its Init returns false, nothing is
            // stored and this method returns false.
            if (!engine.Init(conf, globalAdapter))
            {
                return false;
            }

            // Each service is fetched once and kept in a static field that the wrappers below use.
            // The four system-info getters at the end are the exception: they ask Engine for the
            // misc service on every call.
            Engine = engine;
            RequestService = engine.GetRequestService();
            NativeLogService = engine.GetLogService();
            MiscService = engine.GetMiscService();
            UpdateService = engine.GetUpdateService();
            DataReportService = engine.GetDataReportService();

            return true;
        }

        /// <summary>
        /// Runs from the ProcessExit handler. It uses Engine, which Init sets before that handler
        /// is registered.
        /// </summary>
        static void Destroy()
        {
            Engine.Destroy();
        }

        /// <summary>
        /// Assigned only inside Init after a successful engine start, and never reassigned
        /// afterwards.
        /// </summary>
        static IEngine Engine;
        static IRequestService RequestService;
        static ILogService NativeLogService;
        static IMiscService MiscService;
        static IUpdateService UpdateService;
        static IDataReportService DataReportService;

        // 缓存操作常量
        private const string CACHE_URL_ALBUMS = "api_cache:/v3/albums/list";
        /// <summary>
        /// Cache key for the drive-token list, kept apart from the request path that the entry
        /// stores as its Url. Query_DriveAllTokens writes it and Query_DriveAllTokensFromCache
        /// reads it; CACHE_URL_ALBUMS plays the same role for the album list.
        /// </summary>
        private const string CACHE_URL_DRIVE_TOKEN = "api_cache:/v1/drive/alltokens";

        /// <summary>
        /// Writes to the native log only. LogFromPlay writes to the native play channel and also
        /// copies the text to LogHelper at Information level, while LogFromPlayNative uses the play
        /// channel without that copy.
        /// </summary>
        public static void Log(string log)
        {
            NativeLogService.Log(log);
        }

        public static void LogFromPlay(string log)
        {
            NativeLogService.LogFromPlay(log);
            LogHelper.Log(log, LogLevel.Information);
        }

        public static void LogFromPlayNative(string log)
        {
            NativeLogService.LogFromPlay(log);
        }

        /// <summary>
        /// The flush comes before the close so that buffered lines are written out first. ReOpenLog
        /// is the matching call that re-initializes the native log.
        /// </summary>
        public static void CloseLog()
        {
            NativeLogService.FlushLog();
            NativeLogService.CloseLog();
        }

        /// <summary>
        /// Recomputes both log folders rather than caching them, which gives the same paths Init
        /// used.
        /// </summary>
        public static void ReOpenLog()
        {
            NativeLogService.ReinitLog(GetLogDirPath(), GetLogCacheDirPath());
        }

        /// <summary>
        /// Straight forwarder to the native log service's DisableSentryReporting. No state is kept
        /// on this side.
        /// </summary>
        public static void DisableSentryNativeForNextCrash()
        {
            NativeLogService.DisableSentryReporting();
        }

        /// <summary>
        /// Forwards to the data-report service unchanged. jsonInfo is passed as text and is not
        /// parsed or checked here.
        /// </summary>
        public static void SendEventInfo(UserInfoForDataReport userInfo, string eventName, string jsonInfo)
        {
            DataReportService.SendEventInfo(userInfo, eventName, jsonInfo);
        }

        /// <summary>
        /// Template for the plain query methods: the callback-based native request is wrapped in a
        /// Task through a TaskCompletionSource. The Task completes with null when code is non-zero
        /// and with the parsed body otherwise, so callers must handle null. If the native side
        /// never invokes the callback, the Task never completes.
        /// </summary>
        public static Task<NtHelperRecord.Get_Config_RES> GetConfig()
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.Get_Config_RES>();
            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_local_config,
                new Dictionary<string, string>(),
                BaseConstants.DICTIONARY_JSON
            );
            // Because the TaskCompletionSource is created without RunContinuationsAsynchronously,
            // code awaiting the returned Task may resume synchronously on whatever thread invokes
            // this callback.
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                // SetResult may be called only once per TaskCompletionSource, so each branch
                // completes it once and returns. task_id and header are not used.
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                // The value returned by Json.ToObjectAsync is passed straight to SetResult without
                // an await. A record whose own code field is non-zero still completes normally, so
                // callers check that code themselves.
                var result = Json.ToObjectAsync<NtHelperRecord.Get_Config_RES>(body);
                taskCompletionSource.SetResult(result);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Same pattern as GetConfig, but against Path_cloud_user_get_config. It yields null on a
        /// transport failure.
        /// </summary>
        public static Task<NtHelperRecord.Get_UserConfig_RES> GetUserConfig()
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.Get_UserConfig_RES>();
            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_cloud_user_get_config,
                new Dictionary<string, string>(),
                BaseConstants.DICTIONARY_JSON
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.Get_UserConfig_RES>(body);
                taskCompletionSource.SetResult(result);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// SetLoginId and SetUploadShenceSwitch pass their values straight to the data-report
        /// service. Nothing is cached on this side.
        /// </summary>
        public static void SetLoginId(string loginId)
        {
            DataReportService.SetLoginId(loginId);
        }

        public static void SetUploadShenceSwitch(bool isUploadShence)
        {
            DataReportService.SetUploadShenceSwitch(isUploadShence);
        }

        /// <summary>
        /// Wraps the misc-service key lookup as a Task of (flag, value). The flag is computed as
        /// retCode != 0, so it is true when the native call returned a non-zero code and false when
        /// it returned 0. value is passed through as given.
        /// </summary>
        public static Task<(bool, string)> GetMiscData(string key)
        {
            var taskCompletionSource = new TaskCompletionSource<(bool, string)>();
            MiscService.GetMiscData(key, new GetMiscResultCallback((retCode, task_id, value) =>
            {
                taskCompletionSource.SetResult((retCode != 0, value));
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Completes with retCode != 0, the same convention as GetMiscData: true for a non-zero
        /// native code and false for 0.
        /// </summary>
        public static Task<bool> SetMiscData(string key, string value)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            MiscService.SetMiscData(key, value, new SetMiscResultCallback((retCode, task_id) =>
            {
                taskCompletionSource.SetResult(retCode != 0);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Sends a GET whose JSON body carries the current account id and name from
        /// ILocalSettingsService. It completes with the raw response body, unparsed, or with null
        /// on a non-zero code.
        /// </summary>
        public static Task<string> ClearRecentPlayList()
        {
            var taskCompletionSource = new TaskCompletionSource<string>();
            // Each App.GetService call resolves the service again. As written, REQ_PARAM_DEVICE_ID
            // is paired with UserAccountId and REQ_PARAM_DEVICE_NAME with UserAccountName.
            Dictionary<string, string> reqBodyJson = new Dictionary<string, string>()
            {
                { NtHelperConstants.REQ_PARAM_DEVICE_ID, App.GetService<ILocalSettingsService>().UserAccountId },
                { NtHelperConstants.REQ_PARAM_DEVICE_NAME, App.GetService<ILocalSettingsService>().UserAccountName }
            };
            // This is System.Text.Json's serializer, per the alias at the top. It writes the
            // dictionary as a flat JSON object of strings, and a null account name becomes JSON
            // null.
            string jsonContent = JsonSerializer.Serialize(reqBodyJson);

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_recent_play_list_clear,
                new Dictionary<string, string>(),
                jsonContent
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                taskCompletionSource.SetResult(body);
            }));

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Fetches the QR code record with the shared pattern. Query_QRCode_State below then takes
        /// a token string and reports that token's state.
        /// </summary>
        public static Task<NtHelperRecord.QRCode_Png_RES> Query_QRCode_PNG()
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.QRCode_Png_RES>();
            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_qrcode_png,
                new Dictionary<string, string>(),
                BaseConstants.DICTIONARY_JSON
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                NtHelperRecord.QRCode_Png_RES qrCodeInfo = Json.ToObjectAsync<NtHelperRecord.QRCode_Png_RES>(body);
                taskCompletionSource.SetResult(qrCodeInfo);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Polls the state for one token; the result record is parsed the same way as in
        /// Query_QRCode_PNG.
        /// </summary>
        public static Task<NtHelperRecord.QRCode_State_RES> Query_QRCode_State(string strToken)
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.QRCode_State_RES>();
            Dictionary<string, string> reqBodyJson = new Dictionary<string, string>()
            {
                { NtHelperConstants.REQ_PARAM_STR_TOKEN, strToken }
            };
            // The body is a one-entry JSON object keyed by REQ_PARAM_STR_TOKEN. A null strToken is
            // serialized as JSON null rather than rejected.
            string jsonContent = JsonSerializer.Serialize(reqBodyJson);

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_qrcode_state,
                new Dictionary<string, string>(),
                jsonContent
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                NtHelperRecord.QRCode_State_RES qrCodeInfo = Json.ToObjectAsync<NtHelperRecord.QRCode_State_RES>(body);
                taskCompletionSource.SetResult(qrCodeInfo);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Account info query in the GetConfig pattern. The empty header dictionary means no extra
        /// headers are added by this method.
        /// </summary>
        public static Task<NtHelperRecord.GetAccountInfo_RES> Query_AccountInfo()
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.GetAccountInfo_RES>();

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_account_info,
                new Dictionary<string, string>(),
                BaseConstants.DICTIONARY_JSON
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                NtHelperRecord.GetAccountInfo_RES accountInfo = Json.ToObjectAsync<NtHelperRecord.GetAccountInfo_RES>(body);
                taskCompletionSource.SetResult(accountInfo);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Uses method_post, unlike the GET queries above, but still sends
        /// BaseConstants.DICTIONARY_JSON as the body.
        /// </summary>
        public static Task<NtHelperRecord.Account_Logout_RES> AccountLogout()
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.Account_Logout_RES>();

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.method_post,
                NtHelperConstants.Path_logout,
                new Dictionary<string, string>(),
                BaseConstants.DICTIONARY_JSON
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.Account_Logout_RES>(body);
                taskCompletionSource.SetResult(result);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// No bounds check and no locking: the value is a plain static int shared by every caller
        /// in the process.
        /// </summary>
        public static void SetAlbumsPageSize(int albumsPageSize)
        {
            AlbumsPageSize = albumsPageSize;
        }

        public static int GetAlbumsPageSize()
        {
            return AlbumsPageSize;
        }

        /// <summary>
        /// Uncached album-list fetch. Query_AlbumsListWithCache, Query_AlbumsListCached and,
        /// through GetAlbumSortTypeByAlbumId, Query_Albums all reach the network through this
        /// method.
        /// </summary>
        public static Task<NtHelperRecord.Query_AlbumsList_RES> Query_AlbumsList()
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.Query_AlbumsList_RES>();

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_albums_list,
                new Dictionary<string, string>(),
                BaseConstants.DICTIONARY_JSON
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.Query_AlbumsList_RES>(body);
                taskCompletionSource.SetResult(result);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Looks up one album's sort settings from a fresh network album list, not from the cache.
        /// </summary>
        public static async Task<(string sortType, bool isAscending)> GetAlbumSortTypeByAlbumId(string albumId)
        {
            var albumsList = await Query_AlbumsList();
            // Each null-conditional step turns a failed request, missing data or missing user_list
            // into null, which lands in the default branch below. If ids repeat, the first album
            // whose album_id matches is used.
            var albumInfo = albumsList?.data?.user_list?.FirstOrDefault(x => x.album_id == albumId);

            // Fallback used when the list is unavailable or the id is absent: SortType_added_time
            // with isAscending false.
            if (albumInfo == null)
            {
                return (NtHelperConstants.SortType_added_time, false);
            }

            return (albumInfo.sort_type, albumInfo.is_ascending);
        }

        /// <summary>
        /// Fetches details for several albums in one POST; Query_AlbumDetailInfoCached and its
        /// cache-only counterpart build on it.
        /// </summary>
        public static Task<NtHelperRecord.Query_AlbumDetailInfo_RES> Query_AlbumDetailInfo(List<NtHelperRecord.Query_Homepage_Album_Param> album_param_list)
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.Query_AlbumDetailInfo_RES>();

            // JArray.FromObject serializes the parameter list with Json.NET's default settings.
            // The body is one compact object whose REQ_PARAM_ALBUM_LIST key holds that array, so
            // an empty list is sent as an empty array.
            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.method_post,
                NtHelperConstants.Path_album_details_get,
                new Dictionary<string, string>(),
                new JObject
                {
                    [NtHelperConstants.REQ_PARAM_ALBUM_LIST] = JArray.FromObject(album_param_list),
                }.ToString(Formatting.None)
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.Query_AlbumDetailInfo_RES>(body);
                taskCompletionSource.SetResult(result);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Two-phase delivery. onCacheResult always runs first, with the cached list or null;
        /// onRemoteResult runs after the network call with its result, which may be null. The
        /// remote callback runs after an await, so it resumes on the captured context if there is
        /// one.
        /// </summary>
        public static async Task Query_AlbumsListWithCache(Action<NtHelperRecord.Query_AlbumsList_RES> onCacheResult, Action<NtHelperRecord.Query_AlbumsList_RES> onRemoteResult)
        {
            var cache = RequestCacheStorage.Shared;
            // The key is the fixed CACHE_URL_ALBUMS and does not vary with any argument.
            var cachedEntry = cache.Get(CACHE_URL_ALBUMS);

            // A missing entry and an entry without string data both take the else branch, so the
            // cache callback fires even when nothing is cached.
            if (cachedEntry?.DataAsString != null)
            {
                var cacheResult = Json.ToObjectAsync<NtHelperRecord.Query_AlbumsList_RES>(cachedEntry.DataAsString);
                onCacheResult(cacheResult);
            }
            else
            {
                onCacheResult(null);
            }

            // Runs even after a cache hit, so the cached list is always followed by a network
            // refresh.
            var remoteResult = await Query_AlbumsList();
            // Because of the null-conditional, a null result or any non-zero code skips the store
            // and leaves the previous cache entry in place.
            if (remoteResult?.code == 0)
            {
                // The parsed record is serialized again, so the cache holds that re-serialized
                // form rather than the raw response body.
                var remoteEntry = Json.StringifyAsync(remoteResult);
                if (!string.IsNullOrEmpty(remoteEntry))
                {
                    // The entry imitates a 200 JSON response whose Url is the real request path,
                    // while being keyed by CACHE_URL_ALBUMS. The expiry of 86400.0 * 20 seconds is
                    // 1,728,000 seconds, which is 20 days.
                    cache.Store(new CachedResponseEntry
                    {
                        Data = Encoding.UTF8.GetBytes(remoteEntry),
                        StatusCode = 200,
                        Url = NtHelperConstants.Path_albums_list,
                        ContentType = BaseConstants.CONTENT_TYPE_JSON
                    }, CACHE_URL_ALBUMS, CacheExpiry.Seconds(86400.0 * 20));
                }
            }
            // Called whether or not the request succeeded, so this callback must accept null or a
            // record carrying a non-zero code.
            onRemoteResult(remoteResult);
        }

        /// <summary>
        /// Same read-then-refresh as Query_AlbumsListWithCache, but both results are returned
        /// together after the network call instead of the cached one being reported early.
        /// </summary>
        public static async Task<(NtHelperRecord.Query_AlbumsList_RES cacheResult, NtHelperRecord.Query_AlbumsList_RES remoteResult)> Query_AlbumsListCached()
        {
            var cache = RequestCacheStorage.Shared;
            var cachedEntry = cache.Get(CACHE_URL_ALBUMS);
            // Stays null on a cache miss. The returned pair can therefore be (null, record),
            // (record, null), (null, null) or two records.
            NtHelperRecord.Query_AlbumsList_RES cacheResult = null;
            if (cachedEntry?.DataAsString != null)
            {
                cacheResult = Json.ToObjectAsync<NtHelperRecord.Query_AlbumsList_RES>(cachedEntry.DataAsString);
            }

            var remoteResult = await Query_AlbumsList();
            if (remoteResult?.code == 0)
            {
                var remoteEntry = Json.StringifyAsync(remoteResult);
                if (!string.IsNullOrEmpty(remoteEntry))
                {
                    cache.Store(new CachedResponseEntry
                    {
                        Data = Encoding.UTF8.GetBytes(remoteEntry),
                        StatusCode = 200,
                        Url = NtHelperConstants.Path_albums_list,
                        ContentType = BaseConstants.CONTENT_TYPE_JSON
                    }, CACHE_URL_ALBUMS, CacheExpiry.Seconds(86400.0 * 20));
                }
            }
            return (cacheResult, remoteResult);
        }

        /// <summary>
        /// Cache-only read with no network call. It returns null when nothing is stored under
        /// CACHE_URL_ALBUMS.
        /// </summary>
        public static NtHelperRecord.Query_AlbumsList_RES Query_AlbumsListFromCache()
        {
            var cache = RequestCacheStorage.Shared;
            var cachedEntry = cache.Get(CACHE_URL_ALBUMS);

            if (cachedEntry?.DataAsString != null)
            {
                return Json.ToObjectAsync<NtHelperRecord.Query_AlbumsList_RES>(cachedEntry.DataAsString);
            }
            return null;
        }

        /// <summary>
        /// Caches album detail responses separately for each distinct parameter list, and always
        /// refreshes from the network.
        /// </summary>
        public static async Task<(NtHelperRecord.Query_AlbumDetailInfo_RES cacheResult, NtHelperRecord.Query_AlbumDetailInfo_RES remoteResult)> Query_AlbumDetailInfoCached(List<NtHelperRecord.Query_Homepage_Album_Param> album_param_list)
        {
            var cache = RequestCacheStorage.Shared;
            // The key is Path_album_details_get followed by the serialized list. The same albums
            // in a different order, or with any field changed, therefore form a separate entry:
            // the lists [A, B] and [B, A] are cached twice.
            var paramString = Json.StringifyAsync(album_param_list);
            var cacheEntryKey = NtHelperConstants.Path_album_details_get + paramString;
            var cachedEntry = cache.Get(cacheEntryKey);
            NtHelperRecord.Query_AlbumDetailInfo_RES cacheResult = null;

            if (cachedEntry?.DataAsString != null)
            {
                cacheResult = Json.ToObjectAsync<NtHelperRecord.Query_AlbumDetailInfo_RES>(cachedEntry.DataAsString);
            }

            // The network call always happens, even after a cache hit.
            var remoteResult = await Query_AlbumDetailInfo(album_param_list);
            // Only a non-null response with code 0 replaces the cached entry. A failure leaves the
            // old entry as it was.
            if (remoteResult != null && remoteResult.code == 0)
            {
                var remoteEntry = Json.StringifyAsync(remoteResult);
                if (!string.IsNullOrEmpty(remoteEntry))
                {
                    cache.Store(new CachedResponseEntry
                    {
                        Data = Encoding.UTF8.GetBytes(remoteEntry),
                        StatusCode = 200,
                        Url = NtHelperConstants.Path_album_details_get,
                        ContentType = BaseConstants.CONTENT_TYPE_JSON
                    }, cacheEntryKey, CacheExpiry.Seconds(86400.0 * 20));
                }
            }
            return (cacheResult, remoteResult);
        }

        /// <summary>
        /// Cache-only counterpart of Query_AlbumDetailInfoCached. It must build the key exactly as
        /// that method does, so a change to the key format has to be made in both places.
        /// </summary>
        public static NtHelperRecord.Query_AlbumDetailInfo_RES Query_AlbumDetailInfoFromCache(List<NtHelperRecord.Query_Homepage_Album_Param> album_param_list)
        {
            var paramString = Json.StringifyAsync(album_param_list);
            var cacheEntryKey = NtHelperConstants.Path_album_details_get + paramString;

            var cache = RequestCacheStorage.Shared;
            var cachedEntry = cache.Get(cacheEntryKey);

            if (cachedEntry?.DataAsString != null)
            {
                return Json.ToObjectAsync<NtHelperRecord.Query_AlbumDetailInfo_RES>(cachedEntry.DataAsString);
            }
            return null;
        }

        /// <summary>
        /// Caches only the first page of an album listing. Later pages always come from the
        /// network, and their cacheResult is null.
        /// </summary>
        public static async Task<(NtHelperRecord.Albums_RES cacheResult, NtHelperRecord.Albums_RES remoteResult)> Query_AlbumsCached(
            string albumName,
            string albumId,
            string albumType,
            int page,
            int pageSize,
            string sortType = null,
            bool? isAscending = null)
        {
            var cache = RequestCacheStorage.Shared;
            // Key example: albumName "A", albumId "7", albumType "t", page 1 and pageSize 20 give
            // Path_albums + "?albumName=A&albumId=7&albumType=t&page=1&pageSize=20". The values
            // are inserted as-is, without URL encoding.
            var cacheEntryKey = NtHelperConstants.Path_albums +
                                $"?albumName={albumName}&albumId={albumId}&albumType={albumType}&page={page}&pageSize={pageSize}";

            NtHelperRecord.Albums_RES cacheResult = null;

            // Page 1 is the only page that is looked up in the cache.
            if (page == 1)
            {
                var cachedEntry = cache.Get(cacheEntryKey);
                if (cachedEntry?.DataAsString != null)
                {
                    cacheResult = Json.ToObjectAsync<NtHelperRecord.Albums_RES>(cachedEntry.DataAsString);
                }
            }

            // The sort arguments go to Query_Albums, which replaces them with the album's stored
            // sort when either one is missing.
            var remoteResult = await Query_Albums(
                albumName, albumId, albumType, page, pageSize, sortType, isAscending);

            // The result is written back only for page 1 and only when the response code is 0.
            if (page == 1 && remoteResult?.code == 0)
            {
                var remoteEntry = Json.StringifyAsync(remoteResult);
                if (!string.IsNullOrEmpty(remoteEntry))
                {
                    cache.Store(new CachedResponseEntry
                    {
                        Data = Encoding.UTF8.GetBytes(remoteEntry),
                        StatusCode = 200,
                        Url = NtHelperConstants.Path_albums,
                        ContentType = BaseConstants.CONTENT_TYPE_JSON
                    }, cacheEntryKey, CacheExpiry.Seconds(86400.0 * 20));
                }
            }

            return (cacheResult, remoteResult);
        }

        /// <summary>
        /// Generic first-page cache for media library lists. The caller supplies the network call
        /// and a key prefix, and this method adds the cache read and write around it.
        /// </summary>
        public static async Task<(EmbyRecord.MediaLibraryInfo cacheResult, EmbyRecord.MediaLibraryInfo remoteResult)> GetMediaLibraryListCached(
            string cacheKeyId,
            int startIndex,
            int limit,
            Func<Task<EmbyRecord.MediaLibraryInfo>> networkCall)
        {
            var cache = RequestCacheStorage.Shared;
            // Key example: cacheKeyId "lib", startIndex 0 and limit 50 give "lib_0_50"; a
            // different limit makes a different entry.
            var cacheEntryKey = $"{cacheKeyId}_{startIndex}_{limit}";

            EmbyRecord.MediaLibraryInfo cacheResult = null;

            // Only startIndex 0 is read from or written to the cache. Any other offset returns a
            // null cacheResult.
            if (startIndex == 0)
            {
                CachedResponseEntry cachedEntry = cache.Get(cacheEntryKey);
                if (cachedEntry?.DataAsString != null)
                {
                    cacheResult = Json.ToObjectAsync<EmbyRecord.MediaLibraryInfo>(cachedEntry.DataAsString);
                }
            }

            // Exceptions thrown by networkCall propagate to the caller, because nothing in this
            // method catches them.
            var remoteResult = await networkCall();

            // 如果是首页，并且数据有效，则更新缓存
            if (startIndex == 0 && remoteResult != null)
            {
                // There is no code-field check here: any non-null result is stored. The entry's
                // Url is always EmbyConstants.Path_mediaLibraryApi_list, whichever networkCall
                // produced the data.
                string remoteEntry = Json.StringifyAsync(remoteResult);
                if (!string.IsNullOrEmpty(remoteEntry))
                {
                    var newCacheEntry = new CachedResponseEntry
                    {
                        Data = Encoding.UTF8.GetBytes(remoteEntry),
                        StatusCode = (int)System.Net.HttpStatusCode.OK,
                        Url = EmbyConstants.Path_mediaLibraryApi_list,
                        ContentType = BaseConstants.CONTENT_TYPE_JSON
                    };
                    cache.Store(
                        newCacheEntry,
                        cacheEntryKey,
                        CacheExpiry.Seconds(86400.0 * 20));
                }
            }

            return (cacheResult, remoteResult);
        }

        /// <summary>
        /// Album page query that fills in the sort settings when the caller leaves them out. It is
        /// async because it may first await that lookup, and it then awaits the callback-backed
        /// Task.
        /// </summary>
        public static async Task<NtHelperRecord.Albums_RES> Query_Albums(
            string albumName,
            string albumId,
            string albumType,
            int page,
            int pageSize,
            string sortType = null,
            bool? isAscending = null)
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.Albums_RES>();

            // If sortType is null or isAscending has no value, both are replaced by the album's
            // stored settings. For example, sortType "name" with isAscending null sends the
            // album's own sort type, not "name". The lookup costs an extra network request for the
            // album list.
            var sortInfo = (sortType, isAscending);
            if (sortType == null || !isAscending.HasValue)
            {
                var albumSortInfo = await GetAlbumSortTypeByAlbumId(albumId);
                sortInfo = (albumSortInfo.sortType, albumSortInfo.isAscending);
            }

            // A flat, compact JSON body. A null albumName, albumId, albumType or sortType is
            // written as JSON null.
            var requestBody = new JObject
            {
                [NtHelperConstants.REQ_PARAM_ALBUM_NAME] = albumName,
                [NtHelperConstants.REQ_PARAM_ALBUM_ID] = albumId,
                [NtHelperConstants.REQ_PARAM_ALBUM_TPYE] = albumType,
                [NtHelperConstants.REQ_PARAM_PAGE] = page,
                [NtHelperConstants.REQ_PARAM_PAGE_SIZE] = pageSize,
                [NtHelperConstants.REQ_PARAM_SORT_TYPE] = sortInfo.sortType,
                [NtHelperConstants.REQ_PARAM_IS_ASCENDING] = sortInfo.isAscending
            }.ToString(Formatting.None);

            // Sent with Method_GET, carrying the JSON body built above.
            var reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_albums,
                new Dictionary<string, string>(),
                requestBody
            );
            
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.Albums_RES>(body);
                taskCompletionSource.SetResult(result);
            }));
            // Completes with the parsed page, or with null when the native code is non-zero.
            return await taskCompletionSource.Task;
        }

        /// <summary>
        /// tmdbId is appended directly to Path_movies, so the id becomes part of the path. The body
        /// is the empty JSON object "{}".
        /// </summary>
        public static Task<NtHelperRecord.Movies_Detail_RES> Query_MoviesDetails(string tmdbId)
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.Movies_Detail_RES>();

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_movies + tmdbId,
                new Dictionary<string, string>(),
                JsonSerializer.Serialize(new Dictionary<string, string>())
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.Movies_Detail_RES>(body);
                taskCompletionSource.SetResult(result);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// TV-series counterpart of Query_MoviesDetails: tmdbId is appended to Path_tvseries, and
        /// an empty JSON object is sent as the body.
        /// </summary>
        public static Task<NtHelperRecord.TVSeries_Detail_RES> Query_TVSeriesDetails(string tmdbId)
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.TVSeries_Detail_RES>();

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_tvseries + tmdbId,
                new Dictionary<string, string>(),
                JsonSerializer.Serialize(new Dictionary<string, string>())
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.TVSeries_Detail_RES>(body);
                taskCompletionSource.SetResult(result);
            }));
            return taskCompletionSource.Task;
        }
        /// <summary>
        /// Season episode lists are parsed into the same TVSeries_Detail_RES type that
        /// Query_TVSeriesDetails uses.
        /// </summary>
        public static Task<NtHelperRecord.TVSeries_Detail_RES> Query_TVSeriesSeasonEpisodeList(string tmdbId, int season_number)
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.TVSeries_Detail_RES>();

            // The path is Path_tvseries + tmdbId + Path_season. The season number travels in the
            // body as a string, so season 2 is sent as "2" under REQ_PARAM_SEASON_NUMBER.
            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_tvseries + tmdbId + NtHelperConstants.Path_season,
                new Dictionary<string, string>(),
                JsonSerializer.Serialize(new Dictionary<string, string>() { { NtHelperConstants.REQ_PARAM_SEASON_NUMBER, season_number.ToString() } })
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.TVSeries_Detail_RES>(body);
                taskCompletionSource.SetResult(result);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Video search with paging and a media-type filter, sent as a POST.
        /// </summary>
        public static Task<NtHelperRecord.Search_Video_RES> Query_SearchVideo(string searchText, int page, int pageSize, int[] mediaTypeList)
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.Search_Video_RES>();

            // The body holds the search text, page, page size and the media types as a JSON array;
            // an empty array is sent as [].
            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.method_post,
                NtHelperConstants.Path_search_video,
                new Dictionary<string, string>(),
                new JObject
                {
                    [NtHelperConstants.REQ_PARAM_SEARCH_TEXT] = searchText,
                    [NtHelperConstants.REQ_PARAM_PAGE] = page,
                    [NtHelperConstants.REQ_PARAM_PAGE_SIZE] = pageSize,
                    [NtHelperConstants.REQ_PARAM_MEDIA_TYPE_LIST] = JArray.FromObject(mediaTypeList)
                }.ToString(Formatting.None)
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.Search_Video_RES>(body);
                taskCompletionSource.SetResult(result);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Fetches all drive tokens. On success it also stores the raw body under
        /// CACHE_URL_DRIVE_TOKEN for Query_DriveAllTokensFromCache.
        /// </summary>
        public static Task<NtHelperRecord.GetDriveAllTokens_RES> Query_DriveAllTokens()
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.GetDriveAllTokens_RES>();
            var formData = new Dictionary<string, string>();

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_drive_token_get,
                new Dictionary<string, string>(),
                JsonSerializer.Serialize(formData)
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.GetDriveAllTokens_RES>(body);
                // The cache write happens inside the callback before SetResult, so the store call
                // has already returned by the time the Task completes.
                if (result != null && result.code == 0)
                {
                    // The try/catch keeps a cache failure from skipping SetResult. Without it the
                    // exception would leave the callback early and the Task would never complete.
                    try
                    {
                        var cacheEntry = new CachedResponseEntry
                        {
                            Data = Encoding.UTF8.GetBytes(body),
                            StatusCode = 200,
                            Url = NtHelperConstants.Path_drive_token_get,
                            ContentType = BaseConstants.CONTENT_TYPE_JSON
                        };
                        // Unlike the album methods, this stores the raw response body rather than
                        // a re-serialized record. The expiry is 86400 × 20 seconds, which is 20
                        // days.
                        RequestCacheStorage.Shared.Store(cacheEntry, CACHE_URL_DRIVE_TOKEN, CacheExpiry.Seconds(86400.0 * 20));
                    }
                    catch (Exception ex)
                    {
                        LogService.Log("driveToken缓存异常：" + ex.Message, NtHelperConstants.Function_drive_token_get, BaseConstants.TOAST_NAME, 824);
                    }
                }
                // Completes with the parsed record even when its code is non-zero; only the cache
                // write depends on code 0.
                taskCompletionSource.SetResult(result);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Cache-only read of the last stored token list, with no network call. It returns null
        /// when no string data is stored.
        /// </summary>
        public static NtHelperRecord.GetDriveAllTokens_RES Query_DriveAllTokensFromCache()
        {
            var cache = RequestCacheStorage.Shared;
            var cachedEntry = cache.Get(CACHE_URL_DRIVE_TOKEN);

            if (cachedEntry?.DataAsString != null)
            {
                return Json.ToObjectAsync<NtHelperRecord.GetDriveAllTokens_RES>(cachedEntry.DataAsString);
            }
            return null;
        }

        /// <summary>
        /// The path is Path_drive_token + driveType + Path_save, so driveType selects the endpoint.
        /// saveContent is sent as the POST body unchanged.
        /// </summary>
        public static Task<NtHelperRecord.SaveDriveToken_RES> Save_DriveToken(string driveType, string saveContent)
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.SaveDriveToken_RES>();

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.method_post,
                NtHelperConstants.Path_drive_token + driveType + NtHelperConstants.Path_save,
                new Dictionary<string, string>(),
                saveContent
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.SaveDriveToken_RES>(body);
                taskCompletionSource.SetResult(result);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Serializes with System.Text.Json and WhenWritingNull, so null properties of the request
        /// are left out rather than sent as null.
        /// </summary>
        public static Task<SubtitleMatch_RES> Query_SubtitleMatch(SubtitleMatch_REQ req)
        {
            var task = new TaskCompletionSource<SubtitleMatch_RES>();
            var json = System.Text.Json.JsonSerializer.Serialize(req, new System.Text.Json.JsonSerializerOptions()
            {
                DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull //忽略为 null 的字段
            });
            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.method_post,
                NtHelperConstants.Path_subtitle_match,
                new Dictionary<string, string>(),
                json
            );

            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                // On a non-zero code it writes a log line with that code before completing with
                // null.
                if (code != 0) {
                    LogService.Log($"字幕匹配请求失败，错误码：{code}，Body：{task_id}", NtHelperConstants.Function_subtitle_match, BaseConstants.TOAST_NAME, 894);
                    task.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<SubtitleMatch_RES>(body);
                task.SetResult(result);
            }));
            return task.Task;
        }

        /// <summary>
        /// Posts caller-built content and completes with the raw response body, leaving all parsing
        /// to the caller.
        /// </summary>
        public static Task<string> Query_M189DiskInfo(string saveContent)
        {
            var taskCompletionSource = new TaskCompletionSource<string>();

            // 注意：这里使用 Path_M189_disk，因为天翼云只用了这个API做转发
            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.method_post,
                NtHelperConstants.Path_M189_disk,
                new Dictionary<string, string>(),
                saveContent
            );

            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                taskCompletionSource.SetResult(body);
            }));

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Generic pass-through: the caller chooses the HTTP method and the suffix appended to
        /// Path_wopan, and parameters, an empty string by default, becomes the body. A failure is
        /// logged with the api path, code and task id, then completes with null.
        /// </summary>
        public static Task<string> Query_WopanApi(string method, string apiPath, string parameters = "")
        {
            var taskCompletionSource = new TaskCompletionSource<string>();

            RequestInfo reqInfo = new RequestInfo(
                method,
                NtHelperConstants.Path_wopan + apiPath,
                new Dictionary<string, string>(),
                parameters
            );

            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    LogService.Log($"沃盘接口请求失败，接口：{apiPath}，错误码：{code}，TaskId：{task_id}", NtHelperConstants.Function_wopan_api, BaseConstants.TOAST_NAME, 947);
                    taskCompletionSource.SetResult(null);
                    return;
                }
                taskCompletionSource.SetResult(body);
            }));

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Resolves a file id to catalog details through Query_M139Forwarding, using a hand-built
        /// body with param_limit unquoted and fileId in quotes. It returns null for an empty reply
        /// or any missing or mistyped field, and (code, "", "", "") when data.code is non-zero. It
        /// returns (resultCode, "", "", null) when the result code is non-zero, and otherwise
        /// values read from the first content item.
        /// </summary>
        public static async Task<(int success, string categoryId, string disk, string contentinfoList)?> Query_M139DiskFileContentInfo(JObject headers, string fileId)
        {
            // 1. 构建请求参数
            string createData = $"{{\"req\":{NtHelperConstants.param_limit},\"rest\":\"{fileId}\"}}";

            // 2. 发起请求
            string responseStr = await Query_M139Forwarding(NtHelperConstants.method_post, NtHelperConstants.Path_M139_file_path_get, headers, createData);

            // Query_M139Forwarding gives null on a transport failure, so that case lands here
            // together with an empty body.
            if (string.IsNullOrEmpty(responseStr))
            {
                LogService.Log($"API返回空数据！FileID：{fileId}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 980);
                return null;
            }

            // JObject.Parse throws on text that is not a JSON object, and this method does not
            // catch it, so the exception reaches the awaiting caller.
            JObject jsonObj = JObject.Parse(responseStr);
            if (jsonObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 987);
                return null;
            }

            // Outer envelope: field_code and field_data must both exist, and the outer code must
            // be 0, or the method returns null.
            if (!jsonObj.TryGetValue(NtHelperConstants.field_code, out var successToken) || !jsonObj.TryGetValue(NtHelperConstants.field_data, out var dataToken))
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 992);
                return null;
            }

            int success = successToken.Value<int>();
            if (success != 0)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 998);
                return null;
            }

            var dataObj = dataToken.Value<JObject>();
            if (dataObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1004);
                return null;
            }

            // The data object repeats the same code-and-data shape one level down.
            if (!dataObj.TryGetValue(NtHelperConstants.field_code, out var codeToken) || !dataObj.TryGetValue(NtHelperConstants.field_data, out var innerDataToken))
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1010);
                return null;
            }

            // A non-zero inner code is the first point that returns a tuple instead of null. This
            // lets callers tell an error reported by the service apart from a malformed reply.
            int innerCode = codeToken.Value<int>();
            if (innerCode != 0)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1016);
                return (innerCode, string.Empty, string.Empty, string.Empty);
            }

            var innerDataObj = innerDataToken.Value<JObject>();
            if (innerDataObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1022);
                return null;
            }

            // Under the inner data, field_result holds the object that carries resultCode and the
            // catalog list.
            if (innerDataObj.TryGetValue(NtHelperConstants.field_result, out var contentInfoListToken) == false)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1028);
                return null;
            }

            var contentInfoListObj = contentInfoListToken.Value<JObject>();
            if (contentInfoListObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1034);
                return null;
            }

            if (!contentInfoListObj.TryGetValue(NtHelperConstants.field_resultCode, out var resultCodeToken))
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1040);
                return null;
            }

            // A non-zero resultCode returns that code with null as the last item, unlike the empty
            // string used for the inner-code case above.
            int resultCode = resultCodeToken.Value<int>();
            if (resultCode != 0)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1046);
                return (resultCode, string.Empty, string.Empty, null);
            }

            if (!contentInfoListObj.TryGetValue(NtHelperConstants.field_catalogList, out var catalogListToken))
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1051);
                return null;
            }

            var catalogListObj = catalogListToken.Value<JObject>();
            if (catalogListObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1057);
                return null;
            }

            // A missing catalogInfo returns (resultCode, "", "", null). resultCode is always 0 at
            // this point because non-zero values already returned, so the caller receives (0, "",
            // "", null), which carries the success code with empty values.
            if (catalogListObj.TryGetValue(NtHelperConstants.field_catalogInfo, out var catalogInfoToken) == false)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1063);
                return (resultCode, string.Empty, string.Empty, null);
            }

            var catalogObj = catalogInfoToken.Value<JObject>();
            if (catalogObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1069);
                return null;
            }

            if (!catalogObj.TryGetValue(NtHelperConstants.field_totalCount, out var totalCountToken))
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1075);
                return null;
            }

            // A totalCount below 1, for example 0, yields null, and so does an empty
            // contentInfoItems array below.
            if (totalCountToken.Value<int>() < 1)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1081);
                return null;
            }

            if (!catalogObj.TryGetValue(NtHelperConstants.field_contentInfoItems, out var contentInfoItemsToken))
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1087);
                return null;
            }

            var contentInfoItemsObj = contentInfoItemsToken.Value<JArray>();
            if (contentInfoItemsObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1093);
                return null;
            }

            if (contentInfoItemsObj.Count < 1)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1098);
                return null;
            }

            // Only the first content item is read; any further items are ignored.
            var innerCatalogObj = contentInfoItemsObj[0].Value<JObject>();
            if (innerCatalogObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1105);
                return null;
            }

            // Both the catalogId and contentName keys must be present. A catalogId whose value is
            // JSON null becomes "", while a null contentName ends the method with null.
            if (innerCatalogObj.TryGetValue(NtHelperConstants.field_catalogId, out var innerCatalogIdToken) == false || innerCatalogObj.TryGetValue(NtHelperConstants.field_contentName, out var innerContentIdToken) == false)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1111);
                return null;
            }

            string retCatalogId = innerCatalogIdToken.Value<string>() ?? string.Empty;
            string retContentId = innerContentIdToken.Value<string>();
            if (retContentId == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_path_get, BaseConstants.TOAST_NAME, 1120);
                return null;
            }

            // groupName is optional: if it is absent or null, the last tuple item stays null.
            string? retGroupName = null;
            if (innerCatalogObj.TryGetValue(NtHelperConstants.field_groupName, out var retGroupNameToken))
            {
                retGroupName = retGroupNameToken.Value<string>();
            }

            // The tuple's item names differ from what they hold: categoryId receives catalogId,
            // disk receives contentName, and contentinfoList receives groupName.
            return (0, retCatalogId, retContentId, retGroupName);
        }

        /// <summary>
        /// Lists a range of entries in a category through Query_M139Forwarding. It returns null on
        /// a transport failure or malformed JSON, and (code, false, empty list) when the inner code
        /// or resultCode is non-zero. Otherwise it returns (0, isCategory flag, entries as fileId,
        /// fileName, diskSize).
        /// </summary>
        public static async Task<(int, bool isCategory, List<(string fileId, string fileName, string diskSize)>)?> Query_M139DiskFileDiskInfo(JObject headers, string categoryId, int fileType, int startNumber, int endNumber)
        {
            // Hand-built body: categoryId in quotes, fileType, startNumber and endNumber as bare
            // numbers, fixed orderBy 1 and orderDirection 1, and objectId null. For example,
            // categoryId "c1", fileType 0 and range 1 to 100 produce
            // "categoryId":"c1","fileType":0 and "startNumber":1,"endNumber":100.
            string createData = $"{{\"obj\":{{\"categoryId\":\"{categoryId}\",\"fileType\":{fileType}}},\"orderBy\":1,\"orderDirection\":1,\"startNumber\":{startNumber},\"endNumber\":{endNumber},\"objectId\":null}}";

            string responseStr = await Query_M139Forwarding(NtHelperConstants.method_post, NtHelperConstants.Path_M139_file_list, headers, createData);

            if (string.IsNullOrEmpty(responseStr))
            {
                LogService.Log($"返回空数据！categoryID：{categoryId}，startNumber：{startNumber}，endNumber：{endNumber}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1163);
                return null;
            }

            JObject jsonObj = JObject.Parse(responseStr);

            if (jsonObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1170);
                return null;
            }

            // Same two-level code-and-data envelope check as Query_M139DiskFileContentInfo, and
            // the outer code must be 0.
            if (!jsonObj.TryGetValue(NtHelperConstants.field_code, out var successToken) || !jsonObj.TryGetValue(NtHelperConstants.field_data, out var dataToken))
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1175);
                return null;
            }

            int success = successToken.Value<int>();
            if (success != 0)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1181);
                return null;
            }

            var dataObj = dataToken.Value<JObject>();
            if (dataObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1187);
                return null;
            }

            if (dataObj.TryGetValue(NtHelperConstants.field_code, out var codeToken) == false || dataObj.TryGetValue(NtHelperConstants.field_data, out var innerDataToken) == false)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1193);
                return null;
            }

            int innerCode = codeToken.Value<int>();
            if (innerCode != 0)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1199);
                // A non-zero inner code is reported with isCategory false and an empty list, not
                // with null.
                return (innerCode, false, new List<(string, string, string)>());
            }

            var innerDataObj = innerDataToken.Value<JObject>();
            if (innerDataObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1205);
                return null;
            }

            if (innerDataObj.TryGetValue(NtHelperConstants.field_result, out var getDirResult) == false)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1211);
                return null;
            }

            var getDirResultObj = getDirResult.Value<JObject>();
            if (getDirResultObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1217);
                return null;
            }

            if (getDirResultObj.TryGetValue(NtHelperConstants.field_resultCode, out var resultCodeToken) == false)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1223);
                return null;
            }

            int resultCode = resultCodeToken.Value<int>();
            if (resultCode != 0)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1229);
                return (resultCode, false, new List<(string, string, string)>());
            }

            // The field_guid object carries both byteSize, which sets the isCategory flag, and
            // fileList, which holds the entries.
            if (getDirResultObj.TryGetValue(NtHelperConstants.field_guid, out var guidToken) == false)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1234);
                return null;
            }

            var guidObj = guidToken.Value<JObject>();
            if (guidObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1240);
                return null;
            }

            if (guidObj.TryGetValue(NtHelperConstants.field_byteSize, out var byteSizeToken) == false)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1246);
                return null;
            }

            // byteSize is read as text: a numeric value is converted to its string form, while a
            // JSON null ends the method with null.
            string byteSize = byteSizeToken.Value<string>();
            if (byteSize == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1252);
                return null;
            }

            if (guidObj.TryGetValue(NtHelperConstants.field_fileList, out var fileListToken) == false)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1258);
                return null;
            }

            var fileListObj = fileListToken.Value<JObject>();
            if (fileListObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1264);
                return null;
            }

            // totalCount only has to be present; its value is not compared with the number of
            // entries returned.
            if (fileListObj.TryGetValue(NtHelperConstants.field_totalCount, out var totalCountToken) == false)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1270);
                return null;
            }

            if (fileListObj.TryGetValue(NtHelperConstants.field_getItemResult, out var getItemResult) == false)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1276);
                return null;
            }

            // getItemResult must be an array. Its elements are then filtered one by one instead of
            // failing the whole call.
            var getItemResultArr = getItemResult.Value<JArray>();
            if (getItemResultArr == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_file_list, BaseConstants.TOAST_NAME, 1282);
                return null;
            }

            List<(string fileId, string fileName, string diskSize)> fileInfoList = new List<(string, string, string)>();
            foreach (var fileItem in getItemResultArr)
            {
                var fileItemObj = fileItem.Value<JObject>();
                if (fileItemObj == null)
                {
                    continue;
                }

                // Elements without a contentID key are skipped silently, like non-object elements
                // above and entries that lack contentName or contentSize.
                if (fileItemObj.TryGetValue(NtHelperConstants.field_contentID, out var contentIDToken))
                {
                    if (fileItemObj.TryGetValue(NtHelperConstants.field_contentName, out var contentNameToken) == false)
                    {
                        continue;
                    }

                    if (fileItemObj.TryGetValue(NtHelperConstants.field_contentSize, out var contentSizeToken) == false)
                    {
                        continue;
                    }

                    string contentID = contentIDToken.Value<string>();
                    string? contentName = contentNameToken.Value<string>();
                    string? contentSize = contentSizeToken.Value<string>();

                    // All three values must be non-empty. An entry with contentSize "" is dropped,
                    // but the rest of the page is still returned.
                    if (string.IsNullOrEmpty(contentID) || string.IsNullOrEmpty(contentName) || string.IsNullOrEmpty(contentSize))
                    {
                        continue;
                    }

                    fileInfoList.Add((contentID, contentName, contentSize));
                }
            }

            // isCategory is true exactly when byteSize equals NtHelperConstants.false_str under
            // string.Equals, which is ordinal and case-sensitive.
            return (0, byteSize.Equals(NtHelperConstants.false_str), fileInfoList);
        }

        /// <summary>
        /// Gets a download URL for one content id through Query_M139Forwarding. The body embeds
        /// M139_account, param_one as accountType, and a one-element uploadContentList holding
        /// contentId. It returns null on a transport failure or malformed JSON, (code, "") for a
        /// non-zero inner code or resultCode, and (0, redirectionUrl) on success.
        /// </summary>
        public static async Task<(int success, string url)?> Query_M139DownloadInfo(JObject headers, string contentId)
        {
            // 1. 构建请求体
            string createData = $"{{\"commonAccountInfo\":{{\"account\":\"{NtHelperConstants.M139_account}\",\"accountType\":{NtHelperConstants.param_one}}},\"uploadContentList\":[{{\"contentId\":\"{contentId}\"}}]}}";

            // 2. 发起转发请求
            string responseStr = await Query_M139Forwarding(NtHelperConstants.method_post, NtHelperConstants.Path_M139_download, headers, createData);

            // 2.5 网络请求失败
            if (string.IsNullOrEmpty(responseStr))
            {
                LogService.Log($"API返回空数据！FileID：{contentId}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1331);
                return null;
            }

            // Parse exceptions propagate here just as in the other two M139 readers.
            JObject jsonObj = JObject.Parse(responseStr);

            if (jsonObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1338);
                return null;
            }

            if (!jsonObj.TryGetValue(NtHelperConstants.field_code, out var successToken) || !jsonObj.TryGetValue(NtHelperConstants.field_data, out var dataToken))
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1343);
                return null;
            }

            int success = successToken.Value<int>();
            if (success != 0)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1349);
                return null;
            }

            var dataObj = dataToken.Value<JObject>();
            if (dataObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1355);
                return null;
            }

            if (!dataObj.TryGetValue(NtHelperConstants.field_code, out var codeToken) || !dataObj.TryGetValue(NtHelperConstants.field_data, out var innerDataToken))
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1361);
                return null;
            }

            // On the second envelope level, a non-zero code yields (code, "") rather than null.
            int innerCode = codeToken.Value<int>();
            if (innerCode != 0)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1367);
                return (innerCode, string.Empty);
            }

            var innerDataObj = innerDataToken.Value<JObject>();
            if (innerDataObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1373);
                return null;
            }

            // field_result holds resultCode and redirectionUrl side by side.
            if (!innerDataObj.TryGetValue(NtHelperConstants.field_result, out var uploadResultToken))
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1379);
                return null;
            }

            var uploadResultObj = uploadResultToken.Value<JObject>();
            if (uploadResultObj == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1385);
                return null;
            }

            if (!uploadResultObj.TryGetValue(NtHelperConstants.field_resultCode, out var resultCodeToken))
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1391);
                return null;
            }

            int resultCode = resultCodeToken.Value<int>();
            if (resultCode != 0)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1397);
                return (resultCode, string.Empty);
            }

            if (!uploadResultObj.TryGetValue(NtHelperConstants.field_redirectionUrl, out var redirectionUrlToken))
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1402);
                return null;
            }

            // A present but null redirectionUrl ends the method with null, while an empty string
            // passes through as (0, "").
            string redirectionUrl = redirectionUrlToken.Value<string>();
            if (redirectionUrl == null)
            {
                LogService.Log($"{BaseConstants.failed_parse_json_log}{responseStr}", NtHelperConstants.Function_download_get, BaseConstants.TOAST_NAME, 1408);
                return null;
            }

            return (0, redirectionUrl);
        }

        // Query_M139Forwarding 方法
        public static Task<string> Query_M139Forwarding(string method, string path, JObject headers, string body)
        {
            // Shared transport for the three M139 readers. It posts one JSON object to
            // Path_forward_m139 and completes with the raw response body, or with null on a
            // non-zero native code.
            var taskCompletionSource = new TaskCompletionSource<string>();

            JObject jsonNode = new JObject();
            // headers is embedded as a nested JSON object, whereas body is stored as a string
            // value. The JSON text of body is therefore sent escaped inside the outer object
            // rather than as nested JSON.
            jsonNode[NtHelperConstants.REQ_PARAM_M139_METHOD] = method;
            jsonNode[NtHelperConstants.REQ_PARAM_M139_PATH] = path;
            jsonNode[NtHelperConstants.REQ_PARAM_M139_HEADERS] = headers;
            jsonNode[NtHelperConstants.REQ_PARAM_M139_BODY] = body;
            string jsonString = jsonNode.ToString(Formatting.None);
            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.method_post,
                NtHelperConstants.Path_forward_m139,
                new Dictionary<string, string>(),
                jsonString
            );
            // Inside this callback, body names the response text, not the request body parameter
            // of the method.
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                taskCompletionSource.SetResult(body);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// The four sort-rule queries share one shape and one result type, Query_EmbySortRule_RES.
        /// Each sends a GET whose JSON body holds the user id under a server-specific key, plus the
        /// item id and collection type. Only that key and the request path differ between them.
        /// </summary>
        public static Task<NtHelperRecord.Query_EmbySortRule_RES> Query_EmbySortRule(string embyUserId, string itemId, string collectionType)
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.Query_EmbySortRule_RES>();

            // 构造请求体
            Dictionary<string, string> reqBodyJson = new Dictionary<string, string>()
            {
                { NtHelperConstants.REQ_PARAM_EMBY_USER_ID, embyUserId },
                { NtHelperConstants.REQ_PARAM_ITEM_ID, itemId },
                { NtHelperConstants.REQ_PARAM_COLLECTION_TYPE, collectionType },
            };
            string jsonContent = JsonSerializer.Serialize(reqBodyJson);

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_emby_list_rule_get,        // 请求路径 
                new Dictionary<string, string>(),
                jsonContent      // JSON 请求体
            );

            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.Query_EmbySortRule_RES>(body);
                taskCompletionSource.SetResult(result);
            }));

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Jellyfin variant: REQ_PARAM_JELLYFIN_USER_ID and Path_jellyfin_list_rule_get, with
        /// identical parsing.
        /// </summary>
        public static Task<NtHelperRecord.Query_EmbySortRule_RES> Query_JellyfinSortRule(string jellyfinUserId, string itemId, string collectionType)
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.Query_EmbySortRule_RES>();

            // 构造请求体
            Dictionary<string, string> reqBodyJson = new Dictionary<string, string>()
            {
                { NtHelperConstants.REQ_PARAM_JELLYFIN_USER_ID, jellyfinUserId },
                { NtHelperConstants.REQ_PARAM_ITEM_ID, itemId },
                { NtHelperConstants.REQ_PARAM_COLLECTION_TYPE, collectionType },
            };
            string jsonContent = JsonSerializer.Serialize(reqBodyJson);

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_jellyfin_list_rule_get,        // 请求路径 
                new Dictionary<string, string>(),
                jsonContent      // JSON 请求体
            );

            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.Query_EmbySortRule_RES>(body);
                taskCompletionSource.SetResult(result);
            }));

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Fnos variant: REQ_PARAM_FNOS_USER_ID and Path_fnos_list_rule_get, with identical
        /// parsing.
        /// </summary>
        public static Task<NtHelperRecord.Query_EmbySortRule_RES> Query_FnosSortRule(string fnosUserId, string itemId, string collectionType)
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.Query_EmbySortRule_RES>();

            // 构造请求体
            Dictionary<string, string> reqBodyJson = new Dictionary<string, string>()
            {
                { NtHelperConstants.REQ_PARAM_FNOS_USER_ID, fnosUserId },
                { NtHelperConstants.REQ_PARAM_ITEM_ID, itemId },
                { NtHelperConstants.REQ_PARAM_COLLECTION_TYPE, collectionType },
            };
            string jsonContent = JsonSerializer.Serialize(reqBodyJson);

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_fnos_list_rule_get,        // 请求路径 
                new Dictionary<string, string>(),
                jsonContent      // JSON 请求体
            );

            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.Query_EmbySortRule_RES>(body);
                taskCompletionSource.SetResult(result);
            }));

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Zspace variant: REQ_PARAM_ZSPACE_USER_ID and Path_zspace_list_rule_get, with identical
        /// parsing.
        /// </summary>
        public static Task<NtHelperRecord.Query_EmbySortRule_RES> Query_ZspaceSortRule(string zspaceUserId, string itemId, string collectionType)
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.Query_EmbySortRule_RES>();

            // 构造请求体
            Dictionary<string, string> reqBodyJson = new Dictionary<string, string>()
            {
                { NtHelperConstants.REQ_PARAM_ZSPACE_USER_ID, zspaceUserId },
                { NtHelperConstants.REQ_PARAM_ITEM_ID, itemId },
                { NtHelperConstants.REQ_PARAM_COLLECTION_TYPE, collectionType },
            };
            string jsonContent = JsonSerializer.Serialize(reqBodyJson);

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_zspace_list_rule_get,        // 请求路径 
                new Dictionary<string, string>(),
                jsonContent      // JSON 请求体
            );

            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.Query_EmbySortRule_RES>(body);
                taskCompletionSource.SetResult(result);
            }));

            return taskCompletionSource.Task;
        }


        /// <summary>
        /// Posts a watch record, leaving out optional fields that are empty. It completes with null
        /// unless the response parses and its code is 0.
        /// </summary>
        public static Task<NtHelperRecord.RecordWatched_RES> Save_RecordWatched(NtHelperRecord.RecordWatched_REQ req)
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.RecordWatched_RES>();

            JsonSerializerSettings settings = new JsonSerializerSettings();

            var ignoreFields = new List<string>();

            // Fields are dropped through their serialized alias constants: a null or empty
            // collection_id, a null or empty tmdb_id, and a total_duration of exactly 0. For
            // example, tmdb_id "" with total_duration 0 omits both keys but keeps a set
            // collection_id.
            if (string.IsNullOrEmpty(req.collection_id))
            {
                ignoreFields.Add(NtHelperConstants.FIELD_ALIAS_COLLECTION_ID);
            }

            if (string.IsNullOrEmpty(req.tmdb_id))
            {
                ignoreFields.Add(NtHelperConstants.FIELD_ALIAS_TMDB_ID);
            }

            if (req.total_duration == 0)
            {
                ignoreFields.Add(NtHelperConstants.FIELD_ALIAS_TOTAL_DURATION);
            }

            // A new resolver is built for each call, so each request's ignore list stays separate.
            // A shared resolver would keep the contract built from the first request's list.
            settings = new JsonSerializerSettings()
            {
                ContractResolver = new IgnorePropertiesResolver(ignoreFields)
            };
            // Json.NET is used here rather than System.Text.Json because the property-dropping
            // resolver is a Json.NET contract resolver.
            string json = JsonConvert.SerializeObject(req, settings);

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.method_post,
                NtHelperConstants.Path_record_watched,
                new Dictionary<string, string>(),
                json
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.RecordWatched_RES>(body);
                // result?.code != 0 is also true when parsing produced null. An unparsable body, a
                // failure code and a transport failure therefore all complete with null.
                if (result?.code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                taskCompletionSource.SetResult(result);
            }));
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Starts a forced update through the update service. The result callback is the no-op
        /// OnForceUpdate, so the outcome is never reported to the caller.
        /// </summary>
        public static void ForceUpdate()
        {
            UpdateService.StartUpdate(UpdateType.UpdateTypeForceUpdate, new StartUpdateResultCallback(OnForceUpdate));
        }

        /// <summary>
        /// Forwards to MiscService.CrashForTest without any guard of its own.
        /// </summary>
        public static void CrashForTest()
        {
            MiscService.CrashForTest();
        }

        /// <summary>
        /// Feedback-token query in the GetConfig pattern; it yields null on a transport failure.
        /// </summary>
        public static Task<NtHelperRecord.GetFeedbackToken_RES> Query_GetFeedbackToken()
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.GetFeedbackToken_RES>();

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_get_feedback_token,
                new Dictionary<string, string>(),
                BaseConstants.DICTIONARY_JSON
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.GetFeedbackToken_RES>(body);
                taskCompletionSource.SetResult(result);
            }));

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Update-configuration query in the same pattern; it yields null on a transport failure.
        /// </summary>
        public static Task<NtHelperRecord.UpdateConfig_RES> Query_GetUpdateConfig()
        {
            var taskCompletionSource = new TaskCompletionSource<NtHelperRecord.UpdateConfig_RES>();

            RequestInfo reqInfo = new RequestInfo(
                NtHelperConstants.Method_GET,
                NtHelperConstants.Path_get_update_url,
                new Dictionary<string, string>(),
                BaseConstants.DICTIONARY_JSON
            );
            RequestService.Request(reqInfo, new RequestResultCallback((int code, string task_id, string header, string body) =>
            {
                if (code != 0)
                {
                    taskCompletionSource.SetResult(null);
                    return;
                }
                var result = Json.ToObjectAsync<NtHelperRecord.UpdateConfig_RES>(body);
                taskCompletionSource.SetResult(result);
            }));

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// The four system-info getters ask Engine for the misc service on each call instead of
        /// using the MiscService field.
        /// </summary>
        public static string GetDeviceId()
        {
            return Engine.GetMiscService().GetDeviceId();
        }

        public static string GetSystemLanguage()
        {
            return Engine.GetMiscService().GetSystemLanguage();
        }

        public static string GetSystemVersion()
        {
            return Engine.GetMiscService().GetSystemVersion();
        }

        public static string GetScreenSize()
        {
            return Engine.GetMiscService().GetScreenSize();
        }
    }
}
