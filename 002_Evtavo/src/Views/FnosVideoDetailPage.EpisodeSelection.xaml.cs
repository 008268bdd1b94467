/*
 * Carries state into deferred callbacks for the video detail page: it builds the season menu,
 * schedules actor, episode and background image loads, updates an episode's playback progress and
 * restores the actor list's scroll offset. Most helpers hold a reference to the page or view model
 * plus the values a callback needs. Each Enqueue method creates a second helper and passes that
 * helper's method to UIDispatcher.TryEnqueue, so the work runs later on the dispatcher. Two async
 * state machines drive item selection and episode selection. The page state they share is
 * seasonMenuItems, SeasonEpisodeInfos, currentSeason and the current season and episode indices.
 */
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Evtavo.Views;

public sealed partial class FnosVideoDetailPage : Page
{
    private sealed partial class EpisodeNextUpContext
    {
        public FnosVideoDetailPage Page;

        /// <summary>
        /// May be null; only its first item is ever consulted.
        /// </summary>
        public EmbyTVSeriesNextUpInfo NextUpInfo;

        /// <summary>
        /// Rebuilds the season flyout from scratch, then sets the current season label and the left
        /// button's visibility from the result.
        /// </summary>
        internal void BuildSeasonMenu()
        {
            // Clearing first keeps repeated calls from duplicating entries.
            Page.seasonMenuItems.Clear();
            if (Page.SeasonEpisodeInfos.Count != 0)
            {
                for (int index = 0; index < Page.SeasonEpisodeInfos.Count; index++)
                {
                    // Null entries are skipped but the index still advances, so CommandParameter
                    // is the position in SeasonEpisodeInfos, not in the menu: entries [a, null, c]
                    // give two items with parameters 0 and 2.
                    if (Page.SeasonEpisodeInfos[index] != null)
                    {
                        Match nameMatch = Regex.Match(Page.seasonInfo.Items[index].Name, global::Resources.StringPool.OU());
                        Match numberMatch = Regex.Match(Page.seasonInfo.Items[index].Name, global::Resources.StringPool.Ou());
                        int nextUpIndex = 0;
                        // Tag stays 0 unless the first next-up item belongs to this season. For
                        // example, a next-up item whose SeasonId equals the Id at index 2 and
                        // whose IndexNumber is 5 tags only the item with parameter 2, with 5.
                        if (NextUpInfo?.Items != null && NextUpInfo.Items.Count > 0 && index < Page.seasonInfo.Items.Count && Page.seasonInfo.Items[index] != null && NextUpInfo.Items[0].SeasonId == Page.seasonInfo.Items[index].Id)
                        {
                            nextUpIndex = NextUpInfo.Items[0].IndexNumber;
                        }
                        // A Match's own Name is "0", so the formatted text uses numberMatch's
                        // whole matched text; when either pattern fails, the raw season name is
                        // shown.
                        ToggleMenuFlyoutItem menuItem = new()
                        {
                            Text = (nameMatch.Success && numberMatch.Success) ? string.Format(global::Resources.StringPool.OV(), numberMatch.Groups[numberMatch.Name].Value) : Page.seasonInfo.Items[index].Name,
                            Tag = nextUpIndex,
                            Command = Page.SetSeasonContextMenuItemSelectCommand,
                            CommandParameter = index,
                            Width = 158,
                            Height = 40,
                        };
                        Page.seasonMenuItems.Add(menuItem);
                    }
                }
                if (Page.seasonMenuItems.Count > 0)
                {
                    // The current season label is read from the menu entry whose CommandParameter
                    // equals GetCurrentSeasonIndex(); if no entry matches, the label is left as it is.
                    int currentSeasonIndex = Page.GetCurrentSeasonIndex();
                    var seasonItem = Page.seasonMenuItems.FirstOrDefault(item => item.CommandParameter is int seasonIndex && seasonIndex == currentSeasonIndex);
                    if (seasonItem != null)
                    {
                        Page.ViewModel.CurrentSeasonText = seasonItem.Text;
                    }
                }
            }
            else if (Page.IsCurrentPage())
            {
                WeakReferenceMessenger.Default.Send(new UpdateToastMessage(global::Resources.StringPool.Vd().GetLocalized(), 100, false));
            }
            // Runs on both branches, so an empty season list always collapses the button.
            Page.episodeLeftButton.Visibility = ((Page.seasonMenuItems.Count > 0) ? Visibility.Visible : Visibility.Collapsed);
        }
    }

    /// <summary>
    /// AddActorToList puts NewActor at the start or end of the page's actor collection; the image
    /// loaded through EnqueueActorImage goes to ImageActor instead.
    /// </summary>
    private sealed class ActorListUpdater
    {
        /// <summary>
        /// Set separately from NewActor, so the caller decides which actor object shows the loaded
        /// image.
        /// </summary>
        public FnosRelatedActorInfo ImageActor;

        public bool InsertAtTop;

        public FnosRelatedActorInfo NewActor;

        public FnosVideoDetailPage Page;

        public ActorListUpdater()
        {
        }

        internal void EnqueueActorImage(string imagePath)
        {
            // Each call captures its own path in a new loader and returns at once; the result of
            // TryEnqueue is ignored.
            Evtavo.Helpers.UIDispatcher.TryEnqueue(new ActorImageLoader { Owner = this, ImagePath = imagePath }.RunLoadImage);
        }

        internal void AddActorToList()
        {
            if (InsertAtTop)
            {
                Page.GetActorItems().Insert(0, NewActor);
            }
            else
            {
                Page.GetActorItems().Add(NewActor);
            }
        }
    }

    private sealed class ActorImageLoader
    {
        public string ImagePath;

        public FnosVideoDetailPage.ActorListUpdater Owner;

        public ActorImageLoader()
        {
        }

        /// <summary>
        /// Runs as a dispatcher callback with no caller to observe it, so failures are logged with
        /// the message and path instead of being thrown.
        /// </summary>
        internal async void RunLoadImage()
        {
            try
            {
                BitmapImage image = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(ImagePath);
                // A null result leaves any image the actor already has.
                if (image != null)
                {
                    Owner.ImageActor.ActorImageSource = image;
                }
            }
            catch (Exception ex)
            {
                LogService.Log(global::Resources.StringPool.agc() + ex.Message + global::Resources.StringPool.sU() + ImagePath, global::Resources.StringPool.Vj(), global::Resources.StringPool.NM(), 1472);
            }
        }
    }

    private sealed class EpisodeAccessor
    {
        public FnosSeasonEpisodeInfo Episode;

        public EpisodeAccessor()
        {
        }

        internal FnosSeasonEpisodeInfo GetEpisode()
        {
            // Returns the stored reference itself; nothing is copied.
            return Episode;
        }
    }

    /// <summary>
    /// Three routes reach VideoBgImage or the background: EnqueueBackgroundUpdate defers the
    /// assignment to the dispatcher, SetBackgroundImage assigns BackgroundImage at once, and
    /// ApplyBackgroundLoad starts a source load.
    /// </summary>
    private sealed class VideoBackgroundUpdater
    {
        public FnosVideoDetailViewModel TargetViewModel;

        public string BackgroundSource;

        public IReadOnlyDictionary<string, string> Headers;

        public string BackgroundImage;

        public VideoBackgroundUpdater()
        {
        }

        internal void EnqueueBackgroundUpdate(string image)
        {
            // The setter applies this argument, not the BackgroundImage field.
            Evtavo.Helpers.UIDispatcher.TryEnqueue(new BackgroundImageSetter { Owner = this, Image = image }.Apply);
        }

        internal void ApplyBackgroundLoad()
        {
            // A null or empty source skips the load entirely.
            if (!string.IsNullOrEmpty(BackgroundSource))
            {
                FnosVideoDetailPage.LoadVideoSourceAsync(BackgroundSource, string.Empty, Headers, TargetViewModel);
            }
        }

        internal void SetBackgroundImage()
        {
            TargetViewModel.VideoBgImage = BackgroundImage;
        }
    }

    private sealed class BackgroundImageSetter
    {
        public string Image;

        public FnosVideoDetailPage.VideoBackgroundUpdater Owner;

        public BackgroundImageSetter()
        {
        }

        internal void Apply()
        {
            Owner.TargetViewModel.VideoBgImage = Image;
        }
    }

    /// <summary>
    /// Mirrors VideoBackgroundUpdater, but its results land on an episode rather than on the view
    /// model.
    /// </summary>
    private sealed class EpisodeImageLoader
    {
        public FnosSeasonEpisodeInfo Episode;

        public string VideoPath;

        public IReadOnlyDictionary<string, string> Headers;

        public string ImagePath;

        public EpisodeImageLoader()
        {
        }

        internal void EnqueueEpisodeImage(string imagePath)
        {
            // The runner applies the path given here, not the ImagePath field.
            Evtavo.Helpers.UIDispatcher.TryEnqueue(new EpisodeImageRunner { Owner = this, ImagePath = imagePath }.LoadImage);
        }

        internal void ApplyVideoBackground()
        {
            if (!string.IsNullOrEmpty(VideoPath))
            {
                FnosVideoDetailPage.LoadEpisodeSourceAsync(VideoPath, string.Empty, Headers, Episode);
            }
        }

        internal async void LoadEpisodeImageAsync()
        {
            FnosSeasonEpisodeInfo episode = Episode;
            // Assigns whatever the cache returns, including null, unlike ActorImageLoader, which
            // keeps the old image on null.
            episode.EpisodeImageSource = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(ImagePath);
        }
    }

    private sealed class EpisodeImageRunner
    {
        public string ImagePath;

        public FnosVideoDetailPage.EpisodeImageLoader Owner;

        public EpisodeImageRunner()
        {
        }

        internal async void LoadImage()
        {
            try
            {
                // Episode is read into a local before the await, so reassigning Owner.Episode
                // while loading does not redirect the result.
                FnosSeasonEpisodeInfo episode = Owner.Episode;
                episode.EpisodeImageSource = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(ImagePath);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }
    }

    private sealed class NavigationContext
    {
        public FnosVideoDetailPage Page;

        public FnosImageFileInfo ImageFile;

        public NavigationContext()
        {
        }

        /// <summary>
        /// IsDataloadOk is false for the whole check; if CheckImageFileAsync throws, the second
        /// assignment is not reached and the flag stays false.
        /// </summary>
        internal async void LoadPageDataAsync()
        {
            Page.ViewModel.IsDataloadOk = false;
            await Page.CheckImageFileAsync(ImageFile);
            Page.ViewModel.IsDataloadOk = true;
        }

        internal void UpdatePlaybackProgress(string episodeId, TimeSpan position, TimeSpan duration)
        {
            // Skips all work when the scroll viewer is missing or not in a visual tree.
            if (Page.episodeScrollViewer?.XamlRoot == null)
            {
                return;
            }
            for (int index = 0; index < Page.GetEpisodeItems().Count; index++)
            {
                FnosSeasonEpisodeInfo episode = Page.GetEpisodeItems()[index];
                if (episode.id == episodeId)
                {
                    // TotalDuration is in seconds. Example: 0 stored and duration 1500.4 s gives
                    // 1500, which is saved; a position of 750 s then gives bar 50 and a total of
                    // 1,500,000 ms.
                    uint totalDuration = episode.TotalDuration;
                    if (totalDuration == 0)
                    {
                        // Math.Max turns a negative duration into 0, and the uint cast drops
                        // fractional seconds.
                        totalDuration = (uint)Math.Max(duration.TotalSeconds, 0.0);
                        if (totalDuration > 0)
                        {
                            episode.TotalDuration = totalDuration;
                        }
                    }
                    if (totalDuration > 0)
                    {
                        double totalMilliseconds = (double)totalDuration * 1000.0;
                        episode.PlaybackProgressText = Humanizer.GetVideoTimeSpanText(position, TimeSpan.FromMilliseconds(totalMilliseconds));
                        // The int cast truncates toward zero, so 33.9 becomes 33.
                        episode.PlaybackProgressBar = (int)(100.0 * (position.TotalSeconds / (double)totalDuration));
                    }
                    else
                    {
                        // With no known duration, only the text changes; the bar keeps its
                        // previous value.
                        episode.PlaybackProgressText = Humanizer.GetVideoTimeSpanText(position, TimeSpan.Zero);
                    }
                    Page.episodeScrollViewer.UpdateLayout();
                    // Only the first episode with a matching id is updated.
                    break;
                }
            }
        }
    }

    private sealed class ActorGridSizeClosure
    {
        public FnosVideoDetailPage Page;

        public int Index;

        public ActorGridSizeClosure()
        {
        }

        internal void RestoreScrollOffset()
        {
            // Index 0 scrolls to the start without measuring any item; ChangeView then moves only
            // the horizontal offset and leaves the vertical offset and zoom unchanged.
            double offset = ((Index == 0) ? 0.0 : Page.GetItemOffset(Page.actorListBox, Index));
            Page.actorScrollViewer.ChangeView(offset, null, null);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    private struct ItemSelectStateMachine : IAsyncStateMachine
    {
        public int State;

        public AsyncTaskMethodBuilder Builder;

        public ListBoxItem Item;

        public FnosVideoDetailPage Page;

        private TaskAwaiter Awaiter;

        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            FnosVideoDetailPage page = Page;
            try
            {
                TaskAwaiter awaiter;
                if (state != 0)
                {
                    if (!Item.IsSelected)
                    {
                        Item.IsSelected = true;
                    }
                    awaiter = page.LoadVideoDetailAsync().GetAwaiter();
                    if (!awaiter.IsCompleted)
                    {
                        State = 0;
                        Awaiter = awaiter;
                        // Schedules MoveNext to run when the load finishes; returning here leaves
                        // the machine suspended in state 0.
                        Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                        return;
                    }
                }
                else
                {
                    awaiter = Awaiter;
                    // Clearing the stored awaiter drops its reference once resumed.
                    Awaiter = default;
                    State = -1;
                }
                // Rethrows any failure of LoadVideoDetailAsync, which the catch turns into a
                // faulted task.
                awaiter.GetResult();
            }
            catch (Exception ex)
            {
                State = -2;
                Builder.SetException(ex);
                return;
            }
            State = -2;
            Builder.SetResult();
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    private struct EpisodeSelectionAsyncState : IAsyncStateMachine
    {
        public int State;

        public AsyncVoidMethodBuilder Builder;

        public FnosVideoDetailPage Page;

        private TaskAwaiter Awaiter;

        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            FnosVideoDetailPage page = Page;
            try
            {
                TaskAwaiter awaiter;
                if (state != 0)
                {
                    // With no episode selected, only a console message is written and the machine
                    // finishes.
                    FnosSeasonEpisodeInfo episode = page.episodeListBox.SelectedItem as FnosSeasonEpisodeInfo;
                    if (episode == null)
                    {
                        Console.WriteLine(global::Resources.StringPool.VE());
                    }
                    else
                    {
                        // The previous episode's flag is cleared only when it is a different
                        // object, so reselecting the same episode keeps its flag set.
                        if (page.currentSeason != null && page.currentSeason != episode)
                        {
                            page.currentSeason.IsSelectedItem = false;
                        }
                        episode.IsSelectedItem = true;
                        page.currentSeason = episode;
                        // The lookup below uses the current season index into SeasonEpisodeInfos
                        // and this start index into its Items: season 1 and start index 3 read
                        // SeasonEpisodeInfos[1].Items[3]. A null season entry yields a null item
                        // and skips the update.
                        page.SetCurrentEpisodeIndex(episode.episodeStartIndex);
                        Item item = page.SeasonEpisodeInfos[page.GetCurrentSeasonIndex()]?.Items[page.GetCurrentEpisodeIndex()];
                        if (item != null)
                        {
                            awaiter = page.UpdateSelectionEpisodeInfo(item).GetAwaiter();
                            if (!awaiter.IsCompleted)
                            {
                                State = 0;
                                Awaiter = awaiter;
                                Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                                return;
                            }
                            // Reached when the update finished synchronously; GetResult still
                            // surfaces its exception.
                            awaiter.GetResult();
                        }
                    }
                }
                else
                {
                    awaiter = Awaiter;
                    Awaiter = default;
                    State = -1;
                    // Resumption path after UpdateSelectionEpisodeInfo completes; any failure
                    // propagates to the catch.
                    awaiter.GetResult();
                }
            }
            catch (Exception ex)
            {
                State = -2;
                Builder.SetException(ex);
                return;
            }
            State = -2;
            Builder.SetResult();
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }
}
