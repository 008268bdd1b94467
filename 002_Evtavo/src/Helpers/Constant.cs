namespace Evtavo.Helpers;

/// <summary>
/// Crash-report names of SentryHelper. Where the name states the value it is used; a value the
/// code does not show (the DSN, folder and file-name parts) is empty.
/// </summary>
internal static partial class Constant
{
    public const string SentryDSN = "";
    public const string SentryEnvironmentRelease = "Release";
    public const string SentryEnvironmentDebug = "Debug";
    public const string UserIpAddress = "";
    public const string HasReportedFlag = "HasReportedFlag";
    public const string HelpersTag = "Helpers";
    public const string SentryTagName = "Sentry";
    public const string SentryCrashTagSourcePage = "SourcePage";
    public const string SentryTempDumpFileName = "";
    public const string SentryTempDumpFileNamePrefix = "";
    public const string SentryTempDumpFileNameSuffix = ".dmp";
    public const string SentryFileNameDateFormat = "";
    public const string SentryMatchedFilePatternWer = "";
    public const string SentryMatchedFileSuffixLog = ".log";
    public const string SentryMatchedFileSuffixWer = ".wer";
    public const string SentryFileNameMatchPatternPid = "pid";
    public const string SentryFileNameMatchPatternErrorreport = "errorreport";
}
