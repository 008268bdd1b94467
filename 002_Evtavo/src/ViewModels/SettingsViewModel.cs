/*
 * Backs a settings page by reading the theme, version, login, hardware decoding and AI skills
 * values once in the constructor, and writing toggles back to the local settings service. Agent
 * discovery runs on a worker thread. It turns the supported agent names into AgentConfigItem
 * entries, keeping only folders that exist under the user profile, then queues the result through
 * UIDispatcher onto the bound collection. Configure and unconfigure install or remove skills at an
 * item's SkillsPath and report back the same way.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Models;
using Evtavo.Services;

using Microsoft.UI.Xaml;

using XamlBindings;

namespace Evtavo.ViewModels;

public partial class SettingsViewModel : ObservableRecipient
{
    private readonly IThemeSelectorService _themeSelectorService;
    private readonly ILocalSettingsService _settingsService;
    private readonly AISkillInstallerService _aiSkillInstaller;
    public ObservableCollection<AgentConfigItem> AgentConfigItems => _agentConfigItems;

    [ObservableProperty]
    public partial ElementTheme ElementTheme { get; set; }

    [ObservableProperty]
    public partial string VersionDescription { get; set; }

    [ObservableProperty]
    public partial string UserAccountName { get; set; }

    [ObservableProperty]
    public partial bool IsUserLogin { get; set; }

    [ObservableProperty]
    public partial bool IsHardwareAcceleration { get; set; }

    [ObservableProperty]
    public partial bool IsAISkillsEnabled { get; set; }

    [ObservableProperty]
    public partial bool HasInstalledAgents { get; set; }

    /// <summary>
    /// The same instance is exposed by AgentConfigItems; it is cleared and refilled in place, so
    /// bindings never need to pick up a new collection.
    /// </summary>
    private readonly ObservableCollection<AgentConfigItem> _agentConfigItems = [];

    public ICommand SwitchThemeCommand => switchThemeCommand;

    private readonly ICommand switchThemeCommand;

    public SettingsViewModel(IThemeSelectorService themeSelectorService, ILocalSettingsService settingsService)
    {
        _themeSelectorService = themeSelectorService;
        ElementTheme = _themeSelectorService.Theme;
        VersionDescription = AppInfo.GetVersionDescription(out var MyVersion);
        IsUserLogin = App.GetService<ILocalSettingsService>().IsUerAccountLogged;
        _settingsService = settingsService;
        IsHardwareAcceleration = settingsService.EnableHardwareDecoding;
        IsAISkillsEnabled = settingsService.EnableAISkills;
        _aiSkillInstaller = new AISkillInstallerService();
        // The command ignores a reselection of the current theme. It updates ElementTheme before
        // awaiting the save, so the bound UI changes without waiting on persistence.
        switchThemeCommand = new RelayCommand<ElementTheme>(async (param) =>
        {
            if (ElementTheme != param)
            {
                ElementTheme = param;
                await _themeSelectorService.SetThemeAsync(param);
            }
        });
    }

    public ElementTheme GetElementTheme() => ElementTheme;

    public void SetIsEnableHardwareDecoding(bool value)
    {
        // Writes only when the value differs, so a toggle echoing the stored value causes no
        // settings write.
        if (value != _settingsService.EnableHardwareDecoding)
            _settingsService.EnableHardwareDecoding = value;
    }

    public void SetIsEnableAISkills(bool value)
    {
        if (value != _settingsService.EnableAISkills)
            _settingsService.EnableAISkills = value;
    }

public async Task RefreshAgentListAsync()
	{
		await Task.Run(() =>
		{
			try
			{
				var names = App.GetService<INetConfigsService>().GetSupportedAgents();
				// A null or empty list clears the collection instead of leaving entries from an
				// earlier refresh.
				if (names == null || names.Count == 0)
				{
					UIDispatcher.TryEnqueue(() =>
					{
						AgentConfigItems.Clear();
						HasInstalledAgents = false;
					});
					return;
				}

				var userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

				var items = new List<AgentConfigItem>();
				foreach (var name in names)
				{
					if (string.IsNullOrEmpty(name)) continue;
					var agentDir = Path.Combine(userProfile, name);
					// Names without a folder under the user profile are skipped, which is why
					// every added item has IsInstalled set to true.
					if (!Directory.Exists(agentDir)) continue;
					var skillsDir = Path.Combine(agentDir, Resources.StringPool.GetString1597());
					var isConfigured = _aiSkillInstaller.IsConfiguredForAgent(skillsDir);
					var displayName = name.TrimStart('.');
					// For example, ".myagent" trims to "myagent" and becomes "Myagent".
					displayName = char.ToUpper(displayName[0]) + displayName[1..];
					items.Add(new AgentConfigItem
					{
						Name = displayName,
						SkillsPath = skillsDir,
						IsInstalled = true,
						IsConfigured = isConfigured
					});
				}

				// The collection is built off-thread and swapped in within one dispatcher
				// callback. HasInstalledAgents is then taken from the final count.
				UIDispatcher.TryEnqueue(() =>
				{
					AgentConfigItems.Clear();
					foreach (var item in items)
					{
						AgentConfigItems.Add(item);
					}
					HasInstalledAgents = AgentConfigItems.Count > 0;
				});
			}
			catch (Exception ex)
			{
				// Any failure in lookup or folder checks logs the message and clears the flag, but
				// leaves the current list untouched.
				LogService.Log(Resources.StringPool.GetString1598() + ex.Message, Resources.StringPool.GetString1599(), Resources.StringPool.GetString1600(), 158);
				UIDispatcher.TryEnqueue(() => HasInstalledAgents = false);
			}
		});
	}

	public async Task<bool> ConfigureAgentAsync(AgentConfigItem item)
	{
		try
		{
			return await Task.Run(() =>
			{
				var success = _aiSkillInstaller.InstallForAgent(item.SkillsPath);
				// IsConfigured mirrors the install result, whether true or false.
				UIDispatcher.TryEnqueue(() => item.IsConfigured = success);
				return success;
			});
		}
		catch (Exception ex)
		{
			// Exceptions thrown inside Task.Run surface at the await and land here, so callers get
			// false instead of an exception.
			LogService.Log(Resources.StringPool.GetString2602() + ex.Message, Resources.StringPool.GetString2603(), Resources.StringPool.GetString1600(), 185);
			return false;
		}
	}
	
	public async Task<bool> UnconfigureAgentAsync(AgentConfigItem item)
	{
		try
		{
			return await Task.Run(() =>
			{
				var success = _aiSkillInstaller.UninstallForAgent(item.SkillsPath);
				// Only a successful removal clears IsConfigured, so a failed uninstall leaves the
				// flag as it was.
				if (success)
				{
					UIDispatcher.TryEnqueue(() => item.IsConfigured = false);
				}
				return success;
			});
		}
		catch (Exception ex)
		{
			LogService.Log(Resources.StringPool.GetString2604() + ex.Message, Resources.StringPool.GetString2605(), Resources.StringPool.GetString1600(), 212);
			return false;
		}
	}
}
