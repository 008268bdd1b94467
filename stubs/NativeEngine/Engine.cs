// Stand-in for the native C++ engine behind clr.wrapper (001_djinni/src/djinni/clw.cs), which is
// not rebuilt. Its services do plain local work so that the app's engine start runs:
// - Log writes lines to files under the log path;
// - Misc answers from this machine and keeps misc data in a JSON file under the data path;
// - Network reports status from System.Net.NetworkInformation;
// - Request sends RequestInfo over HTTP to the backend host named by the EVTAVO_BACKEND_HOST
//   environment variable or by the file backend-host.txt in the data path, and answers an error
//   code when neither is set;
// - Update and DataReport answer through their callbacks, or into the log.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using clr.wrapper;
using NativeInterop;

namespace nt
{
    /// <summary>
    /// Error codes that the stand-in answers through the callbacks. Zero is success.
    /// </summary>
    internal static class ErrorCode
    {
        internal const int NotFound = 1;
        internal const int IoError = 2;
        internal const int NoHost = -2;
        internal const int Transport = -1;
        internal const int Unsupported = -3;
    }

    internal sealed class Engine
    {
        internal static readonly Engine Instance = new Engine();

        internal readonly LogService Log = new LogService();
        internal readonly MiscService Misc = new MiscService();
        internal readonly NetworkService Network = new NetworkService();
        internal readonly RequestService Request = new RequestService();
        internal readonly UpdateService Update = new UpdateService();
        internal readonly DataReportService DataReport;
        private GlobalAdapterHandleRaw _adapter;

        private Engine()
        {
            DataReport = new DataReportService(Log);
        }

        internal bool Init(InitConfig config, GlobalAdapterHandleRaw adapter)
        {
            _adapter = adapter;
            Log.ReinitLog(config.LogPath, config.LogCachePath);
            Misc.Init(config);
            Request.Init(config);
            Directory.CreateDirectory(config.DataPath);
            Directory.CreateDirectory(config.OtherPath);
            string line = $"engine stand-in started: version {config.Version} ({config.InnerVersion}), server {config.ServerType}";
            Log.Log(line);
            Module1.ConsoleOutput(_adapter, line);
            return true;
        }

        internal void Destroy()
        {
            Log.FlushLog();
            Log.CloseLog();
        }
    }

    internal sealed class LogService
    {
        private readonly object _lock = new object();
        private string _logPath;
        private StreamWriter _log;
        private StreamWriter _play;

        internal void Log(string log) => Write(ref _log, "engine.log", log);

        internal void LogFromPlay(string log) => Write(ref _play, "play.log", log);

        private void Write(ref StreamWriter writer, string fileName, string line)
        {
            lock (_lock)
            {
                if (_logPath == null)
                {
                    return;
                }
                if (writer == null)
                {
                    Directory.CreateDirectory(_logPath);
                    writer = new StreamWriter(new FileStream(Path.Combine(_logPath, fileName), FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
                }
                writer.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{Environment.CurrentManagedThreadId}] {line}");
            }
        }

        internal void FlushLog()
        {
            lock (_lock)
            {
                _log?.Flush();
                _play?.Flush();
            }
        }

        /// <summary>
        /// The files reopen on the next line.
        /// </summary>
        internal void CloseLog()
        {
            lock (_lock)
            {
                _log?.Dispose();
                _play?.Dispose();
                _log = _play = null;
            }
        }

        internal void ReinitLog(string logPath, string logCachePath)
        {
            CloseLog();
            lock (_lock)
            {
                _logPath = logPath;
                Directory.CreateDirectory(logPath);
                Directory.CreateDirectory(logCachePath);
            }
        }

        /// <summary>
        /// The stand-in reports no crashes, so there is nothing to turn off beyond noting it.
        /// </summary>
        internal void DisableSentryReporting() => Log("crash reporting disabled for the next crash");
    }

    internal sealed unsafe class MiscService
    {
        private readonly object _lock = new object();
        private string _dataFile;
        private string _minorVersion;

        internal void Init(InitConfig config)
        {
            _dataFile = Path.Combine(config.DataPath, "misc.json");
            _minorVersion = config.InnerVersion.ToString(CultureInfo.InvariantCulture);
        }

        internal void OpenUrlWithDefaultBrowser(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        internal void CrashForTest()
        {
            Environment.FailFast("CrashForTest");
        }

        /// <summary>
        /// Stable for this machine and user.
        /// </summary>
        internal string GetDeviceId()
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
            return Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
        }

        internal string GetMinorVersion() => _minorVersion;

        internal string GetSystemLanguage() => CultureInfo.CurrentUICulture.Name;

        internal string GetSystemVersion() => Environment.OSVersion.VersionString;

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int index);

        /// <summary>
        /// Width x height of the primary screen; empty where there is no Windows desktop.
        /// </summary>
        internal string GetScreenSize()
        {
            return OperatingSystem.IsWindows() ? $"{GetSystemMetrics(0)}x{GetSystemMetrics(1)}" : string.Empty;
        }

        private Dictionary<string, string> Read()
        {
            return File.Exists(_dataFile)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_dataFile)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        internal void GetMiscData(string key, MiscHandleRaw cb)
        {
            string value;
            bool found;
            lock (_lock)
            {
                found = Read().TryGetValue(key, out value);
            }
            if (found)
            {
                Module1.Answer(cb, 0, string.Empty, value);
            }
            else
            {
                Module1.Answer(cb, ErrorCode.NotFound, "no value for " + key, string.Empty);
            }
        }

        internal void SetMiscData(string key, string value, SetMiscCallbackHandle cb)
        {
            try
            {
                lock (_lock)
                {
                    Dictionary<string, string> data = Read();
                    data[key] = value;
                    Directory.CreateDirectory(Path.GetDirectoryName(_dataFile));
                    File.WriteAllText(_dataFile, JsonSerializer.Serialize(data));
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
            {
                Module1.Answer(cb, ErrorCode.IoError, e.Message);
                return;
            }
            Module1.Answer(cb, 0, string.Empty);
        }
    }

    internal sealed unsafe class NetworkService
    {
        private readonly Dictionary<ulong, NetworkListenerHandle> _listeners = new Dictionary<ulong, NetworkListenerHandle>();
        private ulong _lastId;
        private bool _watching;
        private NetStatusType _status;

        internal ulong AddNetworkServiceListener(NetworkListenerHandle listener)
        {
            lock (_listeners)
            {
                if (!_watching)
                {
                    _watching = true;
                    _status = GetNetworkStatus();
                    NetworkChange.NetworkAvailabilityChanged += (_, _) => OnChanged();
                    NetworkChange.NetworkAddressChanged += (_, _) => OnChanged();
                }
                _listeners[++_lastId] = listener;
                return _lastId;
            }
        }

        internal void RemoveNetworkServiceListener(ulong listenerId)
        {
            lock (_listeners)
            {
                if (_listeners.Remove(listenerId, out NetworkListenerHandle listener))
                {
                    Module1.Release(&listener);
                }
            }
        }

        internal NetStatusType GetNetworkStatus()
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return NetStatusType.NotReachable;
            }
            var up = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up
                            && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                            && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                .ToList();
            if (up.Count == 0)
            {
                return NetStatusType.NotReachable;
            }
            return up.Any(n => n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) ? NetStatusType.Wifi : NetStatusType.Wired;
        }

        private void OnChanged()
        {
            NetStatusType now = GetNetworkStatus();
            lock (_listeners)
            {
                NetStatusType old = _status;
                if (old == now)
                {
                    return;
                }
                _status = now;
                foreach (NetworkListenerHandle listener in _listeners.Values)
                {
                    Module1.Notify(listener, old, now);
                }
            }
        }
    }

    internal sealed class RequestService
    {
        /// <summary>
        /// The setting that names the backend host (scheme, host and port, e.g.
        /// http://127.0.0.1:8080): this environment variable, else this file in the data path.
        /// </summary>
        internal const string HostVariable = "EVTAVO_BACKEND_HOST";
        internal const string HostFile = "backend-host.txt";

        private static readonly HttpClient Http = new HttpClient();
        private string _dataPath;

        internal void Init(InitConfig config)
        {
            _dataPath = config.DataPath;
        }

        private string Host()
        {
            string host = Environment.GetEnvironmentVariable(HostVariable);
            if (string.IsNullOrWhiteSpace(host) && _dataPath != null)
            {
                string file = Path.Combine(_dataPath, HostFile);
                try
                {
                    host = File.Exists(file) ? File.ReadAllText(file) : null;
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    // An unreadable setting counts as none, so a request is still answered.
                    host = null;
                }
            }
            return string.IsNullOrWhiteSpace(host) ? null : host.Trim().TrimEnd('/');
        }

        internal void GetHost(CallbackHandleAno cb)
        {
            Module1.Answer(cb, Host() ?? string.Empty);
        }

        internal void Request(RequestInfo requestInfo, RequestCallbackHolder cb)
        {
            _ = SendAsync(requestInfo, cb);
        }

        private async Task SendAsync(RequestInfo info, RequestCallbackHolder cb)
        {
            string host = Host();
            if (host == null)
            {
                Module1.Answer(cb, ErrorCode.NoHost, "no backend host is set (" + HostVariable + ")", string.Empty, string.Empty);
                return;
            }
            int code;
            string message;
            string body = string.Empty;
            try
            {
                using HttpResponseMessage response = await Http.SendAsync(ToHttp(host, info)).ConfigureAwait(false);
                body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                code = response.IsSuccessStatusCode ? 0 : (int)response.StatusCode;
                message = response.IsSuccessStatusCode ? string.Empty : response.ReasonPhrase ?? string.Empty;
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException || e is InvalidOperationException || e is ArgumentException || e is JsonException)
            {
                code = ErrorCode.Transport;
                message = e.Message;
            }
            Module1.Answer(cb, code, message, string.Empty, body);
        }

        /// <summary>
        /// The parameters are a JSON object: a GET or DELETE carries its members in the query,
        /// other methods send it as the JSON body.
        /// </summary>
        private static HttpRequestMessage ToHttp(string host, RequestInfo info)
        {
            var method = new HttpMethod((info.Method ?? "GET").ToUpperInvariant());
            string url = host + info.Path;
            string parameters = info.Parameters ?? string.Empty;
            bool inQuery = method == HttpMethod.Get || method == HttpMethod.Delete;
            if (inQuery && parameters.TrimStart().StartsWith('{'))
            {
                using JsonDocument json = JsonDocument.Parse(parameters);
                string query = string.Join("&", json.RootElement.EnumerateObject().Select(p =>
                    Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText())));
                if (query.Length > 0)
                {
                    url += (url.Contains('?') ? "&" : "?") + query;
                }
            }
            var request = new HttpRequestMessage(method, url);
            if (!inQuery)
            {
                request.Content = new StringContent(parameters, Encoding.UTF8, "application/json");
            }
            foreach (KeyValuePair<string, string> header in info.Headers ?? new Dictionary<string, string>())
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            return request;
        }
    }

    internal sealed class UpdateService
    {
        /// <summary>
        /// The stand-in has no update packages, so every update answers Unsupported.
        /// </summary>
        internal void StartUpdate(UpdateType updateType, StartUpdateCallbackHandle cb)
        {
            Module1.Answer(cb, ErrorCode.Unsupported, "no update is available for " + updateType);
        }
    }

    /// <summary>
    /// Analytics events are not sent anywhere: while uploading is on they go to the engine log.
    /// </summary>
    internal sealed class DataReportService
    {
        private readonly LogService _log;
        private string _loginId = string.Empty;
        private bool _upload = true;

        internal DataReportService(LogService log)
        {
            _log = log;
        }

        internal void SendEventInfo(UserInfoForDataReport userInfo, string eventName, string jsonInfo)
        {
            if (_upload)
            {
                _log.Log($"event {eventName} user {userInfo?.UserId} ({userInfo?.UserType}) login {_loginId}: {jsonInfo}");
            }
        }

        internal void SetLoginId(string loginId)
        {
            _loginId = loginId ?? string.Empty;
        }

        internal void SetUploadShenceSwitch(bool isUpload)
        {
            _upload = isUpload;
        }
    }
}
