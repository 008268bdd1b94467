/*
 * Holds state for a paged query: page index, page size, total and running counts, an end-reached
 * flag, a cancellation source and credentials. Each property reads or writes its backing field
 * with no checks.
 */
using System.Threading;
using Evtavo.Helpers;

namespace Evtavo.ViewModels;
public class QueryAccountInfo
{
    private bool _isQueryReachEnd;
    public bool IsQueryReachEnd { get => _isQueryReachEnd; set => _isQueryReachEnd = value; }

    public CancellationTokenSource QueryDataCancelToken = new CancellationTokenSource();

    private int _QueryCurIndex;
    public int QueryPageIndex { get => _QueryCurIndex; set => _QueryCurIndex = value; }
    /// <summary>
    /// Defaults to 15 per page; any value, including zero, is stored as given.
    /// </summary>
    private int _QueryPageSize = 15;
    public int QueryPageSize { get => _QueryPageSize; set => _QueryPageSize = value; }
    private int _QueryTotalCount;
    public int QueryTotalCount { get => _QueryTotalCount; set => _QueryTotalCount = value; }

    private int _queryCount;
    public int QueryCount { get => _queryCount; set => _queryCount = value; }

    private NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials _emby_Credentials;
    public NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials emby_Credentials { get => _emby_Credentials; set => _emby_Credentials = value; }
}
