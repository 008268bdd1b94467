using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Xunit;

namespace Evtavo.Tests;

/// <summary>
/// The test classes that change process-wide state (the engine stand-in's EVTAVO_BACKEND_HOST,
/// NtHelper's statics, the drive token cache, the response cache, the string pool, the default
/// messenger) run here, one after another and never beside each other.
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public class ProcessStateCollection
{
    public const string Name = "Process-wide state";
}

internal static class TestEnvironment
{
    /// <summary>
    /// LocalApplicationData (the engine folders, the response cache, the skills folder) points at
    /// a fresh folder for the whole run. The folder exists: .NET gives "" for a missing one.
    /// </summary>
    [ModuleInitializer]
    internal static void UseTemporaryAppData()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
    }

    /// <summary>
    /// Paths of the app that reach WinRT (App.GetService reads Application.Current, the resource
    /// loader) fail on Linux, as the app expects. But CsWinRT's first activation leaves a half-made
    /// WinRTModule whose finalizer calls COM and kills the test host. The module is set here without
    /// its COM start and without a finalizer: activations still fail, only without the crash.
    /// </summary>
    [ModuleInitializer]
    internal static void KeepWinRTFromCrashingTheHost()
    {
        var type = typeof(WinRT.IObjectReference).Assembly.GetType("WinRT.WinRTModule")!;
        var module = RuntimeHelpers.GetUninitializedObject(type);
        GC.SuppressFinalize(module);
        type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, module);
    }

    /// <summary>
    /// The string pool's data is hidden, so every slot reads "". EvtavoHttpClient adds its
    /// User-Agent under the pooled header name of slot 1707, and a header named "" throws. A test
    /// that must go through that client gives the slot a test name of its own here, set in the
    /// pool's private CachedStrings by reflection. It is not the real string.
    /// </summary>
    public static void UseTestAgentHeader()
    {
        var cache = (string?[])typeof(global::Resources.StringPool).GetField("CachedStrings", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
        cache[1707] = "X-Test-Agent";
    }
}

/// <summary>
/// A server on a free 127.0.0.1 port for the tests that play one. Until it is disposed it answers
/// every request through Reply (given the request and its body; sent as JSON) and keeps each
/// request it got in Requests.
/// </summary>
internal sealed class LoopbackServer : IDisposable
{
    private readonly HttpListener _listener = new();
    public readonly List<Received> Requests = new();
    public Func<HttpListenerRequest, string, (int Status, string Body)> Reply = (_, _) => (200, "{}");
    public int Port { get; } = FreePort();
    public string Url => $"http://127.0.0.1:{Port}";

    public LoopbackServer()
    {
        _listener.Prefixes.Add(Url + "/");
        _listener.Start();
        _ = Task.Run(ServeAsync);
    }

    /// <summary>A port on 127.0.0.1 that nothing listens on.</summary>
    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>Makes this server the backend that the engine stand-in reaches (EVTAVO_BACKEND_HOST).</summary>
    public LoopbackServer AsBackend()
    {
        Environment.SetEnvironmentVariable("EVTAVO_BACKEND_HOST", Url);
        return this;
    }

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); } catch (Exception) { return; }
            var request = context.Request;
            var body = await new StreamReader(request.InputStream).ReadToEndAsync();
            lock (Requests) Requests.Add(new(request.HttpMethod, request.Url!.PathAndQuery, request.Headers, body));
            var (status, reply) = Reply(request, body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(reply));
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();

    public sealed record Received(string Method, string PathAndQuery, NameValueCollection Headers, string Body);
}
