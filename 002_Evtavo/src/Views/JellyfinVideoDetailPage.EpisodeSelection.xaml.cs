/*
 * Handles the episode and season selection side of the video detail page and keeps shared page
 * state in step: the selected episode (`currentSeasonEpisode`), the season flyout entries
 * (`seasonMenuItems`) and the current season and episode indices used to index `TvEpisodeInfos`.
 * Selecting an episode stores its start index before the item lookup reads that index back, and
 * only then refreshes the episode details. The season menu is rebuilt from the season info and the
 * next-up info, which also drives the current season label and the previous-episode button. Small
 * static helpers load background and episode images, some of them by queuing the work on the UI
 * dispatcher. Other helpers push playback progress onto the matching episode entry and scroll the
 * actor list.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Messages;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Resources;

namespace Evtavo.Views;

public sealed partial class JellyfinVideoDetailPage : Page
{
    /// <summary>
    /// The episode is taken from the list box selection, not from the sender, so this only works
    /// after the list box has a selected item.
    /// </summary>
    public async void NextEpisodePlayButtonClicked(object sender, RoutedEventArgs e)
    {
        JellyfinSeasonEpisodeInfo? episodeInfo = episodeListBox.SelectedItem as JellyfinSeasonEpisodeInfo;
        // With nothing selected, it logs and returns without touching any selection state.
        if (episodeInfo == null)
        {
            Console.WriteLine(StringPool.VE());
            return;
        }

        // The reference check stops the flag from being cleared and then set again when the same
        // episode is clicked twice.
        if (currentSeasonEpisode != null && !ReferenceEquals(currentSeasonEpisode, episodeInfo))
            currentSeasonEpisode.IsSelectedItem = false;
        episodeInfo.IsSelectedItem = true;
        currentSeasonEpisode = episodeInfo;

        SetCurrentEpisodeIndex((episodeInfo.episodeStartIndex));
        // The season index is the current one and the episode index the one set just above; both
        // must be valid for TvEpisodeInfos.
        Item? item = TvEpisodeInfos[GetCurrentSeasonIndex()]?.Items[GetCurrentEpisodeIndex()];
        if (item != null)
        {
            await UpdateSelectionEpisodeInfo(item);
        }
    }

    /// <summary>
    /// `IsSelected` is set only when it is not already true, but the detail load runs in every
    /// case.
    /// </summary>
    private async Task SelectListBoxItem(ListBoxItem item)
    {
        if (item.IsSelected != true)
            item.IsSelected = true;
        await LoadDetailAsync();
    }

    private void BuildSeasonMenu(EmbyTVSeriesNextUpInfo? nextUpInfo)
    {
        // Clearing first lets the menu be rebuilt without duplicate entries.
        seasonMenuItems.Clear();
        if (TvEpisodeInfos.Count != 0)
        {
            // There can be fewer season infos than episode lists; positions past `seasonCount` get
            // a generated name, for example index 2 becomes the prefix followed by "3".
            int seasonCount = tvSeriesSeasonInfo?.Items?.Count ?? 0;
            for (int i = 0; i < TvEpisodeInfos.Count; i++)
            {
                // Null seasons are skipped, but `i` is still passed as the command parameter, so
                // each entry keeps its position in `TvEpisodeInfos`.
                if (TvEpisodeInfos[i] == null)
                    continue;

                string seasonName;
                if (i < seasonCount && tvSeriesSeasonInfo.Items[i] != null)
                    seasonName = tvSeriesSeasonInfo.Items[i].Name;
                else
                    seasonName = $"{StringPool.Xh()}{i + 1}";

                // The formatted label is used only when both patterns match; otherwise the raw
                // season name is shown.
                Match nameMatch = Regex.Match(seasonName, StringPool.OU());
                Match numberMatch = Regex.Match(seasonName, StringPool.Ou());

                int indexNumber = 0;
                // Only the season whose `Id` equals the first next-up item's `SeasonId` gets that
                // item's `IndexNumber` as its tag; every other entry is tagged 0.
                if (nextUpInfo?.Items != null && nextUpInfo.Items.Count > 0 && i < seasonCount &&
                    tvSeriesSeasonInfo.Items[i] != null &&
                    nextUpInfo.Items[0].SeasonId == tvSeriesSeasonInfo.Items[i].Id)
                {
                    indexNumber = nextUpInfo.Items[0].IndexNumber;
                }

                ToggleMenuFlyoutItem menuItem = new ToggleMenuFlyoutItem
                {
                    Text = nameMatch.Success && numberMatch.Success
                        ? string.Format(StringPool.OV(), numberMatch.Groups[numberMatch.Name].Value)
                        : seasonName,
                    Tag = indexNumber,
                    Command = SetSeasonContextMenuItemSelectCommand,
                    CommandParameter = i,
                    Width = 158,
                    Height = 40,
                };
                seasonMenuItems.Add(menuItem);
            }

            if (seasonMenuItems.Count > 0)
            {
                // The clamp keeps the label lookup in range, for example a current index of 5 with
                // 3 entries picks entry 2.
                int selectedIndex = Math.Min(GetCurrentSeasonIndex(), seasonMenuItems.Count - 1);
                ViewModel.CurrentSeasonText = seasonMenuItems[selectedIndex].Text;
            }
        }
        else if (IsCurrentPage())
        {
            // The no-seasons toast appears only while this page is the current one.
            WeakReferenceMessenger.Default.Send(new UpdateToastMessage(ResourceExtensions.GetLocalized(StringPool.Vd()), 100, false));
        }

        // The previous-episode button is shown only when the menu has at least one entry.
        episodePrevButton.Visibility = seasonMenuItems.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    private static void EnqueueBackgroundUpdate(JellyfinVideoDetailViewModel viewModel, string imagePath)
    {
        // `TryEnqueue` runs the assignment on the UI thread; its result is ignored.
        UIDispatcher.TryEnqueue(() => viewModel.VideoBgImage = imagePath);
    }

    private static void LoadBackgroundImage(JellyfinVideoDetailViewModel viewModel, string imageUrl,
        IReadOnlyDictionary<string, string> headers)
    {
        // An empty or null URL skips the load entirely.
        if (!string.IsNullOrEmpty(imageUrl))
        {
            LoadViewModelDataAsync(imageUrl, string.Empty, headers, viewModel);
        }
    }

    private static void SetBackgroundImage(JellyfinVideoDetailViewModel viewModel, string backgroundImage)
    {
        viewModel.VideoBgImage = backgroundImage;
    }

    private static void EnqueueEpisodeImage(JellyfinSeasonEpisodeInfo episode, string imagePath)
    {
        UIDispatcher.TryEnqueue(async () =>
            episode.EpisodeImageSource = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(imagePath));
    }

    private static void LoadEpisodeImage(JellyfinSeasonEpisodeInfo episode, string imageUrl,
        IReadOnlyDictionary<string, string> headers)
    {
        if (!string.IsNullOrEmpty(imageUrl))
        {
            LoadSeasonEpisodeDataAsync(imageUrl, string.Empty, headers, episode);
        }
    }

    private static async void LoadEpisodeImageAsync(JellyfinSeasonEpisodeInfo episode, string imagePath)
    {
        episode.EpisodeImageSource = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(imagePath);
    }

    private async void LoadDataAsync(JellyfinImageFileInfo imageInfo)
    {
        // `IsDataloadOk` is false while validation runs and becomes true only after the awaited
        // call finishes.
        ViewModel.IsDataloadOk = false;
        await ValidateImageFileAsync(imageInfo);
        ViewModel.IsDataloadOk = true;
    }

    private void UpdateCurrentPlaybackProgress(string itemId, TimeSpan currentPosition, TimeSpan totalDuration)
    {
        // A null `XamlRoot` means the scroll viewer is not in a live visual tree, so there is
        // nothing to update.
        if (episodeScrollViewer?.XamlRoot == null)
        {
            return;
        }
        for (int i = 0; i < GetSeasonEpisodes().Count; i++)
        {
            var ep = GetSeasonEpisodes()[i];
            // Only the first episode with a matching id is updated, because the loop breaks after
            // it.
            if (ep.id != itemId)
                continue;

            // The stored duration in seconds takes priority. When it is zero, the player's total
            // is used instead and saved back to the episode if it is positive.
            uint effectiveTotalSeconds = ep.TotalDuration;
            if (effectiveTotalSeconds == 0)
            {
                effectiveTotalSeconds = (uint)Math.Max(totalDuration.TotalSeconds, 0);
                if (effectiveTotalSeconds > 0)
                {
                    ep.TotalDuration = effectiveTotalSeconds;
                }
            }

            if (effectiveTotalSeconds > 0)
            {
                // For example, a total of 1500 s gives 1,500,000 ms here, and a position of 750 s
                // gives a bar value of 50.
                double total = effectiveTotalSeconds * 1000d;
                ep.PlaybackProgressText =
                    Humanizer.GetVideoTimeSpanText(currentPosition, TimeSpan.FromMilliseconds(total));
                ep.PlaybackProgressBar = (int)(100 * (currentPosition.TotalSeconds / effectiveTotalSeconds));
            }
            else
            {
                // When the duration is unknown, the text shows a zero total and the bar keeps its
                // previous value.
                ep.PlaybackProgressText =
                    Humanizer.GetVideoTimeSpanText(currentPosition, TimeSpan.Zero);
            }

            episodeScrollViewer.UpdateLayout();
            break;
        }
    }

    private void ScrollActorsToIndex(int index)
    {
        // Index 0 scrolls to the start without measuring; `ChangeView` with null vertical offset
        // and zoom leaves both unchanged.
        double offset = index == 0 ? 0 : GetItemOffset(actorListBox, index);
        actorScrollViewer.ChangeView(offset, null, null);
    }
}
