/*
 * Settings store keyed by string. The generic read yields a nullable T, and save and delete work
 * by key. It adds initialization tasks for the store and for the player configuration. Typed
 * properties cover decoding, arguments, volume, account, notice and skill options, plus a get-only
 * list of skill folders and a debug file path.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Windows.Storage;

namespace Evtavo.Contracts.Services;

public interface ILocalSettingsService
{
    Task<T?> ReadSettingAsync<T>(string key);

    Task SaveSettingAsync<T>(string key, T value);

    Task DeleteSettingAsync(string key);

    Task InitializeAsync();

    Task InitPlayerCfgSettings();

    bool EnableHardwareDecoding { get; set; }
    string GlobalArguments { get; set; }
    int PersistentVolume { get; set; }
    string UserAccountName { get; set; }
    string UserAccountId { get; set; }
    bool IsUerAccountLogged { get; set; }
    bool IsHideAnnouncementNoticeTips { get; set; }
    bool EnableAISkills { get; set; }
    IList<string> CustomSkillsDirs { get; }
    string DebugTagFilePath { get; }
}
