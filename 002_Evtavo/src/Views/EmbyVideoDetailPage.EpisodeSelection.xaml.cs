/*
 * Handles picking an episode in the season's episode list and holds small helper objects that each
 * carry a page (or view model) reference plus the data for one deferred job. When an episode is
 * selected, the selection flag moves to the new item, the current episode index is set from it,
 * and the page refreshes from the matching item in EpisodeInfoList. The helpers scroll the season
 * and actor lists, load actor, episode and background images, rebuild the season menu, and write
 * playback progress back onto episode entries. Several of them hand work to UIDispatcher or run as
 * async void, so their callers do not wait for or see the results.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Resources;

namespace Evtavo.Views;

public sealed partial class EmbyVideoDetailPage : Page
{
    /// <summary>
    /// Both the season index and the episode index are read after SetCurrentEpisodeIndex, so the
    /// lookup below uses the newly set episode index.
    /// </summary>
    private async void OnEpisodeSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (this.seasonEpisodeListBox.SelectedItem is EmbySeasonEpisodeInfo selectedItem)
        {
            selectedItem.IsSelectedItem = true;

            // 清除之前选中的项
            if (currentEpisode != null && currentEpisode != selectedItem)
            {
                // The previous item is cleared only when it differs, because re-selecting the same
                // item would otherwise undo the flag set just above.
                currentEpisode.IsSelectedItem = false;
            }

            // 设置状态
            currentEpisode = selectedItem;

            // EP开始位置
            SetCurrentEpisodeIndex(selectedItem.episodeStartIndex);

            //更新UI数据
            Item item = EpisodeInfoList[GetCurrentSeasonIndex()]?.Items[GetCurrentEpisodeIndex()];
            // Nothing is refreshed when the list has no item at the current season and episode indexes.
            if (item != null)
            {
                await UpdateSelectionEpisodeInfo(item);
            }
        }
        else
        {
            // A selection that is not an episode entry, such as a cleared selection, is only
            // logged and leaves currentEpisode unchanged.
            LogService.Log(StringPool.EpisodeSelectionMissing());
        }
    }

    /// <summary>
    /// The item is marked selected before InitializeAsync runs. When it is already selected, the
    /// assignment is skipped and the selection is left as it is.
    /// </summary>
    private async Task SelectItemOnLeftClick(ListBoxItem item)
    {
        if (!item.IsSelected)
        {
            item.IsSelected = true;
        }

        await InitializeAsync();
    }

    /// <summary>
    /// Stores the page and a season index so the season list can be scrolled later. Only the
    /// horizontal offset is passed, and the null arguments leave the vertical offset and zoom
    /// unchanged.
    /// </summary>
    private sealed class EpisodeGridSizeContext
    {
        public EmbyVideoDetailPage Page;
        public int ItemIndex;

        internal void ScrollToItem()
        {
            double offset = this.Page.GetSeasonScrollOffset(this.ItemIndex);
            this.Page.seasonScrollViewer.ChangeView(offset, null, null);
        }
    }

    private sealed class DelayedScrollHandler
    {
        public EmbyVideoDetailPage Page;
        public int ScrollIndex;

        internal async void Run()
        {
            // Waits 10 ms before reading the offset. As async void, the scroll happens after the
            // caller has already returned.
            await Task.Delay(10);
            double offset = this.Page.GetSeasonScrollOffset(this.ScrollIndex);
            this.Page.seasonScrollViewer.ChangeView(offset, null, null);
        }
    }

    private sealed class ActorAvatarUpdater
    {
        public EmbyRelatedActorInfo SourceActor;
        public bool insertAtStart;
        public EmbyRelatedActorInfo NewActor;
        public EmbyVideoDetailPage Page;

        /// <summary>
        /// The queued dispatch writes the loaded image to SourceActor, not NewActor. The text is
        /// passed to LoadBitmapImageFromFileAsync as a file path.
        /// </summary>
        internal void EnqueueUpdate(string text)
        {
            UIDispatcher.TryEnqueue(new ActorAvatarDispatch { Updater = this, Text = text }.Run);
        }

        /// <summary>
        /// insertAtStart places the new actor at index 0; otherwise the actor is appended to the
        /// end.
        /// </summary>
        internal void ApplyActorUpdate()
        {
            if (this.insertAtStart)
            {
                this.Page.GetActors().Insert(0, this.NewActor);
                return;
            }
            this.Page.GetActors().Add(this.NewActor);
        }
    }

    private sealed partial class ActorAvatarDispatch
    {
        public string Text;
        public ActorAvatarUpdater Updater;

        internal async void Run()
        {
            try
            {
                // A null image leaves the actor's current image in place. Any exception is logged
                // together with the path and goes no further.
                var image = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(Text);
                if (image != null)
                {
                    Updater.SourceActor.ActorImageSource = image;
                }
            }
            catch (Exception ex)
            {
                LogService.Log(StringPool.ActorImageLoadFailed() + ex.Message + StringPool.FilePathSeparator() + Text);
            }
        }
    }

    private sealed class ImageCacheEntry
    {
        public EmbyTVSeriesNextUpInfo SeasonInfo;
        public EmbyVideoDetailPage Page;

        /// <summary>
        /// Rebuilds the menu from empty and reads names from seasonInfo.Items at the same index, so
        /// that list must be at least as long as EpisodeInfoList. Each menu item carries its list
        /// index in CommandParameter and a starting episode number in Tag.
        /// </summary>
        internal void BuildSeasonMenu()
        {
            Page.seasonMenuItems.Clear();
            if (Page.EpisodeInfoList.Count != 0)
            {
                for (int i = 0; i < Page.EpisodeInfoList.Count; i++)
                {
                    if (Page.EpisodeInfoList[i] != null)
                    {
                        var SeasonName = Regex.Match(Page.seasonInfo.Items[i].Name, CommonStrings.RegexFormatMatchSesaonResult());
                        var Index = Regex.Match(Page.seasonInfo.Items[i].Name, CommonStrings.RegexMatchSesaonResult());

                        var seasonStartIndex = 0;
                        // Only the season that owns the first next-up item gets that item's
                        // IndexNumber. For example, if that item's SeasonId matches season 2's Id
                        // with IndexNumber 5, season 2's Tag is 5 and every other season's Tag is
                        // 0.
                        if (SeasonInfo?.Items != null && SeasonInfo.Items.Count > 0 && SeasonInfo.Items[0].SeasonId == Page.seasonInfo.Items[i].Id)
                        {
                            seasonStartIndex = SeasonInfo.Items[0].IndexNumber;
                        }

                        // When both patterns match, the text is formatted from
                        // Index.Groups[Index.Name]. A Match is named "0", so this is the whole
                        // matched text. If either pattern fails, the raw season name is used.
                        ToggleMenuFlyoutItem toggleMenuFlyoutItem = new ToggleMenuFlyoutItem()
                        {
                            Text = SeasonName.Success && Index.Success ? string.Format(CommonStrings.RegexFormatMatchSesaonReferenceText(), Index.Groups[Index.Name].Value) : Page.seasonInfo.Items[i].Name,
                            Tag = seasonStartIndex,
                            Command = Page.SetSeasonContextMenuItemSelectCommand,
                            CommandParameter = i,
                            Width = 158,
                            Height = 40
                        };
                        Page.seasonMenuItems.Add(toggleMenuFlyoutItem);
                    }
                }

                if (Page.seasonMenuItems.Count > 0)
                {
                    // The header takes the text of the entry whose list index equals the current
                    // season index. If no entry matches, the header text stays unchanged.
                    var seasonMenuItem = Page.seasonMenuItems.FirstOrDefault(item => item.CommandParameter is int listIndex && listIndex == Page.GetCurrentSeasonIndex());
                    if (seasonMenuItem != null)
                    {
                        Page.ViewModel.CurrentSeasonText = seasonMenuItem.Text;
                    }
                }
            }
            else if (Page.IsCurrentNavigatePage())
            {
                // An empty list only produces a toast, and only when this page is the current
                // navigation target.
                WeakReferenceMessenger.Default.Send(new UpdateToastMessage("taost_message_episode_invalid".GetLocalized(), 100, false));
            }

            // The button depends on the menu entries built, not on the list itself. A list that
            // holds only null entries therefore leaves the button collapsed.
            Page.seasonLeftButton.Visibility = Page.seasonMenuItems.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    private sealed class EpisodeHolder
    {
        public EmbySeasonEpisodeInfo Episode;

        internal EmbySeasonEpisodeInfo GetEpisode()
        {
            return Episode;
        }
    }

    private sealed class BackgroundImageSetter
    {
        public EmbyVideoDetailViewModel Model;
        public string ImagePath;
        public IReadOnlyDictionary<string, string> ImageHeaders;
        public string BackgroundImage;

        /// <summary>
        /// Sets the view model through the dispatcher using the path argument, not the
        /// BackgroundImage field.
        /// </summary>
        internal void QueueBackground(string path)
        {
            UIDispatcher.TryEnqueue(() => Model.VideoBgImage = path);
        }

        /// <summary>
        /// A null or empty ImagePath skips loading entirely.
        /// </summary>
        internal void ApplyBackgroundIfAny()
        {
            if (!string.IsNullOrEmpty(ImagePath))
            {
                LoadDetailViewModelAsync(ImagePath, string.Empty, ImageHeaders, Model);
            }
        }

        /// <summary>
        /// Unlike QueueBackground, this sets the property directly without the dispatcher.
        /// </summary>
        internal void ApplyBackgroundImage()
        {
            Model.VideoBgImage = BackgroundImage;
        }
    }

    private sealed class EpisodeImageLoader
    {
        public EmbySeasonEpisodeInfo Episode;
        public string ImagePath;
        public IReadOnlyDictionary<string, string> ImageHeaders;
        public string EpisodeImagePath;

        internal void QueueEpisodeImage(string path)
        {
            UIDispatcher.TryEnqueue(async () => Episode.EpisodeImageSource = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(path));
        }

        internal void ApplyEpisodeImage()
        {
            if (!string.IsNullOrEmpty(ImagePath))
            {
                LoadSeasonEpisodeAsync(ImagePath, string.Empty, ImageHeaders, Episode);
            }
        }

        /// <summary>
        /// As async void, completion or failure of the load is not visible to the caller.
        /// </summary>
        internal async void LoadEpisodeImageAsync()
        {
            Episode.EpisodeImageSource = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(EpisodeImagePath);
        }
    }

    private sealed class NavigationLoadContext
    {
        public EmbyVideoDetailPage Page;
        public EmbyImageFileInfo ImageFile;

        /// <summary>
        /// IsDataloadOk is false while validation runs. If ValidateImageAsync throws, the flag
        /// stays false.
        /// </summary>
        internal async void LoadDataAsync()
        {
            Page.ViewModel.IsDataloadOk = false;
            await Page.ValidateImageAsync(ImageFile);
            Page.ViewModel.IsDataloadOk = true;
        }

        internal void UpdatePlaybackProgress(string id, TimeSpan position, TimeSpan duration)
        {
            // Nothing is updated once the season scroll viewer is missing or has no XamlRoot.
            if (Page.seasonScrollViewer?.XamlRoot == null)
            {
                return;
            }

            for (int i = 0; i < Page.GetSeasonEpisodes().Count; i++)
            {
                EmbySeasonEpisodeInfo episode = Page.GetSeasonEpisodes()[i];
                if (episode.id != id)
                {
                    continue;
                }

                // The episode's stored duration is preferred. Otherwise the reported duration,
                // clamped at zero and truncated to whole seconds, is used and cached on the
                // episode. If both are zero, nothing is updated.
                uint totalSeconds = episode.TotalDuration;
                if (totalSeconds == 0)
                {
                    totalSeconds = (uint)Math.Max(duration.TotalSeconds, 0d);
                    if (totalSeconds == 0)
                    {
                        break;
                    }
                    episode.TotalDuration = totalSeconds;
                }

                double totalMilliseconds = totalSeconds * 1000d;
                episode.PlaybackProgressText = Humanizer.GetVideoTimeSpanText(position, TimeSpan.FromMilliseconds(totalMilliseconds));
                // The percentage is truncated. For example, position 90 s with a total of 3600 s
                // gives 100 × 0.025 = 2.5, which becomes 2. Only the first episode with a matching
                // id is updated.
                episode.PlaybackProgressBar = (int)(100d * (position.TotalSeconds / totalSeconds));
                Page.seasonScrollViewer.UpdateLayout();
                return;
            }
        }
    }

    private sealed class ActorGridSizeContext
    {
        public EmbyVideoDetailPage Page;
        public int Index;

        internal void ScrollToPosition()
        {
            // Index 0 scrolls to the start without measuring an item offset.
            double offset = Index == 0 ? 0d : Page.GetItemOffset(Page.actorListBox, Index);
            Page.actorScrollViewer.ChangeView(offset, null, null);
        }
    }
}
