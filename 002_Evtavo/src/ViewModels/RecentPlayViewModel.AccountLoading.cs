/*
 * Loads "recent play" items from Emby, Jellyfin, Fnos and Zspace accounts for this view model,
 * running one background query per account and reporting each found item through
 * NewRecentItemAddedEvent. The four credential-taking loaders build a fresh query-state object per
 * account, store it in a per-service list field, and set that service's loading flag while the
 * queries run. The single-argument overloads for Emby, Jellyfin and Fnos take no credentials and
 * run further queries against the state objects already in those lists. So a credential-taking
 * loader has to run before its matching overload, or that overload finds nothing to query.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Services;
using Microsoft.UI.Dispatching;
using System.Collections.Concurrent;
using CommunityToolkit.Mvvm.Messaging;

namespace Evtavo.ViewModels;

public partial class RecentPlayViewModel : ObservableRecipient, INavigationAware, INavigationApiCall, IRecipient<ProgressChangedMessage>
{
    #region
    /// <summary>
    /// Runs the first query for every Emby account in parallel and adds its items through
    /// NewRecentItemAddedEvent. Cancellations are ignored and failures are logged per account.
    /// </summary>
    private async Task LoadEmbyAccountsAsync(IList<ImageFileInfo> images, IEnumerable<NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials>? embyCredentials)
    {
        // 这里确保即便某个账户查询被取消了，后续逻辑也要走完
        var toExecute = new List<Task>();
        // A null credentials sequence becomes an empty one, so no tasks start and the loading flag
        // goes straight to false.
        foreach (var item in embyCredentials ?? [])
        {
            // Every account gets its own state object, starting at page 0 with 30 items per page;
            // the query mutates it, and the single-argument overload later skips it once
            // IsQueryReachEnd is true.
            var embyAcctInfo = new QueryEmbyRecentPlayInfo
            {
                EmbyCredentials = item,
                QueryPageIndex = 0,
                IsQueryReachEnd = false,
                QueryTotalCount = 0,
                QueryCount = 0,
                QueryPageSize = 30
            };
            // The state is stored before its task starts, so it stays in the list even if the
            // query is cancelled or fails.
            _EmbyQueryAccountInfoList.Add(embyAcctInfo);

            // The account's token is only checked before the delegate starts; if it is already
            // cancelled, the task ends as cancelled without running, and Task.WhenAll below
            // rethrows that as an OperationCanceledException.
            toExecute.Add(Task.Run(async () =>
            {
                try
                {
                    // The trailing null is passed the same way by every loader in this file.
                    await QueryEmbyRecentPlayData(embyAcctInfo, images, NewRecentItemAddedEvent, null);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    // Catching inside the task keeps one failing account from faulting the shared
                    // wait, so the other accounts' queries keep running and adding items.
                    LogService.Log(LogService.Labs.StopPlayFilter5.GetDescription()+ex.Message);
                }
            }, embyAcctInfo.CancelToken.Token));
        }

        // The flag reflects whether any account was started, e.g. two credentials give two tasks
        // and true, none gives false.
        IsLoadingmEmbyResProgress = toExecute.Count > 0;

        try
        {
            // Errors thrown by the queries are already caught inside each task, so this catch
            // mostly sees tasks that were cancelled before they started.
            await Task.WhenAll(toExecute);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            LogService.Log(LogService.Labs.StopPlayFilter6.GetDescription()+ex.Message);
        }

        // Reached after every task has finished, whatever the outcome, so the progress indicator
        // never stays on.
        IsLoadingmEmbyResProgress = false;
    }


    /// <summary>
    /// Same flow as the Emby loader, using the Jellyfin state list and the Jellyfin loading flag;
    /// its variable keeps the name embyAcctInfo.
    /// </summary>
    private async Task LoadJellyfinAccountsAsync(IList<ImageFileInfo> images, IEnumerable<NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials>? jellyfinCredentials)
    {
        // 这里确保即便某个账户查询被取消了，后续逻辑也要走完
        var toExecute = new List<Task>();
        foreach (var item in jellyfinCredentials ?? [])
        {
            var embyAcctInfo = new QueryJellyfinRecentPlayInfo
            {
                JellyfinCredentials = item,
                QueryPageIndex = 0,
                IsQueryReachEnd = false,
                QueryTotalCount = 0,
                QueryCount = 0,
                QueryPageSize = 30
            };
            _JellyfinQueryAccountInfoList.Add(embyAcctInfo);

            toExecute.Add(Task.Run(async () =>
            {
                try
                {
                    await QueryJellyfinRecentPlayData(embyAcctInfo, images, NewRecentItemAddedEvent, null);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    LogService.Log(LogService.Labs.StopPlayFilter6.GetDescription() + ex.Message);
                }
            }, embyAcctInfo.CancelToken.Token));
        }

        // True only when at least one Jellyfin account was queued.
        IsLoadingmJellyfinResProgress = toExecute.Count > 0;

        try
        {
            await Task.WhenAll(toExecute);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            LogService.Log(LogService.Labs.StopPlayFilter7.GetDescription() + ex.Message);
        }

        IsLoadingmJellyfinResProgress = false;
    }


    /// <summary>
    /// Same flow again for Fnos accounts, with their own list and loading flag.
    /// </summary>
    private async Task LoadFnosAccountsAsync(IList<ImageFileInfo> images, IEnumerable<NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials>? fnosCredentials)
    {
        // 这里确保即便某个账户查询被取消了，后续逻辑也要走完
        var toExecute = new List<Task>();
        foreach (var item in fnosCredentials ?? [])
        {
            var embyAcctInfo = new QueryFnosRecentPlayInfo
            {
                FnosCredentials = item,
                QueryPageIndex = 0,
                IsQueryReachEnd = false,
                QueryTotalCount = 0,
                QueryCount = 0,
                QueryPageSize = 30
            };
            _FnosQueryAccountInfoList.Add(embyAcctInfo);

            toExecute.Add(Task.Run(async () =>
            {
                try
                {
                    await QueryFnosRecentPlayData(embyAcctInfo, images, NewRecentItemAddedEvent, null);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    LogService.Log(LogService.Labs.StopPlayFilter7.GetDescription() + ex.Message);
                }
            }, embyAcctInfo.CancelToken.Token));
        }

        // True only when at least one Fnos account was queued.
        IsLoadingmFnosResProgress = toExecute.Count > 0;

        try
        {
            await Task.WhenAll(toExecute);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            LogService.Log(LogService.Labs.StopPlayFilter8.GetDescription() + ex.Message);
        }

        IsLoadingmFnosResProgress = false;
    }

    /// <summary>
    /// Same flow for Zspace accounts, which are stored in their own list and use their own loading
    /// flag.
    /// </summary>
    private async Task LoadZspaceAccountsAsync(IList<ImageFileInfo> images, IEnumerable<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials>? zspaceCredentials)
    {
        // 这里确保即便某个账户查询被取消了，后续逻辑也要走完
        var toExecute = new List<Task>();
        foreach (var item in zspaceCredentials ?? [])
        {
            var acctInfo = new QueryZspaceRecentPlayInfo
            {
                ZspaceCredentials = item,
                QueryPageIndex = 0,
                IsQueryReachEnd = false,
                QueryTotalCount = 0,
                QueryCount = 0,
                QueryPageSize = 30
            };
            _ZspaceQueryAccountInfoList.Add(acctInfo);

            toExecute.Add(Task.Run(async () =>
            {
                try
                {
                    await QueryZspaceRecentPlayData(acctInfo, images, NewRecentItemAddedEvent, null);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    LogService.Log(LogService.Labs.StopPlayFilter8.GetDescription() + ex.Message);
                }
            }, acctInfo.CancelToken.Token));
        }

        // True only when at least one Zspace account was queued.
        IsLoadingmZspaceResProgress = toExecute.Count > 0;

        try
        {
            await Task.WhenAll(toExecute);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            LogService.Log(LogService.Labs.StopPlayFilter9.GetDescription() + ex.Message);
        }

        IsLoadingmZspaceResProgress = false;
    }

    #endregion

    #region
    /// <summary>
    /// Runs another query for each stored Emby account without creating new state, and leaves the
    /// loading flag untouched.
    /// </summary>
    private async Task LoadEmbyAccountsAsync(IList<ImageFileInfo> imageFiles)
    {
        var toExecute = new List<Task>();
        // If no state objects have been stored yet, the loop does nothing and the method returns
        // at once.
        foreach (var queryInfo in _EmbyQueryAccountInfoList ?? [])
        {
            // Accounts marked as finished are skipped; if all of them are, the task list is empty
            // and the wait completes at once.
            if (!queryInfo.IsQueryReachEnd)
            {
                // Unlike the first-load lambdas, this one has no try/catch of its own, so a query
                // exception faults its task instead of being logged inside it.
                toExecute.Add(Task.Run(() => QueryEmbyRecentPlayData(queryInfo, imageFiles, NewRecentItemAddedEvent, null), queryInfo.CancelToken.Token));
            }
        }

        try
        {
            // Awaiting Task.WhenAll rethrows only the first fault, so one message is logged even
            // if several accounts failed; the other tasks still run to completion.
            await Task.WhenAll(toExecute);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            LogService.Log("RecentPlayViewModel LoadEmbyAccountsAsync：" + ex.Message);
        }
    }

    /// <summary>
    /// Jellyfin version of the follow-up query: stored accounts that have not reached the end are
    /// queried in parallel, and failures are logged once after all finish.
    /// </summary>
    private async Task LoadJellyfinAccountsAsync(IList<ImageFileInfo> imageFiles)
    {
        var toExecute = new List<Task>();
        foreach (var queryInfo in _JellyfinQueryAccountInfoList ?? [])
        {
            if (!queryInfo.IsQueryReachEnd)
            {
                // A failing query faults this task and surfaces through the Task.WhenAll await
                // below.
                toExecute.Add(Task.Run(() => QueryJellyfinRecentPlayData(queryInfo, imageFiles, NewRecentItemAddedEvent, null), queryInfo.CancelToken.Token));
            }
        }

        try
        {
            await Task.WhenAll(toExecute);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            LogService.Log("RecentPlayViewModel LoadJellyfinAccountsAsync：" + ex.Message);
        }
    }

    /// <summary>
    /// Fnos version of the same follow-up query over the stored Fnos states, with the same
    /// skip-at-end rule and a single logged failure.
    /// </summary>
    private async Task LoadFnosAccountsAsync(IList<ImageFileInfo> imageFiles)
    {
        var toExecute = new List<Task>();
        foreach (var queryInfo in _FnosQueryAccountInfoList ?? [])
        {
            if (!queryInfo.IsQueryReachEnd)
            {
                // A failing query faults this task and surfaces through the Task.WhenAll await
                // below.
                toExecute.Add(Task.Run(() => QueryFnosRecentPlayData(queryInfo, imageFiles, NewRecentItemAddedEvent, null), queryInfo.CancelToken.Token));
            }
        }

        try
        {
            await Task.WhenAll(toExecute);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            LogService.Log("RecentPlayViewModel LoadFnosAccountsAsync：" + ex.Message);
        }
    }

    #endregion

}
