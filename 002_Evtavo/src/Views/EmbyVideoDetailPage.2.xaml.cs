using CommunityToolkit.Mvvm.Input;
using Evtavo.Helpers;
using Evtavo.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media.Animation;
using System.Diagnostics;
using System.Text.Json;
using Windows.ApplicationModel.DataTransfer;
using Windows.System;
using CommunityToolkit.WinUI;
using static Evtavo.Helpers.NtHelper;
using Microsoft.UI.Xaml.Media;

namespace Evtavo.Views;

public sealed partial class EmbyVideoDetailPage : Page
{
    private void OnPreviousPageClick(object sender, RoutedEventArgs e)
    {
        var delayedScrollHandler = new DelayedScrollHandler();
        delayedScrollHandler.Page = this;
        var previousStartIndex = GetSeasonStartIndex();
        // Going back is clamped at 0. With a page size of 10, an index of 5 goes to 0, not -5.
        if (GetSeasonIndex() - GetSeasonPageSize() <= 0)
        {
            SetSeasonIndex(0);
        }
        else
        {
            SetSeasonIndex(GetSeasonIndex() - GetSeasonPageSize());
        }
        // The loaded window covers two pages from the new index, so the page after it is already
        // present when scrolling forward.
        ExpandSeasonWindow(GetSeasonIndex(), 2 * GetSeasonPageSize());
        delayedScrollHandler.ScrollIndex = GetSeasonIndex();
        // When the window's start moves earlier, items are inserted in front of the visible ones.
        // The viewer jumps, without animation, to where the old first item now sits so the strip
        // doesn't appear to shift. The animated scroll to the new index is queued on the
        // dispatcher so it runs after that jump has been laid out.
        if (GetSeasonStartIndex() < previousStartIndex)
        {
            // Layout must be current before offsets are measured, or the offsets of the newly
            // inserted items would be wrong.
            seasonEpisodeListBox.UpdateLayout();
            var keptHorizontalOffset = GetSeasonScrollOffset(previousStartIndex);
            seasonScrollViewer.ChangeView(keptHorizontalOffset, null, null, true);
            UIDispatcher.TryEnqueue(delayedScrollHandler.Run);
        }
        else
        {
            var newHorizontalOffset = GetSeasonScrollOffset(delayedScrollHandler.ScrollIndex);
            seasonScrollViewer.ChangeView(newHorizontalOffset, null, null);
        }
        UpdateSeasonSwitchState();
    }

    private void OnNextPageClick(object sender, RoutedEventArgs e)
    {
        // Going forward is clamped so the last page is always full. With 25 items and a page size
        // of 10, index 10 goes to 15 (10 + 20 >= 25) rather than 20.
        if (GetSeasonIndex() + GetSeasonPageSize() * 2 >= GetSeasonCount())
        {
            SetSeasonIndex(GetSeasonCount() - GetSeasonPageSize());
        }
        else
        {
            SetSeasonIndex(GetSeasonIndex() + GetSeasonPageSize());
        }
        ExpandSeasonWindow(GetSeasonIndex(), 2 * GetSeasonPageSize());
        var newHorizontalOffset = GetSeasonScrollOffset(GetSeasonIndex());
        seasonScrollViewer.ChangeView(newHorizontalOffset, null, null);
        UpdateSeasonSwitchState();
    }

    private void OnDialogCloseClick(object sender, RoutedEventArgs e)
    {
        infoDialog.Hide();
    }

    /// <summary>
    /// A right click selects the item first, so anything acting on the selection uses the item
    /// clicked.
    /// </summary>
    [RelayCommand]
    private void EpisodeListBoxRightClick(ListBoxItem listBoxItem)
    {
        if (!listBoxItem.IsSelected)
        {
            listBoxItem.IsSelected = true;
        }
    }

    [RelayCommand]
    private void EpisodeListBoxLeftClick(ListBoxItem listBoxItem)
    {
        if (!listBoxItem.IsSelected)
        {
            listBoxItem.IsSelected = true;
        }
    }

    /// <summary>
    /// The clicked item is selected before playing, so playback starts from it and not from a stale
    /// selection. A null item just plays the current selection.
    /// </summary>
    [RelayCommand]
    private async Task EpisodeListBoxPlayButtonClick(ListBoxItem? listBoxItem)
    {
        if (listBoxItem?.IsSelected == false)
        {
            listBoxItem.IsSelected = true;
        }

        await PlayCurrentSeasonOrEpisodesAsync();
    }

    /// <summary>
    /// Only episode items trigger a detail load. Cleared selections and other item types are
    /// ignored.
    /// </summary>
    private async void OnEpisodeSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (seasonEpisodeListBox.SelectedItem is not Evtavo.Helpers.EmbyRecord.Item selectedEpisodeInfo)
        {
            return;
        }
        await UpdateSelectionEpisodeInfo(selectedEpisodeInfo);
    }

    /// <summary>
    /// True only while this page is the shell's current navigation target, so work finishing after
    /// navigating away can be told apart.
    /// </summary>
    private bool IsCurrentNavigatePage()
    {
        return (App.MainWindow.Content as ShellPage)?.ViewModel.CurrNavigatePage == this;
    }

    private async Task<bool> ValidateImageAsync(EmbyImageFileInfo coverImageInfo)
    {
        var isCoverImageSourceSetSuccessfully = false;
        var hCoverImage = await FunctionHelper.CreateFileAsync(Path.Combine(coverImageInfo.Folder, coverImageInfo.Filename));
        if (hCoverImage is not null)
        {
            using (var fCoverImage = new FileStream(hCoverImage.SafeFileHandle, FileAccess.Read))
            {
                var bi = new Microsoft.UI.Xaml.Media.Imaging.BitmapImage
                {
                    DecodePixelHeight = 2592
                };
                _ = Task.Factory.StartNew(async () =>
                {
                    _ = await bi.SetSourceAsync(fCoverImage.AsRandomAccessStream());
                    backdropImage.Dispatch(() =>
                    {
                        backdropImage.Source = bi;
                        isCoverImageSourceSetSuccessfully = true;
                    });
                }).ContinueWith(taskResult =>
                {
                    Debug.WriteLine($"---> Something bad happened! {taskResult.Exception}");
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            return isCoverImageSourceSetSuccessfully;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Fetches a series' seasons, then each season's episodes, one request per season. The episode
    /// lists follow the season order, minus any season that was skipped.
    /// </summary>
    public static async Task<(EmbyRecord.EmbyTVSeriesSeasonInfo TVSeriesSeasonInfo, IList<EmbyRecord.EmbyTVSeriesEpisodeInfo> TVSeriesEpisodeInfo)> GetEmbyTvSeriesRelatedInfo(Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials credential, string seriesId)
    {
        var getEmbyTvSeriesSeasonInfoRequest = new HttpRequestMessage(HttpMethod.Get, $"/emby/Shows/{seriesId}/Seasons");
        getEmbyTvSeriesSeasonInfoRequest.Headers.Add("X-Emby-Authorization", $@"Emby Client=""Evtavo"",
Device=""{CurrentCpuRam.GetOsMachineInfo().GetAwaiter().GetResult().DeviceModelInfo.ProductName}"",
DeviceId=""{onoffDevice.GetSpecialDeviceId()}"",
Version=""1.15.1.0"", Token=""{credential.Token}""
");
        var embyTvSeriesSeasonInfoResponse = await EmbyClientService.zExecuteWithRotationAndRetryAsync(getEmbyTvSeriesSeasonInfoRequest, "Emby TV series season");
        // If the season request is rejected as unauthorized, an empty season info and no episodes
        // are returned rather than throwing.
        if (embyTvSeriesSeasonInfoResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
        {
            return (new EmbyRecord.EmbyTVSeriesSeasonInfo(), new List<EmbyRecord.EmbyTVSeriesEpisodeInfo>());
        }
        var embyTvSeriesSeasonInfoResponseHttpResponseMessage = await embyTvSeriesSeasonInfoResponse.Content.ReadAsStringAsync();
        var embyTvSeriesSeasonInfoResponseContent = JsonSerializer.Deserialize<EmbyRecord.EmbyTVSeriesSeasonInfo>(embyTvSeriesSeasonInfoResponseHttpResponseMessage);

        var episodeInfo = new List<EmbyRecord.EmbyTVSeriesEpisodeInfo>();
        foreach (var item in embyTvSeriesSeasonInfoResponseContent?.Items ?? new List<EmbyRecord.Item>())
        {
            var getEmbyTvSeriesEpisodeInfoRequest = new HttpRequestMessage(HttpMethod.Get, $"/emby/Shows/{seriesId}/Episodes?SeasonId={item.Id}&Fields=Overview,ImageTags,LocalTrailerCount,CriticRating,MediaSources&IsMissing=false");
            getEmbyTvSeriesEpisodeInfoRequest.Headers.Add("X-Emby-Authorization", $@"Emby Client=""Evtavo"",
Device=""{CurrentCpuRam.GetOsMachineInfo().GetAwaiter().GetResult().DeviceModelInfo.ProductName}"",
DeviceId=""{onoffDevice.GetSpecialDeviceId()}"",
Version=""1.15.1.0"", Token=""{credential.Token}""
");
            var embyTvSeriesEpisodeInfoResponse = await EmbyClientService.zExecuteWithRotationAndRetryAsync(getEmbyTvSeriesEpisodeInfoRequest, "Emby TV series episode");
            // An unauthorized or unparsable season is skipped, so the result can hold fewer
            // episode lists than there are seasons.
            if (embyTvSeriesEpisodeInfoResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                continue;
            }
            var embyTvSeriesEpisodeInfoResponseHttpResponseMessage = await embyTvSeriesEpisodeInfoResponse.Content.ReadAsStringAsync();
            var embyTvSeriesEpisodeInfoResponseContent = JsonSerializer.Deserialize<EmbyRecord.EmbyTVSeriesEpisodeInfo>(embyTvSeriesEpisodeInfoResponseHttpResponseMessage);
            if (embyTvSeriesEpisodeInfoResponseContent is null)
            {
                continue;
            }
            episodeInfo.Add(embyTvSeriesEpisodeInfoResponseContent);
        }

        return (embyTvSeriesSeasonInfoResponseContent ?? new EmbyRecord.EmbyTVSeriesSeasonInfo(), episodeInfo);
    }

    public async Task SwitchSeasonEpisodeSelectionAsync(int selectedSeason, int selectedEpisode)
    {
        dynamic embyVideoPlaybackInfo;

        // Each host trial is tried in order. The route is stored before the request so the call
        // goes to that host. Any exception moves on to the next trial, and the first success ends
        // the loop. If every trial fails, the list and panel are left as they were.
        foreach (var trial in EmbyClientDevice.ClientDevice.HostTrials)
        {
            StoreDeviceRoute(trial);

            try
            {
                var playbackInfoRequest = new HttpRequestMessage(HttpMethod.Get, $"/emby/Shows/{VideoViewModel.Id}/Episodes?SeasonId={selectedSeason}&Fields=Overview,ImageTags,LocalTrailerCount,CriticRating,MediaSources&IsMissing=false");
                playbackInfoRequest.Headers.Add("X-Emby-Authorization", $@"Emby Client=""Evtavo"",
Device=""{CurrentCpuRam.GetOsMachineInfo().GetAwaiter().GetResult().DeviceModelInfo.ProductName}"",
DeviceId=""{onoffDevice.GetSpecialDeviceId()}"",
Version=""1.15.1.0"", Token=""{trial.Token}""
");
                var playbackInforesponse = await EmbyClientService.zExecuteWithRotationAndRetryAsync(playbackInfoRequest, "Emby playback info");

                var httpresponseMessage = await playbackInforesponse.Content.ReadAsStringAsync();
                // An empty or null body falls back to a default playback info, so a reply that
                // parsed still fills the list. The token and id of the trial that answered are
                // recorded with it.
                embyVideoPlaybackInfo = JsonSerializer.Deserialize<EmbyVideoPlaybackInfo>(httpresponseMessage) ?? CreateDefaultEmbyVideoPlaybackInfo();
                embyVideoPlaybackInfo.EmbyToken = trial.Token;
                embyVideoPlaybackInfo.EmbyId = trial.Id;
            }
            catch (Exception e)
            {
                NSLog($"~~Emby show Emby playback info exception:{e}");
                continue;
            }

            seasonEpisodeListBox.ItemsSource = embyVideoPlaybackInfo.Items;
            seasonEpisodePanel.Visibility = Visibility.Visible;

            // FirstOrDefault yields 0 when no episode has the requested number, so the first item
            // is selected in that case. With an empty list the check below fails and nothing is
            // selected.
            var seriesIndexNum = seasonEpisodeListBox.Items.Select((o, innerIndex) => o is EmbyVideoPlaybackInfo.Item item && item.Index_number == selectedEpisode ? innerIndex : -1)
                .FirstOrDefault(curIndex => curIndex != -1);
            if (seriesIndexNum < seasonEpisodeListBox.Items.Count)
            {
                seasonEpisodeListBox.SelectedItem = seasonEpisodeListBox.Items[seriesIndexNum];
            }

            break;
        }
    }

    public void CoverImageFailedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        if (sender is Image image)
        {
            // A cover that fails to load is replaced with the bundled fallback image.
            image.Source = new Microsoft.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:///unreadable"));
        }
    }

    public void CoverImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        // Tag marks that the cover has opened, and the poster's own source is then cleared.
        posterImage.Tag = true;
        posterImage.Source = null;
    }

    /// <summary>
    /// Builds the download record for the selected episode and starts the cover download and the
    /// record update without awaiting them. Only the first host trial is used, because the loop
    /// always breaks after one pass.
    /// </summary>
    public async Task UpdateSelectionEpisodeInfo(Evtavo.Helpers.EmbyRecord.Item selectedEpisodeInfo)
    {
        var vm = VideoViewModel;
        var primaryImageTag = selectedEpisodeInfo.ImageTags?.Primary;
        // Without a primary image tag the path is empty. The tag is part of the file name, so a
        // changed image gets a new file.
        var coverImagePath = string.IsNullOrWhiteSpace(primaryImageTag)
            ? ""
            : Path.Combine((vm.CoverImageAbsoluteDir ?? ""),
                (vm.Id ?? "") + "-原文" + ($"-图片未裁剪({primaryImageTag})") + Path.GetExtension(selectedEpisodeInfo.Path ?? ""));

        foreach (var trial in EmbyClientDevice.ClientDevice.HostTrials)
        {
            StoreDeviceRoute(trial);

            var receiveCoverImageRequest = new HttpRequestMessage(HttpMethod.Get,
                FunctionHelper.GetUriWithoutSlash(HostLocation, $"/emby/Items/{selectedEpisodeInfo.Id}/Images/Primary?Padding=0&FillWidth=600&FillHeight=600&Format=png&Quality=100"));
            var receiveCoverImageResponse = await EmbyClientService.zGetExecuteWithFreshDeviceRouteAsync(receiveCoverImageRequest, HttpCompletionOption.ResponseHeadersRead, "Emby selection episode cover image");

            var embySeasonEpisodeInfo = new EmbySeasonEpisodeInfo
            {
                SeriesName = selectedEpisodeInfo?.SeriesName,
                NameWithYear = selectedEpisodeInfo?.Name,
                Path = selectedEpisodeInfo?.Path ?? "",
                Date = DateOnly.FromDateTime(selectedEpisodeInfo?.DateCreated.ToLocalTime() ?? DateTime.Now),
                FileSize = selectedEpisodeInfo?.Size ?? 0,
                Filename = Path.GetFileName(selectedEpisodeInfo?.Path ?? ""),
                OriginalCoverImageFile = new EmbyDownloadCoverImageContent
                {
                    Folder = vm.CoverImageAbsoluteDir ?? "",
                    Filename = Path.GetFileName(coverImagePath),
                    Stream = await receiveCoverImageResponse.Content.ReadAsStreamAsync()
                },
                OriginalVideoId = selectedEpisodeInfo?.Id,
                CreateAt = DateTime.Now,
                UpdateAt = DateTime.Now
            };

            vm.InEmbyDownloadSeasonEpisodeInfo = embySeasonEpisodeInfo;
            _ = BackgroundTask.DownloadImageFileFromEmbyAsync(() => (HostLocation + $"/emby/Items/{selectedEpisodeInfo?.Id}/Images/Primary?Padding=0&FillWidth=600&FillHeight=600&Format=png&Quality=100").ToString(), coverImagePath);
            // The record update runs on its own long-running task. Only a failure is reported to
            // the user, and success is silent.
            _ = Task.Factory.StartNew(
                    () => BackgroundTask.UpdateEpisodeDownloadRecordWithRetry(vm.Id, vm.InEmbyDownloadSeasonEpisodeInfo),
                    TaskCreationOptions.LongRunning)
                .ContinueWith(t =>
                {
                    NtNotifier.NotifyUser($"行为未完成 {t.Exception!.GetBaseException()}", "Error");
                }, TaskContinuationOptions.OnlyOnFaulted);
            break;
        }
    }
}
