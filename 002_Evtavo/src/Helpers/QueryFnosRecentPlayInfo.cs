/*
 * Tracks the paging state of a recent-play query against a Fnos server, alongside its credentials
 * and a cancellation source. Every property is a plain pass-through to its field with no
 * validation, so the caller alone decides when to move to the next page or mark the results as
 * exhausted.
 */
using System.Threading;

namespace Evtavo.Helpers;

public class QueryFnosRecentPlayInfo
{
    private NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials? _fnosCredentials;
    /// <summary>
    /// False by default, so a new instance reads as having more results to fetch.
    /// </summary>
    private bool _isQueryReachEnd;
    private int _queryPageIndex = 0;
    private int _queryPageSize = 15;
    private int _queryTotalCount = 0;
    private int _queryCount = 0;

    public NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials? FnosCredentials
    {
        get => _fnosCredentials;
        set => _fnosCredentials = value;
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
