/*
 * Composes a MediaBrowser-scheme identity string from the given token, the app version, a device
 * id, the machine name and a fixed client name, each written as a quoted key-value pair.
 */
using System;
using Evtavo.Helpers;
using XamlBindings;

namespace App.Callbacks;

internal static class ClientTagBuilder
{
    public static string Build(string token)
    {
        var version = AppInfo.GetVersion(out Version _);

        var deviceId = NtHelper.GetDeviceId();

        // Percent-encoded, so a machine named MY PC appears as MY%20PC.
        var escapedDevice = Uri.EscapeDataString(Environment.MachineName);
        var escapedClient = Uri.EscapeDataString("Windows");

        return $"MediaBrowser " +
               $"Token=\"{token}\", " +
               $"Client=\"{escapedClient}\", " +
               $"Device=\"{escapedDevice}\", " +
               $"DeviceId=\"{deviceId}\", " +
               $"Version=\"{version}\"";
    }
}
