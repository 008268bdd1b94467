/*
 * Turns a nonzero native result into an exception that holds that value as a CodeKind, with a
 * message from PlayerNative, or a pooled fallback when that message is null.
 */
using System;
using App.Callbacks;

namespace Evtavo.PlayerKit;

public sealed partial class PlayerKitException : Exception
{
    private readonly CodeKind _code;

    internal CodeKind ErrorCode => _code;

    internal PlayerKitException(CodeKind code, string message) : base(message) => _code = code;

    internal static void ThrowIfFailed(int hr)
    {
        // Zero counts as success.
        if (hr == 0) return;
        var message = PlayerNative.L(PlayerNative.a(hr)) ?? Resources.StringPool.RI();
        throw new PlayerKitException((CodeKind)hr, message);
    }
}
