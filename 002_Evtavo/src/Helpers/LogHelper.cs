using Microsoft.Extensions.Logging;

namespace Evtavo.Helpers;

/// <summary>The managed logger beside the engine's native log; it writes to the debug output.</summary>
internal static class LogHelper
{
    private static readonly ILogger Logger = LoggerFactory.Create(builder => builder.AddDebug()).CreateLogger("Evtavo");

    public static void Log(string message, LogLevel level) => Logger.Log(level, message);
}
