/*
 * Runs the episode strip on the detail page. The previous and next handlers move a season index by
 * one page size and clamp it. They then widen the loaded window to two pages from that index and
 * scroll the viewer to the item's offset. The list item commands select the clicked item, and the
 * play command also awaits initialization. The image handlers replace a failed cover or clear the
 * poster.
 */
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
        // Clamps at zero. For example, index 3 with page size 5 gives 3-5 ≤ 0, so the index
        // becomes 0, while index 12 becomes 7.
        if (GetSeasonIndex() - GetSeasonPageSize() <= 0)
        {
            SetSeasonIndex(0);
        }
        else
        {
            SetSeasonIndex(GetSeasonIndex() - GetSeasonPageSize());
        }
        ExpandSeasonWindow(GetSeasonIndex(), 2 * GetSeasonPageSize());
        delayedScrollHandler.ScrollIndex = GetSeasonIndex();
        // A smaller start means items were added before the visible ones. The viewer is first
        // pinned, without animation, at the old start's new offset so the view stays still. The
        // scroll to the new index is then queued on the dispatcher.
        if (GetSeasonStartIndex() < previousStartIndex)
        {
            // Forces layout so the added items have positions before their offset is measured.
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
        // Stops one page before the end. For example, with count 20, page size 5 and index 12,
        // 12+10 ≥ 20, so the index becomes 15.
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

    [RelayCommand]
    private async Task EpisodeListBoxPlayButtonClick(ListBoxItem? listBoxItem)
    {
        // A null item skips selection but still runs initialization.
        if (listBoxItem?.IsSelected == false)
        {
            listBoxItem.IsSelected = true;
        }

        await InitializeAsync();
    }

    private bool IsCurrentNavigatePage()
    {
        return (App.MainWindow.Content as ShellPage)?.ViewModel.CurrNavigatePage == this;
    }

    public void CoverImageFailedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        if (sender is Image image)
        {
            image.Source = new Microsoft.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:///unreadable"));
        }
    }

    public void CoverImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        // Updates the page's poster image, not the sender.
        posterImage.Tag = true;
        posterImage.Source = null;
    }
}
