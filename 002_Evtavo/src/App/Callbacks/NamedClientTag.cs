/*
 * Builds the same MediaBrowser-scheme identity string as the token-only builder, but puts the
 * caller's session id in front as the first quoted pair.
 */
using System;
using Evtavo.Helpers;
using XamlBindings;

namespace App.Callbacks;

internal static class NamedClientTag
{
    public static string Build(string token, string sessionId)
    {
        var version = AppInfo.GetVersion(out Version _);

        var deviceId = NtHelper.GetDeviceId();

        var escapedDevice = Uri.EscapeDataString(Environment.MachineName);
        var escapedClient = Uri.EscapeDataString("Windows");

        // Only Device and Client are percent-encoded; sessionId and token are inserted verbatim.
        return $"MediaBrowser " +
               $"SessionId=\"{sessionId}\", " +
               $"Token=\"{token}\", " +
               $"Client=\"{escapedClient}\", " +
               $"Device=\"{escapedDevice}\", " +
               $"DeviceId=\"{deviceId}\", " +
               $"Version=\"{version}\"";
    }
}
