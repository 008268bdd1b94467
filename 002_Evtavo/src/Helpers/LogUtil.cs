using Evtavo.Services;

namespace Evtavo;

/// <summary>
/// Short logging calls for pages: the source and the exception go to the app log.
/// </summary>
internal static class LogUtil
{
    public static void Error(string source, Exception ex) => LogService.Log($"{source}: {ex.Message}", source);
}
