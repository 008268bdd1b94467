/*
 * Drives the detail page's episode paging buttons, info dialog, episode list commands and cover
 * image events. The previous and next handlers move a season page index by one page size, reload
 * two pages of episodes starting there, scroll the episode viewer to that index's offset and then
 * refresh navigation state. When paging back makes the loaded list start earlier, ScrollState
 * carries the page and target index into a second scroll queued on the UI dispatcher.
 */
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
    private void OnScrollPreviousClick(object sender, RoutedEventArgs e)
    {
        var state = new ScrollState { Page = this };
        int startIndex = GetEpisodeStartIndex();
        // Clamps at zero: with size 20, index 10 becomes 0 and index 40 becomes 20.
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
        // The list now starts earlier, so items were added above; jumping at once to the old
        // start's offset keeps the view still before the queued scroll moves to the new index.
        if (GetEpisodeStartIndex() < startIndex)
        {
            // Measures the newly loaded items so the offset below reflects them.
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

    private void OnScrollNextClick(object sender, RoutedEventArgs e)
    {
        // Stops at the last full page: index 60, size 20, last 90 gives 60+40 >= 90, so index
        // becomes 70.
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
        // A ContentDialog needs its XamlRoot set before ShowAsync.
        if (infoDialog != null)
        {
            infoDialog.XamlRoot = XamlRoot;
            _ = infoDialog.ShowAsync();
        }
    }

    private void OnHideDialogClick(object sender, RoutedEventArgs e)
    {
        infoDialog.Hide();
    }

    /// <summary>
    /// RelayCommand generates a bindable command from this method.
    /// </summary>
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

    /// <summary>
    /// Selection is set before the detail load is awaited.
    /// </summary>
    [RelayCommand]
    private async Task EpisodeListBoxPlayButtonClick(ListBoxItem o)
    {
        if (!o.IsSelected)
        {
            o.IsSelected = true;
        }
        await LoadDetailAsync();
    }

    bool IsCurrentNavigatePage()
    {
        // False when the window content is not a ShellPage or its current page is another
        // instance.
        if (((App.MainWindow as Window)!.Content as ShellPage)?.ViewModel.CurrNavigatePage == this)
        {
            return true;
        }
        return false;
    }

    public void CoverImageFailedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        if (sender is Image originalPosterImage)
        {
            // Swaps a failed cover for the fallback image.
            originalPosterImage.Source = new BitmapImage(ZspaceImageCaches.NotOpenedUrl);
        }
    }

    public void CoverImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        this.posterImage.Tag = true;
        posterImage.Source = null;
    }

    private sealed partial class ScrollState
    {
        public ZspaceVideoDetailPage Page = null!;
        public int Index;

        internal async void ScrollToIndexAsync()
        {
            // Waits briefly after being dequeued, then scrolls with animation to Index.
            await Task.Delay(10);
            double offset = Page.GetEpisodeOffset(Index);
            Page.episodeScrollViewer.ChangeView(offset, null, null);
        }
    }

    /// <summary>The image shown where a cover fails to open.</summary>
    private static class ZspaceImageCaches
    {
        public static readonly Uri NotOpenedUrl = new("ms-appx:///unreadable");
    }
}
