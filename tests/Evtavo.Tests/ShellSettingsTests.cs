using Evtavo.Core.Services;
using Evtavo.Events;
using Evtavo.Models;
using Evtavo.Services;
using Microsoft.Extensions.Options;
using Xunit;

namespace Evtavo.Tests;

/// <summary>LocalSettingsService in its unpackaged mode: a JSON file kept through FileService.</summary>
public class LocalSettingsServiceTests
{
    private readonly string _folder = Directory.CreateTempSubdirectory().FullName;

    // An absolute folder in the options stands in place of the one under LocalApplicationData.
    private LocalSettingsService NewService() => new(new FileService(),
        Options.Create(new LocalSettingsOptions { ApplicationDataFolder = _folder, LocalSettingsFile = "LocalSettings.json" }));

    [Fact]
    public async Task SettingsSavedBeforeARestartAreReadBack()
    {
        var first = NewService();
        await first.InitializeAsync();
        first.UserAccountName = "13800000000";
        first.UserAccountId = "u-1";
        first.IsUerAccountLogged = true;
        first.PersistentVolume = 35;
        // Awaited last: it writes the whole store, the values set above included.
        await first.SaveSettingAsync("AppBackgroundRequestedTheme", "Dark");

        LocalSettingInitializedEventArgs? initialized = null;
        EventHandler<LocalSettingInitializedEventArgs> onInitialized = (_, e) => initialized = e;
        LocalSettingsService.LocalSettingInitialized += onInitialized;
        var second = NewService();
        try
        {
            // A save before InitializeAsync loads the stored file first and keeps its values.
            await second.SaveSettingAsync("SkillsCachedVersion", "1.2");
        }
        finally
        {
            LocalSettingsService.LocalSettingInitialized -= onInitialized;
        }

        Assert.Equal("13800000000", initialized?.UserName);
        Assert.Equal("u-1", initialized?.UserID);
        Assert.True(second.IsUerAccountLogged);
        // The seeded defaults fill only what is missing: the user's volume stays.
        Assert.Equal(35, second.PersistentVolume);
        Assert.True(second.EnableHardwareDecoding);
        Assert.Equal("Dark", await second.ReadSettingAsync<string>("AppBackgroundRequestedTheme"));
        Assert.Equal("1.2", await second.ReadSettingAsync<string>("SkillsCachedVersion"));
        Assert.Equal(0, await second.ReadSettingAsync<int>("NeverSaved"));
    }
}
