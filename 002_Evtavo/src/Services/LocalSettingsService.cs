/*
 * Stores the app's settings in one of two places, chosen on every call by RuntimeHelper.IsMSIX:
 * the packaged app's ApplicationData local settings, or an in-memory dictionary of serialized
 * strings that is saved to a JSON file under the local application data folder through
 * IFileService. For the file store, InitializeAsync must run first. It creates the folder, loads
 * the file and seeds the player defaults, then raises the static LocalSettingInitialized event
 * with the decoded account name and id. The typed properties go through the private Read and
 * SaveAsync helpers without initializing. The public ReadSettingAsync, SaveSettingAsync and
 * DeleteSettingAsync initialize on demand.
 */
using System.Text;

using Evtavo.Contracts.Services;
using Evtavo.Core.Contracts.Services;
using Evtavo.Events;
using Evtavo.Helpers;
using Evtavo.Models;

using Microsoft.Extensions.Options;

using Windows.Foundation.Collections;
using Windows.Storage;

namespace Evtavo.Services;

public class LocalSettingsService : ILocalSettingsService
{
    /// <summary>
    /// Relative to LocalApplicationData; the constructor uses it only when the options give no
    /// folder.
    /// </summary>
    private const string DefaultApplicationDataFolder = "BaoMiHua/ApplicationData";
    private const string DefaultLocalSettingsFile = "LocalSettings.json";

    private const string SettingGlobalArgunents = "Values/GlobalArguments";
    private const string SettingPersistentVolume = "Values/Volume";
    private const string SettingEnableHardwareDecoding = "Values/EnableHardwareDecoding";
    private const string SettingUserAccountLogged = "IsUerAccountLogged";
    private const string SettingIsHideAnnouncementNoticeTips = "IsHideAnnouncementNoticeTips";
    private const string SettingEnableAISkills = "EnableAISkills";
    private const string SettingCustomSkillsDirs = "CustomSkillsDirs"; // JSON array of directory paths
    private const string SettingUserAccountName = "UserAccountName";
    private const string SettingUserAccountId = "UserAccountId";

    private readonly IFileService _fileService;
    private readonly LocalSettingsOptions _options;
    private readonly string _localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

    private readonly string _applicationDataFolder;
    private readonly string _localsettingsFile;

    /// <summary>
    /// File-store contents, each value a string produced by Json.StringifyAsync; InitializeAsync
    /// replaces the whole dictionary with the loaded one, and every access locks on it.
    /// </summary>
    private IDictionary<string, object> _settings;

    private static IPropertySet ApplicationDataSetting => ApplicationData.Current.LocalSettings.Values;
    /// <summary>
    /// Static with a count of one, so only one InitializeAsync across all instances runs its body
    /// at a time.
    /// </summary>
    private static readonly SemaphoreSlim AccessSemaphore = new(1, 1);

    private bool _isInitialized;
    private bool _dataInitialized;

    public static event EventHandler<LocalSettingInitializedEventArgs>? LocalSettingInitialized;

    public LocalSettingsService(IFileService fileService, IOptions<LocalSettingsOptions> options)
    {
        _fileService = fileService;
        _options = options.Value;

        // With no option set this resolves to the LocalApplicationData path joined with the
        // default relative folder.
        _applicationDataFolder = Path.Combine(_localApplicationData, _options.ApplicationDataFolder ?? DefaultApplicationDataFolder);
        _localsettingsFile = _options.LocalSettingsFile ?? DefaultLocalSettingsFile;

        _settings = new Dictionary<string, object>();
    }

    /// <summary>
    /// Seeds the three player keys through SaveAsync, which keeps any value already present;
    /// _dataInitialized stops repeats within this instance.
    /// </summary>
    public async Task InitPlayerCfgSettings()
    {
        if (_dataInitialized)
        {
            return;
        }

        var init = $"EnableHardwareDecoding-{RuntimeHelper.IsMSIX}";
        Console.WriteLine(init);
        await SaveAsync(SettingEnableHardwareDecoding, true);

        // init GlobalArguments
        await SaveAsync(SettingGlobalArgunents, string.Empty);

        // init PersistentVolume
        await SaveAsync(SettingPersistentVolume, 100);

        await Task.CompletedTask;
        _dataInitialized = true;
    }

    public async Task InitializeAsync()
    {
        if (_isInitialized)
        {
            return;
        }

        // initialization
        await AccessSemaphore.WaitAsync();
        try
        {
            // aready initialized data
            if (_isInitialized)
            {
                return;
            }

            // Does nothing if the folder already exists.
            Directory.CreateDirectory(_applicationDataFolder);
            // load local settings data (backup data)
            var settings = await Task.Run(ReadLocalSettingsData) ?? new Dictionary<string, object>();

            lock (_settings)
            {
                _settings = settings;
            }

            // init player config settings
            await InitPlayerCfgSettings();

            // Set before the event is raised, so handlers that read settings see the loaded data.
            _isInitialized = true;

            // emit event show message
            LocalSettingInitialized?.Invoke(this, new LocalSettingInitializedEventArgs(UserAccountName, UserAccountId));
        }
        finally
        {
            AccessSemaphore.Release();
        }
    }

    /// <summary>
    /// Property getters never initialize; in the file store they return false, 0 or empty until
    /// InitializeAsync has loaded the data.
    /// </summary>
    public bool EnableHardwareDecoding
    {
        get => Read<bool>(SettingEnableHardwareDecoding);
        // The storing Read overload returns a Task that the setter does not await, so the file
        // write finishes in the background.
        set => Read(SettingEnableHardwareDecoding, value);
    }

    public string GlobalArguments
    {
        get => Read<string>(SettingGlobalArgunents) ?? string.Empty;
        set => Read(SettingGlobalArgunents, value);
    }

    /// <summary>
    /// One path per process, for example proc_1234 inside the application data folder.
    /// </summary>
    public string DebugTagFilePath => Path.Combine(_applicationDataFolder, $"proc_{Environment.ProcessId}");

    public int PersistentVolume
    {
        get => Read<int>(SettingPersistentVolume);
        set => Read(SettingPersistentVolume, value);
    }

    public string UserAccountName
    {
        get
        {
            var result = Read<string>(SettingUserAccountName);
            // The stored form is Base64 of the UTF-8 bytes, for example "Ann" is kept as "QW5u"
            // and decoded back here.
            return string.IsNullOrEmpty(result) ? string.Empty : Encoding.UTF8.GetString(Convert.FromBase64String(result));
        }

        set => Read(SettingUserAccountName, Convert.ToBase64String(Encoding.UTF8.GetBytes(value)));
    }

    public string UserAccountId
    {
        get
        {
            var result = Read<string>(SettingUserAccountId);
            return string.IsNullOrEmpty(result) ? string.Empty : Encoding.UTF8.GetString(Convert.FromBase64String(result));
        }

        set => Read(SettingUserAccountId, Convert.ToBase64String(Encoding.UTF8.GetBytes(value)));
    }

    public bool IsUerAccountLogged
    {
        get => Read<bool>(SettingUserAccountLogged);
        set => Read(SettingUserAccountLogged, value);
    }

    public bool IsHideAnnouncementNoticeTips
    {
        get => Read<bool>(SettingIsHideAnnouncementNoticeTips);
        set => Read(SettingIsHideAnnouncementNoticeTips, value);
    }

    public bool EnableAISkills
    {
        get => Read<bool>(SettingEnableAISkills);
        set => Read(SettingEnableAISkills, value);
    }

    /// <summary>
    /// Has no setter and parses a JSON array string, so ["C:\\a","D:\\b"] gives two entries; a
    /// missing or empty value, a null result or any parse exception gives an empty list.
    /// </summary>
    public IList<string> CustomSkillsDirs
    {
        get
        {
            var json = Read<string>(SettingCustomSkillsDirs);
            if (string.IsNullOrEmpty(json))
            {
                return new List<string>();
            }
            try
            {
                return System.Text.Json.JsonSerializer.Deserialize<List<string>>(json) ?? new List<string>();
            }
            catch
            {
                return new List<string>();
            }
        }
    }

    /// <summary>
    /// The stored entry is cast to string before being deserialized, so the key must hold a string
    /// such as SaveSettingAsync writes.
    /// </summary>
    public async Task<T?> ReadSettingAsync<T>(string key)
    {
        if (RuntimeHelper.IsMSIX)
        {
            if (!_isInitialized)
            {
                await InitializeAsync();
            }

            if (ApplicationDataSetting.TryGetValue(key, out var obj))
            {
                return Json.ToObjectAsync<T>((string)obj);
            }
        }
        else
        {
            if (!_isInitialized)
            {
                await InitializeAsync();
            }

            lock (_settings)
            {
                // The null check covers the dictionary, and the missing-key case falls through to
                // default.
                if (_settings is not null && _settings.TryGetValue(key, out var obj))
                {
                    return Json.ToObjectAsync<T>((string)obj);
                }
            }
        }

        return default;
    }

    public async Task SaveSettingAsync<T>(string key, T value)
    {
        if (RuntimeHelper.IsMSIX)
        {
            // The packaged store needs no initialization, so it is written directly.
            ApplicationDataSetting[key] = Json.StringifyAsync(value);
        }
        else
        {
            if (!_isInitialized)
            {
                await InitializeAsync();
            }

            lock (_settings)
            {
                _settings[key] = Json.StringifyAsync(value);
            }

            // The whole dictionary is written after the lock is released.
            await Task.Run(WriteLocalSettingsDataASync<T>);
        }
    }

    public async Task DeleteSettingAsync(string key)
    {
        if (RuntimeHelper.IsMSIX)
        {
            ApplicationDataSetting.Remove(key);
        }
        else
        {
            if (!_isInitialized)
            {
                await InitializeAsync();
            }

            lock (_settings)
            {
                _settings.Remove(key);
            }

            // Rewrites the file without the removed key.
            await Task.Run(WriteLocalSettingsData);
        }
    }

    /// <summary>
    /// Missing keys give default. In the packaged store the raw stored object is cast to T, while
    /// in the file store the serialized string is converted back.
    /// </summary>
    private T? Read<T>(string key)
    {
        if (RuntimeHelper.IsMSIX)
        {
            if (ApplicationDataSetting.TryGetValue(key, out var obj))
            {
                return (T)obj;
            }
        }
        else
        {
            lock (_settings)
            {
                if (_settings.TryGetValue(key, out var obj))
                {
                    return Json.ToObjectAsync<T>((string)obj);
                }
            }
        }

        return default;
    }

    /// <summary>
    /// This overload stores a value. The packaged store keeps the raw value, while the file store
    /// serializes it and rewrites the whole file.
    /// </summary>
    private async Task Read<T>(string key, T value)
    {
        if (RuntimeHelper.IsMSIX)
        {
            ApplicationDataSetting[key] = value;
        }
        else
        {
            lock (_settings)
            {
                _settings[key] = Json.StringifyAsync(value);
            }

            await Task.Run(WriteLocalSettingsDataASync<T>);
        }
    }

    /// <summary>
    /// Writes only defaults. In the file store an existing key returns at once without touching the
    /// file. In the packaged store the value is also replaced when the stored one is not a T, so a
    /// volume held as a string is reset to 100.
    /// </summary>
    private async Task SaveAsync<T>(string key, T value)
    {
        if (RuntimeHelper.IsMSIX)
        {
            if (!ApplicationDataSetting.ContainsKey(key) || (ApplicationDataSetting[key] is not T))
            {
                ApplicationDataSetting[key] = value;
            }
        }
        else
        {
            lock (_settings)
            {
                if (_settings.ContainsKey(key))
                {
                    return;
                }

                _settings[key] = Json.StringifyAsync(value);
            }

            await Task.Run(WriteLocalSettingsDataASync<T>);
        }
    }

    private IDictionary<string, object> ReadLocalSettingsData() => _fileService.Read<IDictionary<string, object>>(_applicationDataFolder, _localsettingsFile);

    /// <summary>
    /// Saves the current _settings dictionary as a whole.
    /// </summary>
    private Task WriteLocalSettingsData() => _fileService.SaveAsync(_applicationDataFolder, _localsettingsFile, _settings);

    /// <summary>
    /// Same as WriteLocalSettingsData; T is not used.
    /// </summary>
    private Task WriteLocalSettingsDataASync<T>() => _fileService.SaveAsync(_applicationDataFolder, _localsettingsFile, _settings);
}
