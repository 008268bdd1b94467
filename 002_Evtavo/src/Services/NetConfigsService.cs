/*
 * Loads the remote app configuration and user configuration through NtHelper and caches each
 * successful response as a JSON file under local application data. If a call does not return code
 * 0, the last saved file is read instead. InitNetConfigsSettings loads the app configuration,
 * applies two of its values to NtHelper, then loads the user configuration and completes
 * Initialized. Callers should await Initialized before using the getters, which return null until
 * data is stored.
 */
using Evtavo.Contracts.Services;
using Evtavo.Core.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Models;

using Microsoft.Extensions.Options;

namespace Evtavo.Services;

public class NetConfigsService : INetConfigsService
{
    private const string ApplicationDataFolderPath = "BaoMiHua/ApplicationData";

    private const string NetConfigFileName = "NetConfigSettings.json";

    private const string UserConfigFileName = "UserConfigSettings.json";

    private readonly IFileService _fileService;

    private readonly LocalSettingsOptions _options;

    private readonly string? _localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

    private readonly string _applicationDataFolder;

    private readonly string _netConfigurationFile;

    private readonly string _userConfigurationFile;

    /// <summary>
    /// RunContinuationsAsynchronously stops code awaiting Initialized from running inline inside
    /// TrySetResult or TrySetException.
    /// </summary>
    private readonly TaskCompletionSource _initTcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
    public Task Initialized => _initTcs.Task;

    private NtHelperRecord.Get_Config_RES? _netConfigs;
    private NtHelperRecord.Get_UserConfig_RES? _userConfigs;

    public NetConfigsService(IFileService fileService, IOptions<LocalSettingsOptions> options)
    {
        _fileService = fileService;
        _options = options.Value;

        // Options can override the folder and the app configuration file name; the user file name
        // is fixed. With no folder option, the path is LocalApplicationData combined with
        // "BaoMiHua/ApplicationData".
        _applicationDataFolder = Path.Combine(_localApplicationData!, _options.ApplicationDataFolder ?? ApplicationDataFolderPath);
        _netConfigurationFile = _options.NetConfigSettingsFile ?? NetConfigFileName;
        _userConfigurationFile = UserConfigFileName;
    }

    public async Task InitNetConfigsSettings()
    {
        try
        {
            var result = await NtHelper.GetConfig();

            // Only code 0 counts as success; a null result or any other code falls back to the
            // cached file.
            if (result?.code == 0)
            {
                _fileService.Save(_applicationDataFolder, _netConfigurationFile, result);
            }
            else
            {
                result = await _fileService.ReadAsync<NtHelperRecord.Get_Config_RES>(_applicationDataFolder, _netConfigurationFile);
            }

            // If both the call and the file give no data, _netConfigs stays null and its getters
            // return null.
            if (result?.data != null)
            {
                SetNetConfig(result.data);
                _netConfigs = result;
            }
            else
            {
                LogService.Log("Call NtHelper.GetConfig() return null, ignoring", LogService.LogLevel.Warn, LogService.FileName(), 75);
            }

            // Failures in InitUserConfig are only logged, so Initialized still completes; an
            // exception from the app configuration step faults Initialized and is rethrown.
            await InitUserConfig();
            _initTcs.TrySetResult();
        }
        catch (Exception ex)
        {
            _initTcs.TrySetException(ex);
            throw;
        }
    }

    /// <summary>
    /// Init Net config
    /// </summary>
    private void SetNetConfig(NtHelperRecord.Get_Config_RES.Data configuration)
    {
        // Pushes these settings into NtHelper's own state, so they take effect for its later
        // calls.
        NtHelper.SetUploadShenceSwitch(configuration.shence_log_upload_switch);
        NtHelper.SetAlbumsPageSize(configuration.albums_page_size);
    }

    private async Task InitUserConfig()
    {
        try
        {
            var result = await NtHelper.GetUserConfig();

            if (result?.code == 0)
            {
                _fileService.Save(_applicationDataFolder, _userConfigurationFile, result);
            }
            else
            {
                result = await _fileService.ReadAsync<NtHelperRecord.Get_UserConfig_RES>(_applicationDataFolder, _userConfigurationFile);
            }

            // A null fallback result is stored too, leaving the user configuration empty.
            _userConfigs = result;
        }
        catch (Exception e) 
        {
            LogService.Log("Call NtHelper.GetConfig returned error:" + e.Message, LogService.LogLevel.Warn, LogService.FileName(), 110);
        }
    }

    /// <summary>
    /// 获取音频轨道翻译规则
    /// </summary>
    public IList<NtHelperRecord.Get_Config_RES.Audio_track_translate_rules>?
        Get_Audio_track_translate_rules()
    {
        return _netConfigs?.data?.audio_track_translate_rules;
    }

    /// <summary>
    /// 获取字幕轨道翻译规则
    /// </summary>
    public IList<NtHelperRecord.Get_Config_RES.Subtitle_translate_rules>?
        Get_Subtitle_track_translate_rules()
    {
        return _netConfigs?.data?.subtitle_translate_rules;
    }

    /// <summary>
    /// False when the user configuration is missing or the flag is absent.
    /// </summary>
    public bool IsBmhCliDisabled => _userConfigs?.data?.disable_bmh_cli == true;

    /// <summary>获取 BmhCli 技能包下载信息。</summary>
    public NtHelperRecord.Get_Config_RES.SkillsDownloadInfo? GetSkillsDownloadInfo()
    {
        return _netConfigs?.data?.win_skills_download_info;
    }

    /// <summary>获取当前支持的 Agent 列表。</summary>
    public IList<string>? GetSupportedAgents()
    {
        return _netConfigs?.data?.win_supported_agents;
    }
}
