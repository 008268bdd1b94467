namespace Evtavo.Services;

/// <summary>
/// Names shared by the shell and its services.
/// </summary>
public class ConstantsService
{
    /// <summary>
    /// The x:Name of ShellPage's main navigation frame; the other frame is the scroll-page frame.
    /// </summary>
    public string NavigationServiceFrameToString() => "shellFrame";
}
