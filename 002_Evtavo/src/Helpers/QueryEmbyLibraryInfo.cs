/*
 * Holds the Emby credentials and a cancellation source for a library query; the credentials stay
 * null until a caller assigns them.
 */
using System.Threading;

namespace Evtavo.Helpers;

public class QueryEmbyLibraryInfo
{
    private NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials? _embyCredentials;

    public NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials? EmbyCredentials
    {
        get => _embyCredentials;
        set => _embyCredentials = value;
    }

    // 取消令牌
    public CancellationTokenSource CancelToken = new();
}
