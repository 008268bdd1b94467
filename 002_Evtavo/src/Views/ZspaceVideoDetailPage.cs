using System;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using Page = Microsoft.UI.Xaml.Controls.Page;
using Image = Microsoft.UI.Xaml.Controls.Image;
using Window = Microsoft.UI.Xaml.Window;

namespace Evtavo.Views;

public sealed partial class ZspaceVideoDetailPage : Page
{
    /// <summary>
    /// Moves the visible episode window back by one page, never below index 0, then reloads two
    /// pages of episodes starting at the new index.
    /// </summary>
    private void OnScrollPreviousClick(object sender, RoutedEventArgs e)
    {
        var state = new ScrollState { Page = this };
        int startIndex = GetEpisodeStartIndex();
        if (GetSeasonPageIndex() - GetSeasonPageSize() <= 0)
        {
            SetSeasonPageIndex(0);
        }
        else
        {
            SetSeasonPageIndex(GetSeasonPageIndex() - GetSeasonPageSize());
        }
        LoadEpisodes(GetSeasonPageIndex(), 2 * GetSeasonPageSize());
        state.Index = GetSeasonPageIndex();
        // If the new page starts before the episode that was first before loading, the list grows
        // at the front, so the view is held at the old offset and the scroll to the new index is
        // queued on the dispatcher to run after layout.
        if (GetEpisodeStartIndex() < startIndex)
        {
            // Layout must be up to date before GetEpisodeOffset measures item positions, or the
            // offset comes from the old list.
            episodeListBox.UpdateLayout();
            double offset = GetEpisodeOffset(startIndex);
            episodeScrollViewer.ChangeView(offset, null, null, true);
            UIDispatcher.TryEnqueue(state.ScrollToIndexAsync);
        }
        else
        {
            double offset = GetEpisodeOffset(state.Index);
            episodeScrollViewer.ChangeView(offset, null, null);
        }
        UpdateEpisodeNavigationState();
    }

    /// <summary>
    /// Moves the window forward by one page; near the end it is pinned to one page before
    /// GetSeasonLastIndex, so a window of two pages never starts past the last page.
    /// </summary>
    private void OnScrollNextClick(object sender, RoutedEventArgs e)
    {
        // Example: page size 10, index 30, last index 45: 30 + 20 >= 45, so the index becomes 35.
        if (GetSeasonPageIndex() + GetSeasonPageSize() * 2 >= GetSeasonLastIndex())
        {
            SetSeasonPageIndex(GetSeasonLastIndex() - GetSeasonPageSize());
        }
        else
        {
            SetSeasonPageIndex(GetSeasonPageIndex() + GetSeasonPageSize());
        }
        LoadEpisodes(GetSeasonPageIndex(), 2 * GetSeasonPageSize());
        double offset = GetEpisodeOffset(GetSeasonPageIndex());
        episodeScrollViewer.ChangeView(offset, null, null);
        UpdateEpisodeNavigationState();
    }

    private void OnShowDialogClick(object sender, RoutedEventArgs e)
    {
        if (infoDialog != null)
        {
            // The dialog needs this page's XamlRoot before ShowAsync; the returned task is not
            // awaited, so the click returns at once.
            infoDialog.XamlRoot = XamlRoot;
            _ = infoDialog.ShowAsync();
        }
    }

    private void OnHideDialogClick(object sender, RoutedEventArgs e)
    {
        // Unlike the show handler, this does not check infoDialog for null.
        infoDialog.Hide();
    }

    [RelayCommand]
    private void EpisodeListBoxRightClick(ListBoxItem o)
    {
        if (!o.IsSelected)
        {
            o.IsSelected = true;
        }
    }

    [RelayCommand]
    private void EpisodeListBoxLeftClick(ListBoxItem o)
    {
        if (!o.IsSelected)
        {
            o.IsSelected = true;
        }
    }

    [RelayCommand]
    private async Task EpisodeListBoxPlayButtonClick(ListBoxItem o)
    {
        if (!o.IsSelected)
        {
            o.IsSelected = true;
        }
        // Selecting the item first lets the binding update SelectedEpisode; if nothing is selected
        // afterwards, only a warning is logged.
        if (ViewModel.SelectedEpisode is MediaSource model)
        {
            Log(InMemoryLogSource, "发起播放请求");
            await Play(model);
        }
        else
        {
            Log(InMemoryLogSource, "未选择视频文件", Microsoft.Extensions.Logging.LogLevel.Warning);
        }
    }

    private async void OnEpisodeSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (ViewModel.SelectedSeason is not null &&
            ViewModel.TvSeriesInfo is not null)
        {
            // Only the page that is currently navigated in the shell rebuilds the list, so a
            // cached page does not overwrite the shared view model.
            if (IsCurrentNavigatePage())
            {
                var itemscoll = Evtavo.Core.Helpers.ObservableCollectionHelper.Where(ViewModel.TvSeriesInfo.Items,
                              t => t.ParentIndexNumber == ViewModel.SelectedSeason.ParentIndexNumber);
                ViewModel.FilteredSeriesList = itemscoll;
                // First() throws if the selected season has no episodes.
                ViewModel.SelectedEpisode = ViewModel.FilteredSeriesList.First();
            }
        }
    }

    bool IsCurrentNavigatePage()
    {
        if (((App.MainWindow as Window)!.Content as ShellPage)?.ViewModel.CurrNavigatePage == this)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 根据selectedSeason， selectedEpisode切换显示季集选择集的内容
    /// </summary>
    public async Task SwitchSeasonEpisodeSelectionAsync(int selectedSeason, int selectedEpisode)
    {
        if (ViewModel is null)
        {
            return;
        }
        if (ViewModel.TvSeriesInfo is null || ViewModel.TvSeriesInfo.Items is null)
        {
            return;
        }
        var selectedSingleEpisode = ViewModel.TvSeriesInfo.Items.FirstOrDefault(t => t.ParentIndexNumber == selectedSeason);
        // The season is missing from the items, so the next-part control is switched off and the
        // selection stays as it was.
        if (selectedSingleEpisode == null)
        {
            IsNextMediaPartEnable = false;
            return;
        }
        ViewModel.SelectedSeason = selectedSingleEpisode;
        var epis = ViewModel.TvSeriesInfo.Items.Where(t => t.ParentIndexNumber == selectedSeason);
        ViewModel.FilteredSeriesList = new(epis);

        ViewModel.SelectedEpisode = ViewModel.FilteredSeriesList.FirstOrDefault(t => t.IndexNumber == selectedEpisode);

        if (ViewModel.SelectedEpisode == null)
        {
            ViewModel.SelectedEpisode = ViewModel.FilteredSeriesList.FirstOrDefault();//如果找不到集数显示选中剧集的第一集
        }
    }

    public void CoverImageFailedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        if (sender is Image originalPosterImage)
        {
            originalPosterImage.Source = new BitmapImage(ZspaceImageCaches.NotOpenedUrl);
        }
    }

    public void CoverImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        // Tag marks that the cover opened once, and the source is then cleared.
        this.posterImage.Tag = true;
        posterImage.Source = null;
    }

    public async Task UpdateSelectionEpisodeInfo(Item selectedEpisodeInfo)
    {
        await UIDispatcher.RunOnUIThreadAsync(async () =>
        {
            await ZspaceVideoDetailViewModel.UpdateSelectionEpisodeInfo(selectedEpisodeInfo);
        });
    }

    private sealed partial class ScrollState
    {
        public ZspaceVideoDetailPage Page = null!;
        public int Index;
    }
}
