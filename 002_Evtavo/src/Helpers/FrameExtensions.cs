using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Helpers;

public static class FrameExtensions
{
    /// <summary>
    /// The ViewModel property of the page the frame shows, or null.
    /// </summary>
    public static object? GetPageViewModel(this Frame frame)
        => frame?.Content?.GetType().GetProperty("ViewModel")?.GetValue(frame.Content, null);
}
