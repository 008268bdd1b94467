using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.WinUI;
using Evtavo.Contracts.Services;
using Evtavo.Core.Contracts.Services;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Models;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Windows.Storage;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml.Media.Imaging;
using WinUIEx;

namespace Evtavo.Views;

public sealed partial class JellyfinVideoDetailPage : Page
{
    /// <summary>
    /// Moves the episode window one page back and tries to keep the leftmost visible episode in
    /// place while earlier items are loaded in front of it.
    /// </summary>
    private void ScrollEpisodesLeft(object sender, RoutedEventArgs e)
    {
        // Taken before the reload, because loading earlier items changes which episode comes
        // first.
        var leftMiddleIndex = GetFirstSeasonEpisodeIndex();

        // Clamps at 0 so stepping back from a partial first page never gives a negative start.
        if (GetSeasonEpisodeStartIndex() - GetSeasonEpisodePageSize() <= 0)
        {
            SetSeasonEpisodeStartIndex(0);
        }
        else
        {
            SetSeasonEpisodeStartIndex(GetSeasonEpisodeStartIndex() - GetSeasonEpisodePageSize());
        }
        // Loads two pages from the new start. With a page size of 5 and a start of 10, items 10 to
        // 19 are loaded.
        LoadSeasonEpisodes(GetSeasonEpisodeStartIndex(),
            2 * GetSeasonEpisodePageSize());
        var previousIndex = GetSeasonEpisodeStartIndex();

        // The first index dropped, so items were inserted before the old leftmost one and every
        // offset moved right.
        if (GetFirstSeasonEpisodeIndex() < leftMiddleIndex)
        {
            // Layout has to run first, or the offsets would still describe the list as it was
            // before the insert.
            episodeListBox.UpdateLayout();

            var targetOffset = GetSeasonEpisodeOffset(leftMiddleIndex);
            // Jumps without animation to where the old leftmost episode now sits, so the list does
            // not visibly shift.
            episodeScrollViewer.ChangeView(targetOffset, null, null, true);

            // Queued so the animated scroll to the new start begins only after the instant jump
            // has been applied.
            Evtavo.Helpers.UIDispatcher.TryEnqueue(() =>
            {
                var finalOffset = GetSeasonEpisodeOffset(previousIndex);
                if (finalOffset >= 0)
                {
                    episodeScrollViewer.ChangeView(finalOffset, null, null);
                }
            });

        }
        else
        {
            var targetOffset = GetSeasonEpisodeOffset(previousIndex);
            episodeScrollViewer.ChangeView(targetOffset, null, null);
        }
        UpdateSeasonEpisodeNavigationState();
    }

    private void ScrollEpisodesRight(object sender, RoutedEventArgs e)
    {
        // Once two pages from here would reach the end, the start is pinned one page before the
        // last episode instead of stepping a full page.
        if (GetSeasonEpisodeStartIndex() + GetSeasonEpisodePageSize() * 2 >= GetSeasonEpisodeCount())
        {
            SetSeasonEpisodeStartIndex(GetSeasonEpisodeCount() - GetSeasonEpisodePageSize());
        }
        else
        {
            SetSeasonEpisodeStartIndex(GetSeasonEpisodeStartIndex() + GetSeasonEpisodePageSize());
        }
        LoadSeasonEpisodes(GetSeasonEpisodeStartIndex(),
            2 * GetSeasonEpisodePageSize());
        var targetOffset = GetSeasonEpisodeOffset(GetSeasonEpisodeStartIndex());
        episodeScrollViewer.ChangeView(targetOffset, null, null);
        UpdateSeasonEpisodeNavigationState();
    }

    private void HideDialog(object sender, RoutedEventArgs e)
    {
        detailDialog.Hide();
    }

    [RelayCommand]
    private void EpisodeListBoxRightClick(ListBoxItem p)
    {
        if (!p.IsSelected)
        {
            p.IsSelected = true;
        }
    }

    [RelayCommand]
    private void EpisodeListBoxLeftClick(ListBoxItem p)
    {
        if (!p.IsSelected)
        {
            p.IsSelected = true;
        }
    }

    [RelayCommand]
    private async Task EpisodeListBoxPlayButtonClick(ListBoxItem p)
    {
        if (!p.IsSelected)
        {
            p.IsSelected = true;
        }
        // The play logic reads the selected episode from the view model, so it is queued after the
        // item has been selected.
        await DispatcherQueue.EnqueueAsync(() =>
        {
            JellyfinPlayUtils.PlayThisVideo(ViewModel.SelectedSeasonEpisodeInfo.ep[ViewModel.SelectedSeasonEpisodeIndex], ViewModel.SeriesInfo, this.XamlRoot, false);
            JellyfinPlayUtils.ReportPlaybackStatistics();
            PlayerWindow.Play();
        });

    }

    public void CoverImageFailedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        if (sender is Image image)
            image.Source = new BitmapImage(new Uri(VideoCoverHelper.FailedJellyfinCoverImagePath));
    }

    public void CoverImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        posterImage.Tag = true;
        posterImage.Source = null;
    }

    private bool IsCurrentPage()
    {
        // Long loads compare against the shell's current page so that results arriving after the
        // user has navigated away are dropped.
        return (App.MainWindow.Content as ShellPage)?.ViewModel.CurrNavigatePage == this;
    }

    public static async Task<(EmbyTVSeriesSeasonInfo SeasonInfo, IList<EmbyTVSeriesEpisodeInfo> EpisodeInfos)>
        GetJellyfinTvSeriesRelatedInfo(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential,
            string seriesId)
    {
        var seasonInfo = await JellyfinHelper.GetTvSeriesInfo(credential, seriesId);
        // Episodes are fetched only for the first season returned.
        var episodeInfos = await JellyfinHelper.GetEpisodeInfo(credential, seasonInfo.SeasonInfos[0].Id);
        return (seasonInfo, episodeInfos);
    }

    /// <summary>
    /// selectedEpisode is 1-based: episode 1 selects list index 0.
    /// </summary>
    public async Task SwitchSeasonEpisodeSelectionAsync(int selectedSeason, int selectedEpisode)
    {
        if (EpisodeListBoxItemObservableCollection.Count == 0) return;
        // Uses < rather than <=, so selectedEpisode may equal the episode count, which is the last
        // 1-based episode.
        if (selectedSeason >= EpisodeListBoxItemObservableCollection.Count ||
            EpisodeListBoxItemObservableCollection[selectedSeason].episodeItems.Count < selectedEpisode)
            return;


        SetSeasonEpisodeStartIndex(selectedSeason);
        LoadSeasonEpisodes(selectedSeason, 2 * GetSeasonEpisodePageSize());

        episodeListBox.SelectedIndex = selectedEpisode - 1;
        SelectEpisodeListBoxItem(selectedEpisode - 1);
    }

    /// <summary>
    /// The first delegate sets the fallback cover. The second sets the real image only when it
    /// loads; on null it leaves the fallback in place.
    /// </summary>
    private static async Task LoadViewModelDataAsync(string imgUrl, string title, IReadOnlyDictionary<string, string>? headers, JellyfinVideoDetailViewModel viewModel)
    {
        TaskExecutorService taskExecutorService = new();
        await taskExecutorService.SetCoverFromBackgroundTask(() =>
        {
            viewModel.Image = VideoCoverHelper.FailedJellyfinCoverImagePath;
            VideoCoverHelper.SetCoverImageExpression(viewModel, VideoCoverHelper.FailedJellyfinCoverImagePath);
            viewModel.ImageTag = true;
            return Task.CompletedTask;
        }, async () =>
        {
            var coverImage = await VideoCoverHelper.LoadCoverImageAsync(imgUrl, headers, title);
            if (coverImage is null) return;
            viewModel.Image = imgUrl;
            VideoCoverHelper.SetCoverImageExpression(viewModel, imgUrl);
            viewModel.ImageTag = true;
        });
    }

    private static async Task LoadSeasonEpisodeDataAsync(string imgUrl, string title, IReadOnlyDictionary<string, string>? headers, JellyfinSeasonEpisodeInfo jellyfinSeasonEpisodeInfo)
    {
        TaskExecutorService taskExecutorService = new();
        await taskExecutorService.SetCoverFromBackgroundTask(() =>
        {
            jellyfinSeasonEpisodeInfo.ImageExpression =
                VideoCoverHelper.GetCoverImageExpression(VideoCoverHelper.FailedJellyfinCoverImagePath);
            jellyfinSeasonEpisodeInfo.ImageTag = true;
            jellyfinSeasonEpisodeInfo.ImagePath = VideoCoverHelper.FailedJellyfinCoverImagePath;
            return Task.CompletedTask;
        }, async () =>
        {
            var coverImage = await VideoCoverHelper.LoadCoverImageAsync(imgUrl, headers, title);
            if (coverImage is null) return;
            jellyfinSeasonEpisodeInfo.ImageExpression =
                VideoCoverHelper.GetCoverImageExpression(imgUrl);
            jellyfinSeasonEpisodeInfo.ImagePath = imgUrl;
        });
    }

    public async Task UpdateSelectionEpisodeInfo(Evtavo.Helpers.EmbyRecord.Item selectedEpisodeInfo)
    {
        bool isNeedGetDetailInfo;
        try
        {
            // A null CommunityRating marks an episode whose details were never fetched. The
            // fetched fields are copied onto the item, so a later selection of the same episode
            // skips the request.
            isNeedGetDetailInfo = selectedEpisodeInfo.CommunityRating == null;
            if (isNeedGetDetailInfo)
            {
                var detailInfoResponse = await JellyfinHelper.GetJellyfinPersonInfo(
                    ViewModel.Credential.PrimaryUri,
                    ViewModel.Credential.AccessToken, new List<string>() { selectedEpisodeInfo.Id });
                var detailInfo = detailInfoResponse.Data.FirstOrDefault();
                if (detailInfo == null)
                {
                    return;
                }

                selectedEpisodeInfo.CommunityRating = detailInfo.CommunityRating;
                selectedEpisodeInfo.GenreItems = detailInfo.GenreItems;
                selectedEpisodeInfo.RunTimeTicks = detailInfo.RunTimeTicks;
                selectedEpisodeInfo.PremiereDate = detailInfo.PremiereDate?.ToString();
                selectedEpisodeInfo.People = detailInfo.People;
                selectedEpisodeInfo.PrimaryImageTag = detailInfo.PrimaryImageTag;
            }
            else
            {
                await Task.Delay(1000);
            }
        }
        catch (Exception ex)
        {
            _ = new ErrorContentDialog
            {
                Title = "加载剧集详情信息失败",
                Content = ex.Message,
            }.ShowAsync();
            return;
        }
        // Skips reloading the cover when the newest cached image already belongs to this episode
        // and tag.
        if (ViewModel.ImageTag && await JellyfinTagSame(selectedEpisodeInfo.PrimaryImageTag, ViewModel.ImageTag))
        {
            return;
        }


        string imagePath;
        IReadOnlyDictionary<string, string>? headersDic;
        try
        {
            // Builds the URL and headers off the UI thread.
            var (_imagePath, _httpHeader) = await Task.Run(() => JellyfinHelper.GetLogoImageUrlWithApiKey(ViewModel.Credential, selectedEpisodeInfo.Id, selectedEpisodeInfo.PrimaryImageTag, false));

            imagePath = _imagePath;
            var temp = _httpHeader?.ParseHttpHeaders();
            headersDic = temp;
        }
        catch (Exception exception)
        {
            _ = new ErrorContentDialog
            {
                Title = "加载视频封面图失败",
                Content = exception.Message,
            }.ShowAsync();
            return;
        }

        // Checked again because the awaits above may finish after the user has left the page.
        if (!IsCurrentPage())
            return;

        await LoadViewModelDataAsync(imagePath, ViewModel.VideoTitle, headersDic, ViewModel);
        async Task<bool> JellyfinTagSame(string? nowTag, bool _imageTag)
        {
            // Returns true when the page is no longer current, which makes the caller stop without
            // loading.
            if (!IsCurrentPage())
                return true;
            if (!_imageTag)
                return false;
            var image = await ApplicationData.Current.LocalFolder.GetLatestCacheImageFile();
            if (image is null)
            {
                return false;
            }
            var data = image.Name;
            // The cached file name holds the episode id in its first '#' segment and the image tag
            // in its last. For "abc#x#t1", the id is "abc" and the tag is "t1". firstPart holds
            // the last segment and lastPart the first.
            string[] splitArray = data.Split('#');
            string firstPart = splitArray[^1];
            string lastPart = splitArray[0];
            return Equals(firstPart, nowTag) && Equals(lastPart, selectedEpisodeInfo.Id);
        }
    }
}
