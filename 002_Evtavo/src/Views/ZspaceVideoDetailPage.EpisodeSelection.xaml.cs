/*
 * Handles episode and season selection on the video detail page and carries state into callbacks
 * that run later. Choosing an episode marks it selected, records its index and looks up the
 * matching item to refresh the episode details. The season flyout is rebuilt from the page's
 * episode list, with labels taken from season names and the next-up episode number stored in each
 * item's Tag. Small holder classes capture the page, view model or target entry so that image
 * loads, background changes, actor inserts, playback progress updates and actor scrolling can run
 * through the UI dispatcher or as delegates.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Controls;
using DispatcherQueueHandler = Microsoft.UI.Dispatching.DispatcherQueueHandler;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Resources;

namespace Evtavo.Views;

public sealed partial class ZspaceVideoDetailPage : Page
{
    /// <summary>
    /// Selects the clicked item only if it is not already selected, then always reloads the
    /// details, whether or not the selection changed.
    /// </summary>
    private async Task SelectLeftClickedItem(ListBoxItem o)
    {
        if (!o.IsSelected)
        {
            o.IsSelected = true;
        }

        await LoadDetailAsync();
    }

    /// <summary>
    /// Moves the selection highlight to the chosen episode and refreshes the details shown for it.
    /// </summary>
    private async void OnEpisodeSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        ZspaceSeasonEpisodeInfo? selectedEpisode = episodeListBox.SelectedItem as ZspaceSeasonEpisodeInfo;
        // The selected item is null when the selection is cleared or is not an episode entry; the
        // event is logged and ignored.
        if (selectedEpisode == null)
        {
            Console.WriteLine(StringPool.VE());
            return;
        }

        // Only a different previous episode is unmarked, so selecting the same entry again leaves
        // its flag set.
        if (currentEpisode != null && !ReferenceEquals(currentEpisode, selectedEpisode))
        {
            currentEpisode.IsSelectedItem = false;
        }

        selectedEpisode.IsSelectedItem = true;
        currentEpisode = selectedEpisode;
        // The current episode index is set before the lookup below, because
        // GetCurrentEpisodeIndex() reads back the value stored here.
        SetCurrentEpisodeIndex(selectedEpisode.episodeStartIndex);
        // The null-conditional guards only a missing season entry; the episode index still has to
        // be in range for that season's Items.
        Item? item = EpisodeInfoList[GetCurrentSeasonIndex()]?.Items[GetCurrentEpisodeIndex()];
        if (item == null)
        {
            return;
        }

        await UpdateSelectionEpisodeInfo(item);
    }

    /// <summary>
    /// Holds the next-up result that BuildSeasonMenu uses to tag the season that contains the next
    /// episode.
    /// </summary>
    private sealed class NextUpContext
    {
        public EmbyTVSeriesNextUpInfo NextUpInfo;
        public ZspaceVideoDetailPage OwnerPage;

        internal void BuildSeasonMenu()
        {
            // Rebuilds from scratch, so calling this again replaces the menu instead of adding
            // duplicate items.
            OwnerPage.seasonMenuItems.Clear();
            if (OwnerPage.EpisodeInfoList.Count != 0)
            {
                for (int o = 0; o < OwnerPage.EpisodeInfoList.Count; o++)
                {
                    if (OwnerPage.EpisodeInfoList[o] == null)
                    {
                        continue;
                    }

                    Match p = Regex.Match(OwnerPage.seasonInfo.Items[o].Name, StringPool.OU());
                    Match q = Regex.Match(OwnerPage.seasonInfo.Items[o].Name, StringPool.Ou());
                    // Tag defaults to 0 for every season except the one holding the first next-up
                    // episode.
                    int r = 0;
                    if (NextUpInfo?.Items != null && NextUpInfo.Items.Count > 0 && o < OwnerPage.seasonInfo.Items.Count && OwnerPage.seasonInfo.Items[o] != null && NextUpInfo.Items[0].SeasonId == OwnerPage.seasonInfo.Items[o].Id)
                    {
                        r = NextUpInfo.Items[0].IndexNumber;
                    }

                    // When both patterns match, q.Groups[q.Name] is the group named by the match
                    // itself, so the whole second match fills the format string. Otherwise the raw
                    // season name is used. CommandParameter stores the season's list index, not
                    // its menu position.
                    ToggleMenuFlyoutItem s = new ToggleMenuFlyoutItem
                    {
                        Text = p.Success && q.Success ? string.Format(StringPool.OV(), q.Groups[q.Name].Value) : OwnerPage.seasonInfo.Items[o].Name,
                        Tag = r,
                        Command = OwnerPage.SetSeasonContextMenuItemSelectCommand,
                        CommandParameter = o,
                        Width = 158.0,
                        Height = 40.0
                    };
                    OwnerPage.seasonMenuItems.Add(s);
                }

                if (OwnerPage.seasonMenuItems.Count > 0)
                {
                    // The header text comes from the menu item whose season index matches the
                    // current season index. Null seasons are skipped when items are added,
                    // so the menu position is not used as the season index.
                    int currentSeasonIndex = OwnerPage.GetCurrentSeasonIndex();
                    var menuItem = OwnerPage.seasonMenuItems.FirstOrDefault(item => item.CommandParameter is int seasonIndex && seasonIndex == currentSeasonIndex);
                    if (menuItem != null)
                    {
                        OwnerPage.ViewModel.CurrentSeasonText = menuItem.Text;
                    }
                }
            }
            else if (OwnerPage.IsCurrentNavigatePage())
            {
                WeakReferenceMessenger.Default.Send(new UpdateToastMessage(StringPool.Vd().GetLocalized(), 100, false));
            }

            // The previous-episode button is shown only when at least one season item was built.
            OwnerPage.episodePreviousButton.Visibility = OwnerPage.seasonMenuItems.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Captures what a queued actor update needs: the entry that receives the image, the new actor
    /// and where to insert it.
    /// </summary>
    private sealed class ActorContext
    {
        public ZspaceRelatedActorInfo ImageTarget;
        public bool InsertAtTop;
        public ZspaceRelatedActorInfo NewActor;
        public ZspaceVideoDetailPage OwnerPage;

        internal void EnqueueActorUpdate(string o)
        {
            // The load runs later on the UI dispatcher, which is needed because the image source
            // is assigned to a bound entry.
            UIDispatcher.TryEnqueue(new DispatcherQueueHandler(new ActorImageLoader { Updater = this, ImagePath = o }.LoadActorImageAsync));
        }

        internal void InsertActor()
        {
            if (InsertAtTop)
            {
                OwnerPage.GetActorList().Insert(0, NewActor);
                return;
            }

            OwnerPage.GetActorList().Add(NewActor);
        }
    }

    private sealed class ActorImageLoader
    {
        public string ImagePath;
        public ActorContext Updater;

        /// <summary>
        /// A null image leaves the current ActorImageSource unchanged, and failures are only logged
        /// with the message and path.
        /// </summary>
        internal async void LoadActorImageAsync()
        {
            try
            {
                BitmapImage image = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(ImagePath);
                if (image != null)
                {
                    Updater.ImageTarget.ActorImageSource = image;
                }
            }
            catch (Exception ex)
            {
                LogService.Log(StringPool.agt() + ex.Message + StringPool.sU() + ImagePath, StringPool.Vj(), StringPool.oG(), 1517);
            }
        }
    }

    private sealed class EpisodeEntry
    {
        public ZspaceSeasonEpisodeInfo Episode;

        internal ZspaceSeasonEpisodeInfo GetEpisode()
        {
            return Episode;
        }
    }

    /// <summary>
    /// Either posts a background change to the UI dispatcher, starts the episode-list load, or
    /// assigns the background directly on the calling thread.
    /// </summary>
    private sealed class CoverImageContext
    {
        public ZspaceVideoDetailViewModel ViewModel;
        public string ImageKey;
        public IReadOnlyDictionary<string, string> Labels;
        public string BackgroundImage;

        internal void EnqueueVideoBackgroundUpdate(string o)
        {
            UIDispatcher.TryEnqueue(new DispatcherQueueHandler(new VideoBackgroundApplier { Owner = this, Image = o }.ApplyVideoBackgroundImage));
        }

        internal void ApplyVideoBackground()
        {
            // An empty key skips the load. The started task is not awaited, so this returns before
            // the list is filled.
            if (!string.IsNullOrEmpty(ImageKey))
            {
                ZspaceVideoDetailPage.LoadEpisodeListAsync(ImageKey, string.Empty, Labels, ViewModel);
            }
        }

        internal void AssignVideoBackground()
        {
            ViewModel.VideoBgImage = BackgroundImage;
        }
    }

    private sealed class VideoBackgroundApplier
    {
        public string Image;
        public CoverImageContext Owner;

        internal void ApplyVideoBackgroundImage()
        {
            Owner.ViewModel.VideoBgImage = Image;
        }
    }

    /// <summary>
    /// Holds the episode whose thumbnail is filled in. It can post a load to the dispatcher, start
    /// a season-episode load by key, or load directly.
    /// </summary>
    private sealed class EpisodeImageLoader
    {
        public ZspaceSeasonEpisodeInfo Episode;
        public string ImageKey;
        public IReadOnlyDictionary<string, string> Labels;
        public string ImagePath;

        internal void EnqueueEpisodeImageUpdate(string o)
        {
            UIDispatcher.TryEnqueue(new DispatcherQueueHandler(new EpisodeImageRequest { Owner = this, ImagePath = o }.StartEpisodeImageLoad));
        }

        internal void ApplyEpisodeImage()
        {
            if (!string.IsNullOrEmpty(ImageKey))
            {
                ZspaceVideoDetailPage.LoadSeasonEpisodesAsync(ImageKey, string.Empty, Labels, Episode);
            }
        }

        internal async void LoadEpisodeImageAsync()
        {
            // Unlike the actor loader, the result is assigned even when it is null, which clears
            // any earlier thumbnail.
            Episode.EpisodeImageSource = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(ImagePath);
        }
    }

    private sealed class EpisodeImageRequest
    {
        public string ImagePath;
        public EpisodeImageLoader Owner;

        internal async void StartEpisodeImageLoad()
        {
            Owner.Episode.EpisodeImageSource = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(ImagePath);
        }
    }

    private sealed class PlaybackProgressUpdater
    {
        public ZspaceVideoDetailPage OwnerPage;
        public ZspaceImageFileInfo ImageInfo;

        internal async void LoadDataAsync()
        {
            // IsDataloadOk stays false for the whole fetch and becomes true only once the awaited
            // call finishes.
            OwnerPage.ViewModel.IsDataloadOk = false;
            await OwnerPage.GetZspaceVideoDetailInfoAsync(ImageInfo);
            OwnerPage.ViewModel.IsDataloadOk = true;
        }

        /// <summary>
        /// Updates only the first episode whose id matches the first argument (o), using the
        /// playback position p and the reported total length q.
        /// </summary>
        internal void UpdatePlaybackProgress(string o, TimeSpan p, TimeSpan q)
        {
            // Nothing is updated while the scroll viewer is missing or not attached to a XamlRoot.
            if (OwnerPage.episodeScrollViewer?.XamlRoot == null)
            {
                return;
            }

            for (int r = 0; r < OwnerPage.GetSeasonEpisodes().Count; r++)
            {
                ZspaceSeasonEpisodeInfo s = OwnerPage.GetSeasonEpisodes()[r];
                if (s.id != o)
                {
                    continue;
                }

                uint t = s.TotalDuration;
                // A missing stored duration falls back to the reported length, truncated to whole
                // seconds and stored only if positive. Example: with q at 1500.7 s, t becomes
                // 1500.
                if (t == 0u)
                {
                    t = (uint)Math.Max(q.TotalSeconds, 0.0);
                    if (t > 0u)
                    {
                        s.TotalDuration = t;
                    }
                }

                if (t > 0u)
                {
                    double u = t * 1000.0;
                    s.PlaybackProgressText = Humanizer.GetVideoTimeSpanText(p, TimeSpan.FromMilliseconds(u));
                    // Example: with p at 300 s and t at 1500, the bar becomes (int)(100 × 0.2) =
                    // 20, and the text pairs p with 1,500,000 ms.
                    s.PlaybackProgressBar = (int)(100.0 * (p.TotalSeconds / t));
                }
                else
                {
                    s.PlaybackProgressText = Humanizer.GetVideoTimeSpanText(p, TimeSpan.Zero);
                }

                // The scroll viewer's layout is refreshed after the change, and the loop stops at
                // the first match.
                OwnerPage.episodeScrollViewer.UpdateLayout();
                return;
            }
        }
    }

    private sealed class ActorGridSizeClosure
    {
        public ZspaceVideoDetailPage OwnerPage;
        public int SeasonIndex;

        internal void ScrollToOffset()
        {
            // Index 0 scrolls to the start without measuring. Other indexes use the item offset in
            // actorListBox as the horizontal offset, and the vertical offset and zoom are left
            // unchanged.
            double o = SeasonIndex == 0 ? 0.0 : OwnerPage.GetItemOffset(OwnerPage.actorListBox, SeasonIndex);
            OwnerPage.actorScrollViewer.ChangeView(o, null, null);
        }
    }
}
