using System.Reflection;
using System.Runtime.CompilerServices;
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
