/*
 * Holds the paging state of a Zspace recent-play query: credentials, page index and size, total
 * and fetched counts, an end flag and a cancellation source. The counts start at 0 and nothing
 * relates QueryCount to QueryTotalCount, so any such rule belongs to the caller.
 */
using System.Threading;

namespace Evtavo.Helpers;

public class QueryZspaceRecentPlayInfo
{
    private NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials? _zspaceCredentials;
    private bool _isQueryReachEnd;
    /// <summary>
    /// Index 0 and size 15 are only starting values; the setters accept any int.
    /// </summary>
    private int _queryPageIndex = 0;
    private int _queryPageSize = 15;
    private int _queryTotalCount = 0;
    private int _queryCount = 0;

    public NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials? ZspaceCredentials
    {
        get => _zspaceCredentials;
        set => _zspaceCredentials = value;
    }

    public bool IsQueryReachEnd
    {
        get => _isQueryReachEnd;
        set => _isQueryReachEnd = value;
    }

    public int QueryPageIndex
    {
        get => _queryPageIndex;
        set => _queryPageIndex = value;
    }

    public int QueryPageSize
    {
        get => _queryPageSize;
        set => _queryPageSize = value;
    }

    public int QueryTotalCount
    {
        get => _queryTotalCount;
        set => _queryTotalCount = value;
    }

    public int QueryCount
    {
        get => _queryCount;
        set => _queryCount = value;
    }

    // 取消令牌
    public CancellationTokenSource CancelToken = new();
}
