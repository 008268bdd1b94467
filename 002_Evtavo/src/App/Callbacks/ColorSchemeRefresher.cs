using Evtavo.Contracts.Services;
using Evtavo.Views;

using Microsoft.UI.Xaml;

namespace App.Callbacks;

/// <summary>
/// Keeps the main window's caption buttons in the colours of the app's theme (SettingsPage's title
/// bar colouring, applied to the main window).
/// </summary>
internal static class ColorSchemeRefresher
{
    /// <summary>Colours the main window's caption buttons for <paramref name="theme"/>.</summary>
    public static void UpdateSystemCaptionButtonColors(ElementTheme theme) => SettingsPage.UpdateTitleBar(global::Evtavo.App.MainWindow, theme);

    /// <summary>
    /// The system colours changed; applied again so a theme that follows the system is redrawn.
    /// </summary>
    public static void Refresh() => UpdateSystemCaptionButtonColors(global::Evtavo.App.GetService<IThemeSelectorService>().Theme);
}
