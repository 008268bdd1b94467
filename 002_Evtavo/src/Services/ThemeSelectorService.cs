/*
 * Keeps the app's theme choice in memory, saves it to local settings as its enum name, and applies
 * it to the main window and to the user guide window when that window is open. InitializeAsync
 * only loads the stored value into Theme and does not apply it. SetRequestedThemeAsync pushes the
 * current Theme onto each window's root element and title bar. SetThemeAsync sets Theme, applies
 * it, and then saves it.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

using Evtavo.Contracts.Services;
using Evtavo.Views;


using Microsoft.UI.Windowing;

namespace Evtavo.Services;

public class ThemeSelectorService : IThemeSelectorService
{
    /// <summary>
    /// Settings key for the theme name; reading and saving must use the same key for a saved choice
    /// to load again.
    /// </summary>
    private const string KeyTheme = "AppBackgroundRequestedTheme";

    public ElementTheme Theme { get; set; }

    private readonly ILocalSettingsService _localSettingsService;

    public ThemeSelectorService(ILocalSettingsService localSettingsService)
    {
        _localSettingsService = localSettingsService;
    }

    [SuppressMessage("Style", "VSTHRD100:Avoid async void methods", Justification = "Conform to VS template")]
    public async Task InitializeAsync()
    {
        Theme = await GetThemeAsync();
        await Task.CompletedTask;
    }

    public async Task SetThemeAsync(ElementTheme theme)
    {
        Theme = theme;

        await SetRequestedThemeAsync();
        await SaveThemeInSettingsAsync(Theme);
    }

    public async Task SetRequestedThemeAsync()
    {              
        // The theme is applied only when the window content is a FrameworkElement; otherwise the
        // caption button colours are not refreshed either.
        if (App.MainWindow.Content is FrameworkElement mainFrameworkElement)
        {
            mainFrameworkElement.RequestedTheme = Theme;
            global::App.Callbacks.ColorSchemeRefresher.UpdateSystemCaptionButtonColors(Theme);
        }
        
        // The user guide window is optional, so it is skipped when it is null; when it is open,
        // its title bar is updated to match the theme.
        if (HomePage.UserGuideWindow is not null &&
            HomePage.UserGuideWindow.Content is FrameworkElement userguidePageFrameworkElement)
        {
            userguidePageFrameworkElement.RequestedTheme = Theme;
            SettingsPage.UpdateTitleBar(HomePage.UserGuideWindow, Theme);
        }
        
        await Task.CompletedTask;
    }

    private async Task<ElementTheme> GetThemeAsync()
    {
        string themeName = await _localSettingsService.ReadSettingAsync<string>(KeyTheme);

        // TryParse fails when nothing is saved yet or the text is not a theme name, and the method
        // then falls back to Light; a saved "Dark" comes back as ElementTheme.Dark.
        if (Enum.TryParse(themeName, out ElementTheme theme))
        {
            return theme;
        }

        return ElementTheme.Light;
    }

    private async Task SaveThemeInSettingsAsync(ElementTheme theme)
    {
        // The theme is stored by name so that GetThemeAsync can parse it back.
        await _localSettingsService.SaveSettingAsync(KeyTheme, theme.ToString());
    }
}
