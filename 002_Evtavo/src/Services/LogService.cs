/*
 * Writes log lines tagged with the caller's file name, line number and member name to
 * Helpers.NtHelper.Log. LogWarning and ErrorLog forward to Log with the caller details they
 * captured themselves, so the recorded position is where they were called, not inside this class.
 * The nested classes and constants supply level and category strings, and GetDescription turns a
 * Labs value into its name.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace Evtavo.Services;

public static class LogService
{
    public static void Log(object message, [CallerMemberName] string source = null, [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
    {
        Helpers.NtHelper.Log($"{Path.GetFileName(filePath)}:{lineNumber} [{source}] {message}"); // For debugger
        if (message is Exception ex) PopulateExceptionData(ex);
    }

    private static void PopulateExceptionData(Exception exception)
    {
        if (exception.Data.Count <= 0) return;
        Dictionary<string, string> data = new(exception.Data.Count);
        foreach (DictionaryEntry t in exception.Data)
        {
            if (t.Value == null || t.Key == null) return;
            data[t.Key.ToString()] = t.Value.ToString();
        }
    }

    /// <summary>Level names that callers pass in the source or file position of Log.</summary>
    public static class LogLevel
    {
        public const string Error = "Error";
        public const string Warn = "Warn";
    }

    public static class LOG_CONST
    {
        public const string ERROR = "ERROR";
    }

    public static class LOG_CATEGROY
    {
        public const string ERROR = "ERROR";
    }

    public const string VideosStackLog = "VideosStackLog";
    public const string WARNING_ = "WARNING";

    /// <summary>Labels of the stop-play log lines; a label's description is its name.</summary>
    public enum Labs
    {
        StopPlayFilter5,
        StopPlayFilter6,
        StopPlayFilter7,
        StopPlayFilter8,
        StopPlayFilter9,
    }

    /// <summary>
    /// Returns the enum member name, so Labs.StopPlayFilter5 gives "StopPlayFilter5".
    /// </summary>
    public static string GetDescription(this Labs label) => label.ToString();

    /// <summary>The caller's file name, for the file position of Log.</summary>
    public static string FileName([CallerFilePath] string filePath = "") => Path.GetFileName(filePath);

    /// <summary>
    /// Passing source, filePath and lineNumber on explicitly keeps the original caller's position
    /// instead of this method's own.
    /// </summary>
    public static void LogWarning(object message, [CallerMemberName] string source = null, [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        => Log(message, source, filePath, lineNumber);

    /// <summary>
    /// Runs synchronously; the returned task is already complete once the line is logged.
    /// </summary>
    public static Task ErrorLog(object message, [CallerMemberName] string source = null, [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
    {
        Log(message, source, filePath, lineNumber);
        return Task.CompletedTask;
    }
}
