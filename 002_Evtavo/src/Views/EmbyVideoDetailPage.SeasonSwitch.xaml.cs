/*
 * Rebuilds the episode pane of the Emby detail page for a newly chosen season, then fills the
 * detail fields for the chosen episode. SwitchSeasonEpisodeSelectionAsync uses episodeIndex as a
 * position in both EpisodeInfoList and seasonInfo.Items. It updates the header and backdrop,
 * clears and refills the lazy episode collection, and picks the episode to select. It then awaits
 * UpdateSelectionEpisodeInfo, which fills in path, duration and position text locally before
 * asking the server for resolution and size. Both methods write into the shared ViewModel and rely
 * on imageFileInfo's credential and lookupMap being set beforehand.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Helpers;
using static Evtavo.Helpers.NetDiskHelper;
using Evtavo.Messages;
using Evtavo.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using StringPool = Resources.StringPool;

namespace Evtavo.Views
{
    public sealed partial class EmbyVideoDetailPage : Page
    {
        /// <summary>
        /// Any early return leaves the pane and the index state exactly as they were, so a failed
        /// switch shows the previous season.
        /// </summary>
        public async Task SwitchSeasonEpisodeSelectionAsync(int episodeIndex, int targetIndexNumber)
        {
            if (EpisodeInfoList == null || EpisodeInfoList.Count == 0)
            {
                LogService.Log(StringPool.GetEpisodeListEmptyLog());
                return;
            }
            if (seasonInfo?.Items == null || seasonInfo.Items.Count == 0)
            {
                LogService.Log(StringPool.GetSeasonItemsEmptyLog());
                return;
            }
            // The toast appears only when this page is the one currently navigated to, but the log
            // line is written either way.
            if (episodeIndex < 0 || episodeIndex >= EpisodeInfoList.Count)
            {
                if (IsCurrentNavigatePage())
                {
                    WeakReferenceMessenger.Default.Send(new UpdateToastMessage(StringPool.GetInvalidSeasonToastKey().GetLocalized(), 100, false));
                }
                LogService.Log($"{StringPool.GetSeasonIndexLogPrefix()}{episodeIndex}{StringPool.GetEpisodeListCountLogPart()}{EpisodeInfoList.Count}");
                return;
            }
            // A negative target becomes 0, so it can still match an episode numbered 0 or fall
            // through to the position clamp below.
            if (targetIndexNumber < 0)
            {
                LogService.Log($"{StringPool.GetNegativeIndexLogPrefix()}{targetIndexNumber}{StringPool.GetNegativeIndexLogSuffix()}");
                targetIndexNumber = 0;
            }

            Evtavo.Helpers.EmbyRecord.EmbyTVSeriesEpisodeInfo episodeInfo = EpisodeInfoList[episodeIndex];
            if (episodeInfo == null)
            {
                LogService.Log($"{StringPool.GetNullSeasonLogPrefix()}{episodeIndex}{StringPool.GetNullSeasonLogPart()}{targetIndexNumber}");
                return;
            }
            if (episodeInfo.Items.Count < 1)
            {
                LogService.Log($"{StringPool.GetEmptySeasonLogPrefix()}{episodeIndex}");
                return;
            }
            // EpisodeInfoList and seasonInfo.Items are checked separately because their lengths
            // can differ, and this guards the seasonInfo.Items indexer below.
            if (episodeIndex >= seasonInfo.Items.Count)
            {
                LogService.Log($"{StringPool.GetSeasonIndexLogPrefix()}{episodeIndex}{StringPool.GetSeasonItemCountLogPart()}{seasonInfo.Items.Count}");
                return;
            }

            Evtavo.Helpers.EmbyRecord.Item seasonItem = seasonInfo.Items[episodeIndex];
            // Ticks greater than zero excludes a default DateTime, so a season without a real
            // premiere date keeps the previously shown VideoDate.
            if (seasonItem.PremiereDate.HasValue && seasonItem.PremiereDate.Value.Ticks > 0L)
            {
                ViewModel.VideoDate = seasonItem.PremiereDate?.ToString(StringPool.GetDateFormat())
                    ?? videoDetailInfo.PremiereDate.ToString(StringPool.GetDateFormat());
            }
            ViewModel.VideoTitle = MediaTitleBuilder.BuildEmbySeasonHeader(seasonItem.SeriesName, seasonItem.Name, seasonInfo?.Items?.Count ?? 1);

            var (backdropUrl, backdropFallbackUrl) = EmbyNetDisk.GetEmbyPicUrlWithFallback(imageFileInfo.EmbyRelatedInfo.Credential, seasonItem, Evtavo.Helpers.EmbyRecord.ImageType.Backdrop, 1280u, null);
            LoadDetailViewModelAsync(backdropUrl, backdropFallbackUrl, lookupMap, ViewModel);
            // Removing each handler before adding it keeps handlers from stacking up when seasons
            // are switched repeatedly.
            backdropImage.ImageFailed -= CoverImageFailedRoutedEventHandler;
            backdropImage.ImageFailed += CoverImageFailedRoutedEventHandler;
            backdropImage.ImageOpened -= CoverImageOpenedRoutedEventHandler;
            backdropImage.ImageOpened += CoverImageOpenedRoutedEventHandler;

            // The season backdrop doubles as the image for episodes that have no primary image
            // tag.
            string defaultImageUrl = backdropUrl;
            // Both collections and the season and episode indexes are reset before the refill, so
            // nothing from the previous season survives.
            GetLazySeasonEpisodes().Clear();
            GetSeasonEpisodes().Clear();
            SetSeasonIndex(0);
            currentEpisode = null;
            SetCurrentEpisodeIndex(0);

            int position = 0;
            foreach (Evtavo.Helpers.EmbyRecord.Item episode in episodeInfo.Items)
            {
                EmbyNetDisk.GetEmbyVideoDuration(in episode, out uint playedSeconds, out uint totalSeconds);
                int progress = 0;
                // When totalSeconds is 0, progress stays 0 and no division happens. For example,
                // 600 played of 2400 total gives 600/2400*100 = 25.
                if (totalSeconds != 0u)
                {
                    progress = (int)((double)playedSeconds / totalSeconds * 100d);
                }

                string imageUrl = !string.IsNullOrEmpty(episode.ImageTags?.Primary)
                    ? EmbyNetDisk.GetEmbyPicUrl(imageFileInfo.EmbyRelatedInfo.Credential, episode.Id, Evtavo.Helpers.EmbyRecord.ImageType.Primary, episode.ImageTags?.Primary, 1280u, null)
                    : defaultImageUrl;

                if (episode.IndexNumber == targetIndexNumber)
                {
                    SetCurrentEpisodeIndex(position);
                }
                // startIndex is the episode's 0-based position within this season's list, taken
                // before the counter advances.
                int startIndex = position++;

                // With IndexNumber 3 the name is "3", then the separator, then the episode name,
                // while IndexNumber 0 or below shows the bare name. The duration values are
                // converted from seconds to milliseconds before formatting.
                EmbySeasonEpisodeInfo seasonEpisodeInfo = new EmbySeasonEpisodeInfo
                {
                    Name = episode.IndexNumber <= 0
                        ? episode.Name
                        : $"{episode.IndexNumber}{StringPool.GetEpisodeNameSeparator()}{episode.Name}",
                    PlayerTitle = episode.Name,
                    PlaybackProgressText = playedSeconds > 0u
                        ? string.Format(StringPool.GetProgressFormat(), Humanizer.ToDuration(playedSeconds * 1000u), Humanizer.ToDuration(totalSeconds * 1000u))
                        : string.Format(StringPool.GetDurationFormat(), Humanizer.ToDuration(totalSeconds * 1000u)),
                    PlaybackProgressBar = progress,
                    Base_File_Info = imageFileInfo.Base_File_Info,
                    TotalDuration = totalSeconds,
                    seasonIndex = seasonItem.ParentIndexNumber,
                    episodeIndex = episode.IndexNumber,
                    IsSelectedItem = false,
                    episodeStartIndex = startIndex,
                    mediaId = seasonItem.Id,
                    id = episode.Id
                };
                // If the episode already uses the backdrop URL, an empty fallback is passed so
                // that the same URL is not retried. The call is not awaited, so the loop goes on
                // while the image loads.
                LoadSeasonEpisodeAsync(imageUrl, imageUrl == defaultImageUrl ? string.Empty : defaultImageUrl, lookupMap, seasonEpisodeInfo);
                // The Lazy only wraps the object that has already been built, so Value returns
                // that same instance.
                GetLazySeasonEpisodes().Add(new Lazy<EmbySeasonEpisodeInfo>(() => seasonEpisodeInfo));
            }

            // The panel is shown only when this season produced at least one episode.
            actorAvatarPanel.Visibility = GetLazySeasonEpisodes().Count > 0 ? Visibility.Visible : Visibility.Collapsed;

            int selectedIndex = 0;
            if (GetLazySeasonEpisodes().Count > 0)
            {
                int targetNumber = targetIndexNumber;
                int foundIndex = -1;
                for (int i = 0; i < GetLazySeasonEpisodes().Count; i++)
                {
                    if (GetLazySeasonEpisodes()[i].Value.episodeIndex == targetNumber)
                    {
                        foundIndex = i;
                        break;
                    }
                }
                // The first choice is the entry whose episode number equals the target. Otherwise
                // the target is treated as a position and clamped into range. With 10 entries
                // numbered 1–10, a target of 0 selects position 0 and a target of 15 selects
                // position 9.
                selectedIndex = foundIndex >= 0 ? foundIndex : Math.Clamp(targetIndexNumber, 0, GetLazySeasonEpisodes().Count - 1);
            }
            SetCurrentEpisodeIndex(selectedIndex);
            SetSeasonIndex(selectedIndex);

            if (GetLazySeasonEpisodes().Count > 0)
            {
                // The list box position is the selected index minus the season start index. A
                // result outside the list box's items leaves the selection untouched.
                int listIndex = selectedIndex - GetSeasonStartIndex();
                if (listIndex >= 0 && listIndex < seasonEpisodeListBox.Items.Count)
                {
                    seasonEpisodeListBox.SelectedIndex = listIndex;
                }
            }

            // Shows how many episodes were loaded next to the server's TotalRecordCount for the
            // season.
            ViewModel.EpisodeTotalShow = $"{StringPool.GetEpisodeTotalPrefix()}{episodeInfo.Items.Count}{StringPool.GetEpisodeTotalSeparator()}{episodeInfo.TotalRecordCount}{StringPool.GetEpisodeTotalSuffix()}";
            // Bindings in the page's XAML resolve against the page itself.
            DataContext = this;

            // Guards the index into episodeInfo.Items: an out-of-range current episode index falls
            // back to the first episode.
            SetCurrentEpisodeIndex(GetCurrentEpisodeIndex() >= episodeInfo.Items.Count ? 0 : GetCurrentEpisodeIndex());
            await UpdateSelectionEpisodeInfo(episodeInfo.Items[GetCurrentEpisodeIndex()]);
            detailScrollViewer.UpdateLayout();
        }

        /// <summary>
        /// Fills the file, duration and playback-position fields for one episode, and then fetches
        /// its resolution and size from the server.
        /// </summary>
        public async Task UpdateSelectionEpisodeInfo(Evtavo.Helpers.EmbyRecord.Item item)
        {
            string folderPath = string.Empty;
            string fileName = string.Empty;
            string filePath = string.Empty;
            if (item.MediaSources.Count > 0)
            {
                filePath = item.MediaSources[0].Path;
                if (!string.IsNullOrEmpty(filePath))
                {
                    // For URI-form paths only the path component is kept, and percent-escapes such
                    // as %20 are then decoded.
                    if (Uri.TryCreate(filePath, UriKind.Absolute, out Uri fileUri))
                    {
                        filePath = fileUri.AbsolutePath;
                    }
                    filePath = Uri.UnescapeDataString(filePath);
                }
            }
            if (string.IsNullOrEmpty(filePath))
            {
                // item.Path is used when there is no media source or the first source has no path.
                filePath = item.Path;
            }
            if (!string.IsNullOrEmpty(filePath))
            {
                Humanizer.SplitFileSrcPath(in filePath, out folderPath, out fileName);
            }

            string userName = imageFileInfo.EmbyUserName;
            // Without a user name, FileSrcInfo keeps whatever value it held before.
            if (!string.IsNullOrEmpty(userName))
            {
                ViewModel.FileSrcInfo = Humanizer.GetFileSrcInfo(StringPool.GetFileSourceName(), userName, folderPath);
            }
            ViewModel.FileName = fileName;
            ViewModel._CurrVideoFileId = item.Id;

            EmbyNetDisk.GetEmbyVideoDuration(in item, out uint playedSeconds, out uint totalSeconds);
            ViewModel.VideoTimeSpan = totalSeconds != 0u ? Humanizer.ToDuration2(totalSeconds) : StringPool.GetString5();

            // The text has four forms. Several seasons with a season number give prefix, season,
            // separator, episode number and suffix. Several seasons without a number give prefix
            // and episode number. A single season with a number gives prefix, season number and
            // season suffix. Anything else gives the default text.
            bool hasMultipleSeasons = (EpisodeInfoList?.Count ?? 0) > 1;
            int? seasonNumber = item.ParentIndexNumber;
            string positionText;
            if (hasMultipleSeasons && seasonNumber.HasValue)
            {
                positionText = $"{StringPool.GetPositionPrefix()}{seasonNumber.Value}{StringPool.GetPositionSeparator()}{item.IndexNumber}{StringPool.GetEpisodeSuffix()}";
            }
            else if (hasMultipleSeasons)
            {
                positionText = $"{StringPool.GetPositionPrefix()}{item.IndexNumber}{StringPool.GetEpisodeSuffix()}";
            }
            else if (seasonNumber.HasValue)
            {
                positionText = $"{StringPool.GetPositionPrefix()}{seasonNumber.Value}{StringPool.GetSeasonSuffix()}";
            }
            else
            {
                positionText = StringPool.GetDefaultPosition();
            }

            // An unplayed episode shows the not-started text. Otherwise the position text is
            // followed by the played duration.
            if (playedSeconds == 0u)
            {
                ViewModel.StartPlayTimeSpan = StringPool.GetNotStartedText();
                ViewModel._StartPlayTimeSpanFormat = positionText;
            }
            else
            {
                ViewModel._StartPlayTimeSpanFormat = positionText;
                ViewModel.StartPlayTimeSpan = string.Concat(positionText, Humanizer.ToDuration4(playedSeconds * 1000u));
            }

            // If this server call returns null, it is only logged, and resolution and size keep
            // their previous values.
            Evtavo.Helpers.EmbyRecord.EmbyVideoDetailInfo detailInfo = await EmbyNetDisk.GetMediaItemDetailInfo(imageFileInfo.EmbyRelatedInfo.Credential, item.Id, false);
            if (detailInfo == null)
            {
                LogService.Log($"{StringPool.GetDetailNullLogPrefix()}{StringPool.GetItemIdLogPart()}{item.Id}");
                return;
            }
            ViewModel.VideoResolution = Humanizer.GetFormatResolution((uint)detailInfo.Width, (uint)detailInfo.Height);
            ViewModel.FileSize = Humanizer.ByteConversionGBMBKB((ulong)detailInfo.Size);
        }
    }
}
