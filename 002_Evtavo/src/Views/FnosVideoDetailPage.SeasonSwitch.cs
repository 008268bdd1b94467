using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Services;
using Microsoft.UI.Xaml;
using StringPool = global::Resources.StringPool;

namespace Evtavo.Views
{
    public sealed partial class FnosVideoDetailPage
    {
        /// <summary>Shows the episodes of one season and selects one of them.</summary>
        public async Task SwitchSeasonEpisodeSelectionAsync(int seasonIndex, int episodeIndex)
        {
            if (SeasonEpisodeInfos is null || SeasonEpisodeInfos.Count == 0)
            {
                LogService.Log(StringPool.vB(), StringPool.vb(), StringPool.NM(), 1604);
                return;
            }
            // Both season lists are needed: the episode list supplies the items and the season
            // list supplies the header, date and backdrop.
            if (seasonInfo?.Items is null || seasonInfo.Items.Count == 0)
            {
                LogService.Log(StringPool.vC(), StringPool.vb(), StringPool.NM(), 1609);
                return;
            }
            if (seasonIndex < 0 || seasonIndex >= SeasonEpisodeInfos.Count)
            {
                // The toast is sent only while this page is current, so a page in the background
                // stays silent and only logs.
                if (IsCurrentPage()) WeakReferenceMessenger.Default.Send(new UpdateToastMessage(ResourceExtensions.GetLocalized(StringPool.Vd()), 100, false));
                LogService.Log($"{StringPool.vc()}{seasonIndex}{StringPool.vD()}{SeasonEpisodeInfos.Count}", StringPool.vb(), StringPool.NM(), 1618);
                return;
            }
            if (episodeIndex < 0)
            {
                LogService.Log($"{StringPool.vd()}{episodeIndex}{StringPool.vE()}", StringPool.vb(), StringPool.NM(), 1623);
                // A negative episode index is logged and treated as 0 rather than aborting the
                // switch.
                episodeIndex = 0;
            }
            EmbyRecord.EmbyTVSeriesEpisodeInfo eTVEpisodeInfo = SeasonEpisodeInfos[seasonIndex];
            if (eTVEpisodeInfo is null)
            {
                LogService.Log($"{StringPool.ve()}{seasonIndex}{StringPool.vF()}{episodeIndex}", StringPool.vb(), StringPool.NM(), 1631);
                return;
            }
            if (eTVEpisodeInfo.Items.Count < 1)
            {
                LogService.Log($"{StringPool.vf()}{seasonIndex}", StringPool.vb(), StringPool.NM(), 1637);
                return;
            }
            // seasonIndex indexes both lists, and the season list may be shorter than the episode
            // list, so it is checked again here.
            if (seasonIndex >= seasonInfo.Items.Count)
            {
                LogService.Log($"{StringPool.vc()}{seasonIndex}{StringPool.vG()}{seasonInfo.Items.Count}", StringPool.vb(), StringPool.NM(), 1644);
                return;
            }
            EmbyRecord.Item season = seasonInfo.Items[seasonIndex];
            // Ticks > 0 skips a date that is present but holds the default value.
            if (season.PremiereDate.HasValue && season.PremiereDate.Value.Ticks > 0)
            {
                ViewModel.VideoDate = season.PremiereDate?.ToString(StringPool.Vk()) ?? videoDetailInfo.PremiereDate.ToString(StringPool.Vk());
            }
            ViewModel.VideoTitle = MediaTitleBuilder.BuildEmbySeasonHeader(season.SeriesName, season.Name, seasonInfo?.Items?.Count ?? 1);
            (string url, string fallbackUrl) = NetDiskHelper.FnosNetDisk.GetFnosPicUrlWithFallback(imageFileInfo.FnosRelatedInfo.Credential, season, EmbyRecord.ImageType.Backdrop, 1280u, null);
            LoadVideoSourceAsync(url, fallbackUrl, localizedStrings, ViewModel);
            // Removing before adding keeps exactly one subscription per handler, however many
            // times seasons are switched.
            backdropImage.ImageFailed -= CoverImageFailedRoutedEventHandler;
            backdropImage.ImageFailed += CoverImageFailedRoutedEventHandler;
            backdropImage.ImageOpened -= CoverImageOpenedRoutedEventHandler;
            backdropImage.ImageOpened += CoverImageOpenedRoutedEventHandler;
            string contentIndexImageUrl = url;
            // The previous season's episodes are cleared before the rebuild, so entries from two
            // seasons never mix.
            GetLazyEpisodes().Clear();
            GetEpisodeItems().Clear();
            currentSeason = null;
            SetEpisodeIndex(0);
            int startIndex = 0;
            foreach (EmbyRecord.Item episodeItem in eTVEpisodeInfo.Items)
            {
                NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(episodeItem, out uint playbackPositionTicksSec, out uint totalDuration);
                int playbackProgressBar = 0;
                if (totalDuration != 0)
                {
                    // Percent watched, truncated. With 600 of 2400 seconds, 0.25 * 100 gives 25. A
                    // zero duration leaves it at 0 instead of dividing by zero.
                    playbackProgressBar = (int)((double)playbackPositionTicksSec / (double)totalDuration * 100);
                }
                // An episode with no primary image tag uses the season backdrop URL.
                string containerImageUrl = string.IsNullOrEmpty(episodeItem.ImageTags?.Primary) ? contentIndexImageUrl : NetDiskHelper.FnosNetDisk.GetFnosPicUrl(imageFileInfo.FnosRelatedInfo.Credential, episodeItem.Id, EmbyRecord.ImageType.Primary, episodeItem.ImageTags?.Primary, 1280u, null);
                int index = startIndex++;
                FnosSeasonEpisodeInfo episode = new FnosSeasonEpisodeInfo();
                episode.Name = episodeItem.IndexNumber > 0 ? $"{episodeItem.IndexNumber}{StringPool.vg()}{episodeItem.Name}" : episodeItem.Name;
                episode.PlayerTitle = episodeItem.Name;
                episode.PlaybackProgressText = playbackPositionTicksSec > 0 ? string.Format(StringPool.vh(), Humanizer.ToDuration((double)(playbackPositionTicksSec * 1000)), Humanizer.ToDuration((double)(totalDuration * 1000))) : string.Format(StringPool.vH(), Humanizer.ToDuration((double)(totalDuration * 1000)));
                episode.PlaybackProgressBar = playbackProgressBar;
                episode.Base_File_Info = imageFileInfo.Base_File_Info;
                episode.TotalDuration = totalDuration;
                episode.seasonIndex = season.ParentIndexNumber;
                episode.episodeIndex = episodeItem.IndexNumber;
                episode.IsSelectedItem = false;
                episode.episodeStartIndex = index;
                episode.mediaId = season.Id;
                episode.id = episodeItem.Id;
                // No fallback is passed when the image is already the backdrop, so the same URL is
                // never tried twice.
                LoadEpisodeSourceAsync(containerImageUrl, containerImageUrl == contentIndexImageUrl ? string.Empty : contentIndexImageUrl, localizedStrings, episode);
                // The Lazy wraps an episode that is already built, so Value returns that same
                // instance.
                GetLazyEpisodes().Add(new Lazy<FnosSeasonEpisodeInfo>(() => episode));
            }
            detailStackPanel.Visibility = GetLazyEpisodes().Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            int playIndex = 0;
            if (GetLazyEpisodes().Count > 0)
            {
                // episodeIndex is first matched against episode numbers, not positions. With
                // episodes numbered 3 to 12, a request for 5 finds position 2. A request for 20
                // finds nothing and is clamped as a position to 9.
                int targetIndex = episodeIndex;
                int foundIndex = -1;
                for (int i = 0; i < GetLazyEpisodes().Count; i++)
                {
                    if (GetLazyEpisodes()[i].Value.episodeIndex == targetIndex)
                    {
                        foundIndex = i;
                        break;
                    }
                }
                playIndex = foundIndex >= 0 ? foundIndex : Math.Clamp(episodeIndex, 0, GetLazyEpisodes().Count - 1);
            }
            SetCurrentEpisodeIndex(playIndex);
            SetEpisodeIndex(playIndex);
            // Runs before the selection below, which reads the start index as this call leaves it.
            OnEpisodeGridSizeChanged(this, null);
            if (GetLazyEpisodes().Count > 0)
            {
                // Converts the absolute index to a position in the loaded window. With playIndex
                // 12 and start 10, the list box index is 2.
                int visibleIndex = playIndex - GetEpisodeStartIndex();
                if (visibleIndex >= 0 && visibleIndex < episodeListBox.Items.Count)
                {
                    episodeListBox.SelectedIndex = visibleIndex;
                }
            }
            ViewModel.EpisodeTotalShow = $"{StringPool.vI()}{eTVEpisodeInfo.Items.Count}{StringPool.vi()}{eTVEpisodeInfo.TotalRecordCount}{StringPool.vJ()}";
            DataContext = this;
            // Keeps the index within Items, which the earlier check guarantees is not empty, so
            // the next line can index it.
            SetCurrentEpisodeIndex(GetCurrentEpisodeIndex() >= eTVEpisodeInfo.Items.Count ? 0 : GetCurrentEpisodeIndex());
            await UpdateSelectionEpisodeInfo(eTVEpisodeInfo.Items[GetCurrentEpisodeIndex()]);
            rootScrollViewer.UpdateLayout();
        }

        private async Task UpdateSelectionEpisodeInfo(EmbyRecord.Item item)
        {
            string parentPath = string.Empty;
            string fileName = string.Empty;
            string path = string.Empty;
            if (item.MediaSources.Count > 0)
            {
                path = item.MediaSources[0].Path;
                if (!string.IsNullOrEmpty(path))
                {
                    if (Uri.TryCreate(path, UriKind.Absolute, out Uri uri))
                    {
                        path = uri.AbsolutePath;
                    }
                    path = Uri.UnescapeDataString(path);
                }
            }
            if (string.IsNullOrEmpty(path))
            {
                // Falls back to the item's own path when no media source path was found.
                path = item.Path;
            }
            if (!string.IsNullOrEmpty(path))
            {
                Humanizer.SplitFileSrcPath(path, out parentPath, out fileName);
            }
            string username = imageFileInfo.FnosUserName;
            if (!string.IsNullOrEmpty(username))
            {
                // With no user name, FileSrcInfo keeps whatever the previous selection set.
                ViewModel.FileSrcInfo = Humanizer.GetFileSrcInfo(StringPool.SW(), username, parentPath);
            }
            ViewModel.FileName = fileName;
            ViewModel._CurrVideoFileId = item.Id;
            NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(item, out uint positionTicksSec, out uint videoDurationSec);
            ViewModel.VideoTimeSpan = videoDurationSec != 0 ? Humanizer.ToDuration2(videoDurationSec) : StringPool.GetString5();
            bool isMultipleSeasons = (SeasonEpisodeInfos?.Count ?? 0) > 1;
            int? seasonNumber = item.ParentIndexNumber;
            string episodeNo;
            // The label shows the season and episode only when there are several seasons and a
            // season number exists. Otherwise it falls back to the available parts.
            if (isMultipleSeasons && seasonNumber.HasValue)
            {
                episodeNo = $"{StringPool.vj()}{seasonNumber.Value}{StringPool.vK()}{item.IndexNumber}{StringPool.vk()}";
            }
            else if (isMultipleSeasons)
            {
                episodeNo = $"{StringPool.vj()}{item.IndexNumber}{StringPool.vk()}";
            }
            else if (seasonNumber.HasValue)
            {
                episodeNo = $"{StringPool.vj()}{seasonNumber.Value}{StringPool.vL()}";
            }
            else
            {
                episodeNo = StringPool.VP();
            }
            // A zero position means playback has not started, so the start text stays generic and
            // no resume time is appended.
            if (positionTicksSec == 0)
            {
                ViewModel.StartPlayTimeSpan = StringPool.Vo();
                ViewModel._StartPlayTimeSpanFormat = episodeNo;
            }
            else
            {
                ViewModel._StartPlayTimeSpanFormat = episodeNo;
                ViewModel.StartPlayTimeSpan = episodeNo + Humanizer.ToDuration4((double)(positionTicksSec * 1000));
            }
            EmbyRecord.EmbyVideoDetailInfo embyVideoDetail = await NetDiskHelper.FnosNetDisk.GetMediaItemDetailInfo(imageFileInfo.FnosRelatedInfo.Credential, item.Id, false);
            if (embyVideoDetail is null)
            {
                LogService.Log($"{StringPool.Vv()}{StringPool.ux()}{item.Id}", StringPool.vl(), StringPool.NM(), 1940);
                return;
            }
            ViewModel.VideoResolution = Humanizer.GetFormatResolution((uint)embyVideoDetail.Width, (uint)embyVideoDetail.Height);
            ViewModel.FileSize = Humanizer.ByteConversionGBMBKB((ulong)embyVideoDetail.Size);
        }
    }
}
