/*
 * Handles a click on a recent-play entry on the home page and runs the page's two-pass content
 * load. A click checks the entry and asks MainWindowManager to activate it. If that does not
 * succeed, it builds a new media view model from the entry and plays it, then moves the entry to
 * the front of the recent list. For TV episodes it also fills the player queue from whichever
 * server record the entry carries. Both paths depend on page state shared with the rest of the
 * class: _bIsPageUnloaded is checked after awaits in the click handler, and the icon-toggle flag
 * keeps StartLoadAsync from running twice at once.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Converters.Extra;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;

namespace Evtavo.Views
{
    public sealed partial class HomePage : global::Microsoft.UI.Xaml.Controls.Page, global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// An async void event handler, so results are never returned to the caller; each failed
        /// check below logs an error and returns early.
        /// </summary>
        private async void OnItemClickAsync(object sender, global::Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
        {
            var clickedItem = e.ClickedItem as RecentPlayImageFileInfo;
            
            if (clickedItem == null)
            {
                LogService.Log(Constant_NullValue, EmLogLevel.LOG_ERR, EmLogType.LOG_APP_MEMO, 37);
                return;
            }

            // The file id is the key for both activating the item and finding it again in the
            // recent list, so an entry without one stops here.
            var validCollectionId = clickedItem.Base_File_Info?.id ?? string.Empty;
            if (string.IsNullOrEmpty(validCollectionId))
            {
                LogService.Log(Constant_InvalidParameter+clickedItem.ToString(), EmLogLevel.LOG_ERR, EmLogType.LOG_APP_MEMO, 45);
                return;
            }

            // When ActivateItem returns true, the rest of the handler is skipped: no new playback,
            // no reordering, no queue.
            if (App.GetService<MainWindowManager>().ActivateItem(validCollectionId, true))
            {
                LogService.Log(Constant_Matching + validCollectionId + Constant_SelectSameItem, EmLogLevel.LOG_ERR, EmLogType.LOG_APP_MEMO, 50);
                return;
            }

            // The old queue is cleared and the window activated before the new media is created,
            // played or queued below.
            App.GetService<MainWindowManager>().ClearQueue();
            await App.GetService<MainWindowManager>().ActivateWindowAsync(false);

            // The page may have unloaded while the window was being activated; returning here
            // keeps the handler from touching its view model afterwards.
            if (_bIsPageUnloaded)
                return;
            var mediaType = clickedItem.MediaType;
            var baseFileInfo = clickedItem.Base_File_Info ?? new NtHelperRecord.Base_File_Info();
            var imageUri = clickedItem.ImageUri;
            // A non-empty PlayerTitle wins; for example, PlayerTitle "" with ImageName "X" gives
            // "X".
            var imageName = !string.IsNullOrEmpty(clickedItem.PlayerTitle) ? clickedItem.PlayerTitle : clickedItem.ImageName;
            var imageTmdbId = clickedItem.ImageTmdbId;
            var collectionId = clickedItem.CollectionId ?? Constant_DoubleDash_Empty;
            var mediaId = clickedItem.MediaId;
            // Missing season and episode indexes become 0 rather than null.
            var seasonIndex = clickedItem.SeasonIndex ?? 0;
            var episodeIndex = clickedItem.EpisodeIndex ?? 0;

            var playRelatedInfo = new PlayRelatedInfo(
                mediaType,
                baseFileInfo,
                imageUri,
                imageName,
                imageTmdbId,
                collectionId,
                mediaId,
                seasonIndex,
                episodeIndex,
                false,
                clickedItem.EmbyRelatedInfo,
                clickedItem.JellyfinRelatedInfo,
                clickedItem.FnosRelatedInfo,
                clickedItem.ZspaceRelatedInfo,
                clickedItem.SessionTitle,
                clickedItem.SessionSubtitle
            );

            // The same unload check follows this await. A null view model is logged and nothing is
            // played.
            var mediaViewModel = await NetDiskHelper.CreateNewMediaViewModel(playRelatedInfo);
            if (_bIsPageUnloaded)
                return;
            if (mediaViewModel == null)
            {
                LogService.Log(Constant_AddMainWindowVideoTitle, EmLogLevel.LOG_ERR, EmLogType.LOG_APP_MEMO, 84);
                return;
            }

            App.GetService<MainWindowManager>().PlayMedia(mediaViewModel);

            // Moves the clicked entry to the front under syncLock, applying the same remove and
            // insert to Images and ImagesDisplay so the two lists stay in the same order. With [A,
            // B, C] and C clicked, both become [C, A, B]. If the entry is already first in Images,
            // nothing changes.
            lock (syncLock)
            {
                if (ViewModel.RecentPlayListSectionViewModel != null)
                {
                    var matchedItem = ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.FirstOrDefault(x => x.Base_File_Info?.id == clickedItem.Base_File_Info?.id);
                    if ((matchedItem != null)&&(ViewModel.RecentPlayListSectionViewModel.Images[0]!= matchedItem))
                    {
                        //从原位置删除
                        ViewModel.RecentPlayListSectionViewModel.Images.Remove(matchedItem);
                        ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Remove(matchedItem);
                        //移动到第一个
                        ViewModel.RecentPlayListSectionViewModel.Images.Insert(0, matchedItem);
                        ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Insert(0, matchedItem);
                    }
                }
            }

            // Only TV episodes get a series queue. Server records are tried in the order Emby,
            // Jellyfin, Fnos, Zspace, with a TMDB lookup as the last resort. Playback has already
            // started, so a failure here only leaves the queue unset.
            if (clickedItem.MediaType.Equals(EmMediaType.EmMediaType_TVEPISODE))
            {
                if (clickedItem.EmbyRelatedInfo != null)
                {
                    var credential = clickedItem.EmbyRelatedInfo!.Credential;
                    // SeriesId falls back to the item's own Id. If both are missing, there is no
                    // series to load.
                    var seriesId = clickedItem.EmbyRelatedInfo?.Item.SeriesId ?? clickedItem.EmbyRelatedInfo?.Item.Id;
                    if (string.IsNullOrEmpty(seriesId))
                    {
                        LogService.Log(Constant_InvalidEmbySeriesId, EmLogLevel.LOG_ERR, EmLogType.LOG_APP_MEMO, 120);
                        return;
                    }
                    // Both parts of the returned pair must be non-null. Only Item2 is passed on as
                    // the queue source.
                    var relatedInfo = await EmbyVideoDetailPage.GetEmbyTvSeriesRelatedInfo(credential, seriesId);
                    if ((relatedInfo.Item1 == null) || (relatedInfo.Item2 == null))
                    {
                        LogService.Log(Constant_GetEmbyTvSeriesRelatedInfoFail + $" {seriesId}", EmLogLevel.LOG_ERR, EmLogType.LOG_APP_MEMO, 128);
                        return;
                    }

                    await EmbyVideoDetailPage.SetEmbyPlayListQueueToPlayer(credential, mediaViewModel, relatedInfo.Item2!);
                }
                else if (clickedItem.JellyfinRelatedInfo != null)
                {
                    var credential = clickedItem.JellyfinRelatedInfo!.Credential;
                    var seriesId = clickedItem.JellyfinRelatedInfo?.Item.SeriesId ?? clickedItem.JellyfinRelatedInfo?.Item.Id;
                    if (string.IsNullOrEmpty(seriesId))
                    {
                        LogService.Log(Constant_InvalidEmbySeriesId, EmLogLevel.LOG_ERR, EmLogType.LOG_APP_MEMO, 141);
                        return;
                    }
                    var relatedInfo = await JellyfinVideoDetailPage.GetJellyfinTvSeriesRelatedInfo(credential, seriesId);
                    if ((relatedInfo.Item1 == null) || (relatedInfo.Item2 == null))
                    {
                        LogService.Log("GetJellyfinTvSeriesRelatedInfo Fail: " + $" {seriesId}", EmLogLevel.LOG_ERR, EmLogType.LOG_APP_MEMO, 149);
                        return;
                    }

                    await JellyfinVideoDetailPage.SetJellyfinPlayListQueueToPlayer(credential, mediaViewModel, relatedInfo.Item2!);
                }
                else if (clickedItem.FnosRelatedInfo != null)
                {
                    var credential = clickedItem.FnosRelatedInfo!.Credential;
                    var seriesId = clickedItem.FnosRelatedInfo?.Item.SeriesId ?? clickedItem.FnosRelatedInfo?.Item.Id;
                    if (string.IsNullOrEmpty(seriesId))
                    {
                        LogService.Log(Constant_InvalidEmbySeriesId, EmLogLevel.LOG_ERR, EmLogType.LOG_APP_MEMO, 162);
                        return;
                    }
                    var relatedInfo = await FnosVideoDetailPage.GetFnosTvSeriesRelatedInfo(credential, seriesId);
                    if ((relatedInfo.Item1 == null) || (relatedInfo.Item2 == null))
                    {
                        LogService.Log(Constant_GetFnosTvSeriesRelatedInfoFail + $" {seriesId}", EmLogLevel.LOG_ERR, EmLogType.LOG_APP_MEMO, 170);
                        return;
                    }

                    await FnosVideoDetailPage.SetFnosPlayListQueueToPlayer(credential, mediaViewModel, relatedInfo.Item2!);
                }
                else if (clickedItem.ZspaceRelatedInfo != null)
                {
                    var credential = clickedItem.ZspaceRelatedInfo!.Credential;
                    var seriesId = clickedItem.ZspaceRelatedInfo?.Item.SeriesId ?? clickedItem.ZspaceRelatedInfo?.Item.Id;
                    if (string.IsNullOrEmpty(seriesId))
                    {
                        LogService.Log(Constant_InvalidZspaceSeriesId, EmLogLevel.LOG_ERR, EmLogType.LOG_APP_MEMO, 183);
                        return;
                    }
                    var relatedInfo = await ZspaceVideoDetailPage.GetZspaceTvSeriesRelatedInfo(credential, seriesId);
                    if ((relatedInfo.Item1 == null) || (relatedInfo.Item2 == null))
                    {
                        LogService.Log(Constant_GetZspaceTvSeriesRelatedInfoFail + $" {seriesId}", EmLogLevel.LOG_ERR, EmLogType.LOG_APP_MEMO, 191);
                        return;
                    }

                    await ZspaceVideoDetailPage.SetZspacePlayListQueueToPlayer(credential, mediaViewModel, relatedInfo.Item2!);
                }
                else
                {
                    // Without a server record, series details are fetched by TMDB id. A code of 0
                    // counts as success; any other result leaves the queue unset without logging.
                    var resTemp = await NtHelper.Query_TVSeriesDetails(clickedItem.ImageTmdbId);
                    if ((resTemp != null) && (resTemp.code == 0))
                    {
                        TVSeriesVideoDetailPage.SetTVSeriesPlayListQueueToPlayer(resTemp?.data, mediaViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the home sections in two passes and falls back to another page when none result.
        /// </summary>
        private async Task StartLoadAsync()
        {
            // The icon-toggle flag serves as a re-entrancy guard. It is set here and cleared at
            // the end, so a second call while loading does nothing.
            if (GetIconToggled())
                return;

            SetIconToggled(true);
            // Clears both width coordinators and sets lastKnownWidth to -1, a value no measured
            // width takes, so sizing starts over with the fresh content.
            VerticalPosterWidthCoordinator.Clear();
            HorizontalMediaWidthCoordinator.Clear();
            lastKnownWidth = -1d;
            GlobalSetting.Instance.ResetPageRefresh();
            GlobalSetting.Instance._bHomePageResourceNeedRefresh = false;
            ViewModel.IsShowLoadingProgress = true;

            // The first pass is called with (true, false). If it reports success, the progress
            // indicator is hidden early so its content shows while the second pass, given that
            // result, runs.
            var loaded = await LoadHomeContentAsync(true, false);
            if (loaded)
            {
                ViewModel.IsShowLoadingProgress = false;
            }

            await LoadHomeContentAsync(false, loaded);
            ViewModel.IsShowLoadingProgress = false;
            // An empty SectionPanelList marks the page as having no resources. The shell then
            // moves to the LackRes page, handing it a command that navigates back home.
            ViewModel._bHomePageNoResource = ViewModel.SectionPanelList.Count == 0;
            if (ViewModel._bHomePageNoResource)
            {
                ShellPage.ShellNavigateToPage(this, typeof(LackResViewModel).FullName, new RelayCommand<object>(NavigateToHome), false);
            }

            // Released only after both passes and any navigation have finished.
            SetIconToggled(false);
        }
    }
}
