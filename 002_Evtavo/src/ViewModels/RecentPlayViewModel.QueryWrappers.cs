/*
 * Queries recent-play data for several kinds of accounts and makes sure a failed or cancelled
 * query never escapes to the caller. Zspace accounts are queried concurrently, one task per
 * account, and the method waits for all of them. The Emby, Jellyfin and Fnos wrappers each handle
 * one item by calling the four-argument overload with a trailing null. In every path, cancellation
 * is silently ignored and any other exception is logged at error level with the class name and the
 * calling line. All results go into the shared images list passed in.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using static Evtavo.Helpers.NetDiskHelper;
using Evtavo.Messages;
using Evtavo.Services;
using Sentry;
using System.Collections.Concurrent;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord;

namespace Evtavo.ViewModels;

public partial class RecentPlayViewModel : ObservableRecipient, INavigationAware, IRecipient<ProgressChangedMessage>, INavigationApiCall
{
    // Log texts of the query wrappers; the code does not show the message.
    private const string LOG_QueryRecentPlayDataFailed = "";
    private const string LOG_LOGLEVEL_ERROR = LogService.LogLevel.Error;
    private const string LOG_BACKGROUNDNAME = nameof(RecentPlayViewModel);

    /// <summary>
    /// The caller passes no argument, so the line number of the call site is filled in for it and
    /// returned; this tags each log entry with where it was written.
    /// </summary>
    private static int LINENUMBER([System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0) => lineNumber;

    #region 数据查询
    private async Task LoadZspaceAccountsAsync(IList<ImageFileInfo> images)
    {

        var obTasks = new List<Task>();

        // A null account list is treated as empty, so no tasks start and the method returns at
        // once.
        foreach (var queryZspaceRecentInfo in _ZspaceQueryAccountInfoList ?? Enumerable.Empty<QueryZspaceRecentPlayInfo>())
        {
            if (queryZspaceRecentInfo.IsQueryReachEnd)
            {
                continue; // 如果查询已达到末尾，跳过该账号的查询
            }
            // Passing the account's token to Task.Run means a task that is cancelled before it
            // starts never runs the query. It ends as cancelled, which surfaces at the WhenAll
            // below.
            obTasks.Add(Task.Run(async () =>
            {
                try
                {
                    await QueryZspaceRecentPlayData(queryZspaceRecentInfo, images, NewRecentItemAddedEvent, null);
                }
                catch (OperationCanceledException)
                {
                    // 查询已被取消，直接忽略
                }
                catch (Exception ex)
                {
                    LogService.Log(LOG_QueryRecentPlayDataFailed + ex.Message, LOG_LOGLEVEL_ERROR, LOG_BACKGROUNDNAME, LINENUMBER());
                }
            }, queryZspaceRecentInfo.CancelToken.Token));
        }

        // The delegates catch their own errors, so WhenAll normally faults only when a task was
        // cancelled before starting.
        try
        {
            await Task.WhenAll(obTasks);
        }
        catch (OperationCanceledException)
        {
            // 查询已被取消，直接退出
        }
        catch (Exception ex)
        {
            LogService.Log(LOG_QueryRecentPlayDataFailed + ex.Message, LOG_LOGLEVEL_ERROR, LOG_BACKGROUNDNAME, LINENUMBER());
        }
        return;
    }

    private static async Task QueryEmbyRecentPlayData(QueryEmbyRecentPlayInfo item, IList<ImageFileInfo> images, NewRecentItemAddedEventHandler? newRecentItemAdded)
    {
        try
        {
            // This is not recursion: the four-argument call resolves to a different overload.
            await QueryEmbyRecentPlayData(item, images, newRecentItemAdded, null);
        }
        catch (OperationCanceledException)
        {
            // 查询已被取消，直接忽略
        }
        catch (Exception ex)
        {
            LogService.Log(LOG_QueryRecentPlayDataFailed + ex.Message, LOG_LOGLEVEL_ERROR, LOG_BACKGROUNDNAME, LINENUMBER());
        }
        return;
    }

    private static async Task QueryJellyfinRecentPlayData(QueryJellyfinRecentPlayInfo item, IList<ImageFileInfo> images, NewRecentItemAddedEventHandler? newRecentItemAdded)
    {
        try
        {
            await QueryJellyfinRecentPlayData(item, images, newRecentItemAdded, null);
        }
        catch (OperationCanceledException)
        {
            // 查询已被取消，直接忽略
        }
        catch (Exception ex)
        {
            LogService.Log(LOG_QueryRecentPlayDataFailed + ex.Message, LOG_LOGLEVEL_ERROR, LOG_BACKGROUNDNAME, LINENUMBER());
        }
        return;
    }

    private static async Task QueryFnosRecentPlayData(QueryFnosRecentPlayInfo item, IList<ImageFileInfo> images, NewRecentItemAddedEventHandler? newRecentItemAdded)
    {
        try
        {
            await QueryFnosRecentPlayData(item, images, newRecentItemAdded, null);
        }
        catch (OperationCanceledException)
        {
            // 查询已被取消，直接忽略
        }
        catch (Exception ex)
        {
            LogService.Log(LOG_QueryRecentPlayDataFailed + ex.Message, LOG_LOGLEVEL_ERROR, LOG_BACKGROUNDNAME, LINENUMBER());
        }
        return;
    }
    #endregion 数据查询

}
