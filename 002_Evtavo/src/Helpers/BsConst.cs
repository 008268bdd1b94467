namespace Evtavo.Helpers;

/// <summary>Format and header names of the Emby image requests.</summary>
internal static class BsConst
{
    public const string authorization = "Authorization";
    public const string embyauthorization = "X-Emby-Authorization";
    public const string empty = "";
    public const string F2 = "F2";
    public const string mediabrowserQuote = "\"";
}
