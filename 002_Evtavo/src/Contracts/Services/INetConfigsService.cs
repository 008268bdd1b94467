/*
 * Network configuration contract. Initialization is exposed as the Task Initialized. The getters
 * return audio and subtitle translate rules, skill download info, supported agents and a disable
 * flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Evtavo.Helpers;
using Windows.Networking;
using Windows.Storage;

namespace Evtavo.Contracts.Services;

public interface INetConfigsService
{
    Task Initialized { get; }

    Task InitNetConfigsSettings();

    IList<NtHelperRecord.Get_Config_RES.Audio_track_translate_rules> Get_Audio_track_translate_rules();

    IList<NtHelperRecord.Get_Config_RES.Subtitle_translate_rules> Get_Subtitle_track_translate_rules();

    NtHelperRecord.Get_Config_RES.SkillsDownloadInfo GetSkillsDownloadInfo();

    IList<string> GetSupportedAgents();

    bool IsBmhCliDisabled { get; }
}
