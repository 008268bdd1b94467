using System.Collections;
using System.Runtime.CompilerServices;

namespace Evtavo.Services;

public static class LogService
{
    /// <summary>
    /// Formats as "file:line [member] message" from caller info; an exception argument is also
    /// passed to PopulateExceptionData.
    /// </summary>
    public static void Log(object message, [CallerMemberName] string source = null, [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
    {
        Helpers.NtHelper.Log($"{Path.GetFileName(filePath)}:{lineNumber} [{source}] {message}"); // For debugger
        if (message is Exception ex) PopulateExceptionData(ex);
    }

    private static void PopulateExceptionData(Exception exception)
    {
        // Empty Data means there is nothing to copy.
        if (exception.Data.Count <= 0) return;
        Dictionary<string, string> data = new(exception.Data.Count);
        foreach (DictionaryEntry t in exception.Data)
        {
            // The first entry with a null key or value ends the copy for the whole exception.
            if (t.Value == null || t.Key == null) return;
            data[t.Key.ToString()] = t.Value.ToString();
        }
    }
}
