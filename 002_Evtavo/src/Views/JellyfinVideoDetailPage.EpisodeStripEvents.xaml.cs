/*
 * Pages the season episode strip left or right and scrolls it, handles selection commands from the
 * episode list, swaps in a fallback cover when an image fails, and checks whether this page is the
 * one currently shown. Each paging handler moves the stored start index by one page and loads a
 * window of twice the page size from that index. It then scrolls the viewer to the new start and
 * refreshes the navigation state.
 */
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
    private void ScrollEpisodesLeft(object sender, RoutedEventArgs e)
    {
        // Records the first loaded episode before paging, so the code can tell whether the load
        // put episodes in front of it.
        var leftMiddleIndex = GetFirstSeasonEpisodeIndex();

        // Clamps at zero, so a start of 20 with page 10 becomes 10, but a start of 5 becomes 0.
        if (GetSeasonEpisodeStartIndex() - GetSeasonEpisodePageSize() <= 0)
        {
            SetSeasonEpisodeStartIndex(0);
        }
        else
        {
            SetSeasonEpisodeStartIndex(GetSeasonEpisodeStartIndex() - GetSeasonEpisodePageSize());
        }
        LoadSeasonEpisodes(GetSeasonEpisodeStartIndex(),
            2 * GetSeasonEpisodePageSize());
        var previousIndex = GetSeasonEpisodeStartIndex();

        // When earlier episodes were put in front, layout is forced and the viewer jumps without
        // animation to the old first item, so the view stays put. The animated scroll to the new
        // start is then queued to run later.
        if (GetFirstSeasonEpisodeIndex() < leftMiddleIndex)
        {
            episodeListBox.UpdateLayout();

            var targetOffset = GetSeasonEpisodeOffset(leftMiddleIndex);
            episodeScrollViewer.ChangeView(targetOffset, null, null, true);

            Evtavo.Helpers.UIDispatcher.TryEnqueue(() =>
            {
                var finalOffset = GetSeasonEpisodeOffset(previousIndex);
                // A negative offset skips the scroll.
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
        // With 25 episodes, page 10 and start 10, 10 + 20 >= 25, so the start becomes 15 and the
        // last page is shown.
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
        await LoadDetailAsync();

    }

    public void CoverImageFailedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        if (sender is Image image)
            image.Source = new BitmapImage(new Uri(VideoCoverHelper.FailedJellyfinCoverImagePath));
    }

    public void CoverImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
    {
        // Marks posterImage through its Tag and clears its source, whichever image raised the
        // event.
        posterImage.Tag = true;
        posterImage.Source = null;
    }

    private bool IsCurrentPage()
    {
        // Returns false when the window content is not a ShellPage.
        return (App.MainWindow.Content as ShellPage)?.ViewModel.CurrNavigatePage == this;
    }
}
