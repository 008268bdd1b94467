/*
 * Pages in recently played entries for the view model's list from two media-server sources, with
 * each result page added to a caller-owned collection. The instance method asks a cached album
 * query for one page, which returns an Emby result and an Fnos result. On the first page it can
 * show the Emby data at once, and otherwise it prefers the Fnos result, treating failures as
 * navigation to connection or login pages. The static method reads one Fnos resume page per call
 * and advances the page cursor, total and end flag on the shared query-info object. It then builds
 * one recent-play entry per item and adds it to the list through the UI dispatcher.
 */
#nullable disable
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.ViewModels;
using Evtavo.Enums;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.Views;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Newtonsoft.Json.Serialization;
using SharpCompress;
using SharpDX;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Windows.Foundation;
using WinRT.Interop;

namespace Evtavo.ViewModels
{
    public partial class RecentPlayViewModel : ObservableRecipient, INavigationApiCall, INavigationAware, IRecipient<ProgressChangedMessage>
    {
        /// <summary>
        /// Returns true only when a page was applied to the list; false covers end of query,
        /// cancellation, missing data and API errors.
        /// </summary>
        public async Task<bool> EmbyLoadRecentPlayedAlbumAsync(QueryEmbyRecentPlayInfo _queryEmbyRecentPlayInfo, IList<ImageFileInfo> _datasourceList)
        {
            bool _ResultQueryRecentPlayItem = false;

            if (_queryEmbyRecentPlayInfo.IsQueryReachEnd)
            {
                return false;
            }

            // Checked before and after the await so a cancelled load never touches the list.
            if (_queryEmbyRecentPlayInfo.CancelToken.IsCancellationRequested)
            {
                return false;
            }

            // True if more than one account exists for any of the four server kinds; passed on so
            // entries can show whose account they came from.
            var bMultipleAccount = _bMultipleEmbyAccount || _bMultipleJellyfinAccount || _bMultipleFnosAccount || _bMultipleZspaceAccount;//账号是否多个
            (var _resultEmby, var _resultFnos) = await NtHelper.Query_AlbumsCached(Consts.NtEmbyName, Consts.NtEmbyName, Consts.NtEmbyName, _queryEmbyRecentPlayInfo.QueryPageIndex, _queryEmbyRecentPlayInfo.QueryPageSize);//查询具体网盘最近播放列表

            if (_queryEmbyRecentPlayInfo.CancelToken.IsCancellationRequested)
            {
                return false;
            }

            #region 处理暗码服务器获取信息
            var isSuccessed_backed = false;
            // Here page 1 is the first page. When Emby answers with a list and Fnos gives nothing,
            // the Emby page is shown right away.
            if (_queryEmbyRecentPlayInfo.QueryPageIndex == 1)
            {
                if (_resultEmby is object && _resultEmby.code == 0 && _resultEmby.data?.list is object && _resultFnos is null)
                {
                    LogService.Log(Consts.AlbumMJ_AddRecentPlayItemsMemberDebouncedByEmby, "EmbyLoadRecentPlayedAlbumAsync", "RecentPlayViewModel.cs", 824);
                    ApplyEmbyAlbumPage(_resultEmby, _queryEmbyRecentPlayInfo, _datasourceList, bMultipleAccount);
                    isSuccessed_backed = true;
                }
            }
            #endregion

            // Fnos is preferred; Emby is used only when Fnos returned null and Emby reported code
            // 0.
            var _result = _resultFnos;//优先服务器
            if (_result is null && _resultEmby is object && _resultEmby.code == 0)
            {
                // The Emby page was already applied above, so it is not applied twice.
                if (isSuccessed_backed)
                {
                    return true;
                }
                _result = _resultEmby;
                LogService.Log(Consts.AlbumMJ_FnosIsNullRecentPlayByEmby, "EmbyLoadRecentPlayedAlbumAsync", "RecentPlayViewModel.cs", 837);
            }

            // Both sources failed. Only the first page leads to the disconnected page, whose retry
            // command reloads the list; later pages just stop.
            if (_result is null)
            {
                if (_queryEmbyRecentPlayInfo.QueryPageIndex == 1)
                {
                    ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(OnRetryGetRecentPlayedList), false);
                }
                return false;
            }

            #region 处理Fnos api错误
            // This code is handled as a lost login: the saved account is cleared before going to
            // the logged-out page.
            if (10011 == _result.code)
            {
                GlobalSetting.Instance.ExitLoginAccount();//清除账号
                ShellPage.ShellNavigateToPage(this, typeof(UnLoggedViewModel).FullName);
                return false;
            }
            else if (_result.code != 0 || _result.data?.list is null/*拿到的检索集是null,中断检索*/)
            {
                // A non-zero code or a null list ends paging for this call without changing the
                // list.
                return false;
            }
            #endregion
            //添加到最近播放列表元素集
            if (isSuccessed_backed)
            {
                _datasourceList.Clear();
                _queryEmbyRecentPlayInfo.QueryCount = 0;
                LogService.Log(Consts.AlbumMJ_CleanRecentPlayAddedMemberDebouncedByFnos, "EmbyLoadRecentPlayedAlbumAsync", "RecentPlayViewModel.cs", 871);
            }

            ApplyEmbyAlbumPage(_result, _queryEmbyRecentPlayInfo, _datasourceList, bMultipleAccount);
            _ResultQueryRecentPlayItem = true;

            return _ResultQueryRecentPlayItem;
        }

        /// <summary>
        /// Returns the server's total record count, or 0 on invalid input, failure or cancellation.
        /// The query-info object carries the paging state between calls, so calls for one query
        /// must run in order.
        /// </summary>
        public static async Task<int> QueryFnosRecentPlayData(QueryFnosRecentPlayInfo _queryFnosRecentPlayInfo, IList<ImageFileInfo> _datasourceList, NewRecentItemAddedEventHandler _eventHandler, Action<int> _progressChanged = default)
        {
            #region 合法性检查
            // Each guard logs and returns 0 without changing the paging state.
            if (_queryFnosRecentPlayInfo == null)
            {
                LogService.Log(Consts.XrayCS_queryRecentPlayInfoNull, Consts.NtFnosName, "RecentPlayViewModel.cs", 1386);
                return 0;
            }

            if (_datasourceList == null)
            {
                LogService.Log(Consts.XrayCS_datasourceListNull, Consts.NtFnosName, "RecentPlayViewModel.cs", 1391);
                return 0;
            }

            if (_queryFnosRecentPlayInfo.FnosCredentials == null)
            {
                LogService.Log(Consts.XrayCS_retFNOSgaCredentialsNull, Consts.NtFnosName, "RecentPlayViewModel.cs", 1396);//QueryFnosRecentPlayInfo.FnosCredentials为null
                return 0;
            }

            // Once the end flag is set, further calls do nothing until the caller resets it.
            if (_queryFnosRecentPlayInfo.IsQueryReachEnd)
            {
                return 0;
            }

            // The account's display name is fetched once and stored on every entry of this page.
            var strUsn = await Evtavo.Helpers.NetDiskHelper.GetNetDiskUserName(Consts.NtFnosName, _queryFnosRecentPlayInfo.FnosCredentials.user_id ?? string.Empty);

            if (_queryFnosRecentPlayInfo.CancelToken.IsCancellationRequested)
            {
                return 0;
            }
            #endregion

            // Here the page index counts from zero: index 0 with size 20 starts at 0, and index 2
            // starts at 40.
            var queryStartIndex = _queryFnosRecentPlayInfo.QueryPageIndex * _queryFnosRecentPlayInfo.QueryPageSize;
            (var embyResult, var result) = await FetchResumePairAsync(Consts.NtFnosName, _queryFnosRecentPlayInfo.FnosCredentials.user_id ?? string.Empty, queryStartIndex, _queryFnosRecentPlayInfo.QueryPageSize,
                () => NetDiskHelper.FnosNetDisk.GetResume(_queryFnosRecentPlayInfo.FnosCredentials, queryStartIndex, _queryFnosRecentPlayInfo.QueryPageSize));
            var _FnosCacheApiResources = result;
            // The paired Emby result stands in for Fnos only on the first page, so later pages
            // never mix data from both sources.
            if (_FnosCacheApiResources == null && queryStartIndex == 0 && embyResult != null)
            {
                LogService.Log(Consts.Xray_FnosCacheResourcesIsNull, Consts.NtFnosName, "RecentPlayViewModel.cs", 1421);
                _FnosCacheApiResources = embyResult;
            }

            #region 其他状态检测
            // A failed request also sets the end flag, so the caller stops paging instead of
            // retrying the same page.
            if (_FnosCacheApiResources == null)
            {
                LogService.Log($"Fnos媒体服务器请求失败！[PageIndex:{_queryFnosRecentPlayInfo.QueryPageIndex}][userid:{_queryFnosRecentPlayInfo.FnosCredentials.user_id}]", Consts.NtFnosName, "RecentPlayViewModel.cs", 1426);
                _queryFnosRecentPlayInfo.IsQueryReachEnd = true;//标记为查询已到达末尾
                return 0;
            }
            else if (_queryFnosRecentPlayInfo.CancelToken.IsCancellationRequested)
            {
                return 0;
            }

            // The cursor and total move forward before the items are added, so the next call asks
            // for the following page even if this one is cancelled partway.
            _queryFnosRecentPlayInfo.QueryPageIndex = _queryFnosRecentPlayInfo.QueryPageIndex + 1;
            _queryFnosRecentPlayInfo.QueryTotalCount = _FnosCacheApiResources.TotalRecordCount;

            // The progress callback receives the server's total, not the number of items added.
            _progressChanged?.Invoke(_queryFnosRecentPlayInfo.QueryTotalCount);

            // An empty page is the normal end of the data and returns the total rather than 0.
            if (_FnosCacheApiResources.Items == null || _FnosCacheApiResources.Items.Count == 0)
            {
                _queryFnosRecentPlayInfo.IsQueryReachEnd = true;
                return _queryFnosRecentPlayInfo.QueryTotalCount;//没有元素可检索，检索完成
            }
            #endregion

            // The Fnos account list decides whether entries get the taller layout with a user
            // icon.
            IList<GetDriveAllTokens_RES.Fnos_credentials> fnosAccounts = await NetDiskHelper.GetFnosCredentialsAsync();//拿到所有飞牛账号
            var isShowUserIcon = await SetAccountCredentialsAsync(null, null, fnosAccounts, null);

            // Counts null and id-less entries too, so fallback timestamps stay tied to each item's
            // position on the page.
            var recentPlayCount = _FnosCacheApiResources.Items?.Count ?? 0;
            int rpIndex = -1;
            foreach (var item in _FnosCacheApiResources.Items ?? Enumerable.Empty<Item>())
            {
                // Incremented before the skip check, so skipped items still use up a position.
                rpIndex++;
                #region 上下文检索状态检查
                if (_queryFnosRecentPlayInfo.CancelToken.IsCancellationRequested)
                {
                    return 0;
                }
                else if (item == null || string.IsNullOrEmpty(item.Id))
                {
                    continue;
                }
                #endregion

                //拿最近桌面但集播放时间
                var _recentlyPlayedSingleEpisodeDesktopUnixTimeSpan = 0ul;
                // One detail request per item, used only for the last-played date.
                var _embyMediaItemDetailInfo = await NetDiskHelper.FnosNetDisk.GetMediaItemDetailInfo(_queryFnosRecentPlayInfo.FnosCredentials, item.Id, false);
                if (_queryFnosRecentPlayInfo.CancelToken.IsCancellationRequested)
                {
                    return 0;
                }
                DateTime? _lastPlayedDate = _embyMediaItemDetailInfo?.UserData?.LastPlayedDate;
                // A missing date or a zero date leaves the timestamp at 0.
                if (_lastPlayedDate is DateTime dtLastPlayedDate && dtLastPlayedDate.Ticks > 0)
                {
                    _recentlyPlayedSingleEpisodeDesktopUnixTimeSpan = dtLastPlayedDate.ToUnixTimestamp();//飞牛的时间戳，为了统一时间戳处理
                }
                LogService.Log($"Fnos:{item.Name} [itemId:{item.Id}] 最近桌面时间LastPlayedDate:{_lastPlayedDate?.ToString("yyyy/MM/dd HH:mm:ss fff")}({_lastPlayedDate?.Kind.ToString()})[{_recentlyPlayedSingleEpisodeDesktopUnixTimeSpan}]硬件时间:{DateTime.Now.ToUnixTimestamp()}[相差{((long)DateTime.Now.ToUnixTimestamp() / 1000 - (long)_recentlyPlayedSingleEpisodeDesktopUnixTimeSpan / 1000)}S]", Consts.NtFnosName, "RecentPlayViewModel.cs", 1490);

                // A zero timestamp is replaced by a falling rank so undated items keep server
                // order: with 5 items, index 0 gets 5 and index 4 gets 1. These small values sort
                // below any real timestamp.
                if (_recentlyPlayedSingleEpisodeDesktopUnixTimeSpan == 0 && recentPlayCount > 0)
                {//目前飞牛返回的item的item_type为Episode时，且返回结果中LastPlayedDate字段为null，就给重新赋值（根据检索索引赋值，越往后越动态降低时间随机性 ），以解决飞牛的UI随机乱排问题
                    _recentlyPlayedSingleEpisodeDesktopUnixTimeSpan = (ulong)(recentPlayCount - rpIndex);
                }

                // Fills the watched and total durations used for the progress shown on the entry.
                NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(in item, out uint watch_duration, out uint total_duration);

                var prItemID = item.MediaSources?.FirstOrDefault()?.ItemId;

                var tmp_backdrop = item.ImageTags?.Backdrop;
                var tmp_primary = item.ImageTags?.Primary;

                string imageUrl;
                // For an episode-like item with a series, a media-source id and a backdrop tag,
                // the backdrop of the media-source item is used.
                if (!string.IsNullOrEmpty(item.SeriesId) && !string.IsNullOrEmpty(prItemID) && !string.IsNullOrEmpty(tmp_backdrop))
                {//因为播放记录刷新是项目级别，因此，只能获取到Backdrop,先获取term的0层级，再获取1层级.其他情况相同
                    imageUrl = NetDiskHelper.FnosNetDisk.GetFnosPicUrl(_queryFnosRecentPlayInfo.FnosCredentials, prItemID, ImageType.Backdrop, tmp_backdrop, 1280);
                }
                else
                {
                    // Otherwise the series image is preferred over the item's own, and the
                    // backdrop tag is preferred over the primary tag. Both tags are still
                    // requested as a Backdrop image 1280 wide.
                    var tmp_itemId = string.IsNullOrEmpty(item.SeriesId) ? item.Id : item.SeriesId;
                    var tmp_imgTag = !string.IsNullOrEmpty(tmp_backdrop) ? tmp_backdrop : tmp_primary;
                    imageUrl = NetDiskHelper.FnosNetDisk.GetFnosPicUrl(_queryFnosRecentPlayInfo.FnosCredentials, tmp_itemId, ImageType.Backdrop, tmp_imgTag, 1280);
                }
                var op = new Base_File_Info
                {
                    drive_path_info = new Drive_Path_Info()
                    {
                        drive_type = Consts.NtFnosName
                    },
                    watched_duration = watch_duration,
                    total_duration = total_duration,
                    id = item.Id
                };
                // Joins series, season and item name with the navigation separator, skipping empty
                // parts: "A", empty and "B" give "A" + separator + "B".
                string txtStr = string.Empty;
                if (!string.IsNullOrEmpty(item.SeriesName))
                {
                    if (!string.IsNullOrEmpty(txtStr)) txtStr += Consts.NavigationTagSeperaterStr;
                    txtStr += item.SeriesName;
                }
                if (!string.IsNullOrEmpty(item.SeasonName))
                {
                    if (!string.IsNullOrEmpty(txtStr)) txtStr += Consts.NavigationTagSeperaterStr;
                    txtStr += item.SeasonName;
                }
                if (!string.IsNullOrEmpty(item.Name))
                {
                    if (!string.IsNullOrEmpty(txtStr)) txtStr += Consts.NavigationTagSeperaterStr;
                    txtStr += item.Name;
                }

                // Keeps the credentials and the raw item on the entry for later use by playback or
                // navigation.
                var _fnosRelatedInfo = new FnosRelatedInfo(_queryFnosRecentPlayInfo.FnosCredentials, item, strUsn, Consts.NavigationDefaultUserName, Consts.NavigationDefaultUserName);
                var imgFileInfo = new RecentPlayImageFileInfo(txtStr, imageUrl, item.Id, op, item.Id, NetDiskHelper.EmbyNetDisk.ToEmMediaType(item.Type), _recentlyPlayedSingleEpisodeDesktopUnixTimeSpan, Consts.NavigationDefaultUserName, fnosRelatedInfo: _fnosRelatedInfo, playterTitle: txtStr, embyUserName: strUsn)
                {
                    IsExtendHeight = isShowUserIcon
                };

                // The list is changed only on the UI thread. The enqueue result is ignored, so the
                // method may return before the entries appear, and a cancellation return leaves
                // the entries already queued in place.
                _ = UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, () => { _datasourceList.Add(imgFileInfo); });
            }

            // Reached after a complete page; the returned total lets the caller compare it with
            // how many entries it has loaded.
            return _queryFnosRecentPlayInfo.QueryTotalCount;
        }
    }
}
