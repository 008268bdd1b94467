/*
 * Supplies fixed strings through parameterless static methods in a namespace of their own, so
 * callers need a using for caa or a qualified name. Each method returns the same literal on every
 * call. There is no shared state, no cache and no required call order. The class is internal, so
 * only code in the same assembly can reach it.
 */
namespace caa;

/// <summary>
/// Texts, header names and query keys of the drive and media-server clients. The code hides them
/// like the string pool does, so each is empty unless its name states it.
/// </summary>
internal static class ResourceStrings
{
    /// <summary>
    /// Because these values are methods rather than const fields, they cannot appear in switch case
    /// labels, attribute arguments or anywhere else that needs a compile-time constant.
    /// </summary>
    public static string aAF() => "";
    public static string aDA() => "";
    public static string ajQ() => "";
    public static string akL() => "";
    /// <summary>
    /// Names that differ only in letter case, such as akL and akl or apR and apr, are separate
    /// methods because C# identifiers are case-sensitive. Renaming one to match another would clash
    /// or send its callers to the wrong method.
    /// </summary>
    public static string akl() => "";
    public static string akM() => "";
    public static string akN() => "";
    public static string akO() => "";
    public static string ako() => "";
    public static string akp() => "";
    public static string akQ() => "";
    public static string alb() => "";
    public static string apR() => "";
    public static string apr() => "";
    public static string apS() => "";
    public static string aps() => "";
    public static string apT() => "";
    public static string apt() => "";
    public static string apU() => "";
    /// <summary>
    /// Only two methods here return a non-empty text: this one and UserAgentHeader, and each is a
    /// standard HTTP header name.
    /// </summary>
    public static string AuthorizationHeader() => "Authorization";
    public static string EpisodesQueryValue() => "";
    public static string HttpErrorDetailLog() => "";
    public static string HttpErrorMessageLog() => "";
    public static string HttpErrorStatusLog() => "";
    public static string ItemQueryKey() => "";
    public static string NextUpExtraKey() => "";
    public static string NextUpExtraValue() => "";
    public static string NextUpQueryValue() => "";
    public static string NotFoundLog() => "";
    public static string NotFoundMessage() => "";
    public static string PartialContentLog() => "";
    public static string ProbeStatusLog() => "";
    public static string qA() => "";
    public static string qa() => "";
    public static string qB() => "";
    public static string qc() => "";
    public static string qD() => "";
    public static string qd() => "";
    public static string qE() => "";
    public static string Qv() => "";
    public static string QW() => "";
    public static string Qw() => "";
    public static string QX() => "";
    public static string Qx() => "";
    public static string QY() => "";
    public static string Qy() => "";
    public static string QZ() => "";
    public static string Qz() => "";
    public static string RedirectLog() => "";
    public static string RedirectTargetLog() => "";
    public static string RequestErrorLog() => "";
    public static string RequestFailedMessage() => "";
    public static string rq() => "";
    public static string Sq() => "";
    public static string TimeoutLog() => "";
    public static string TimeoutMessageLog() => "";
    public static string TokenPrefix() => "";
    public static string UnauthorizedLog() => "";
    public static string UnauthorizedSuffix() => "";
    public static string UnexpectedStatusLog() => "";
    public static string UrlLogSeparator() => "";
    public static string UserAgentHeader() => "User-Agent";
}
