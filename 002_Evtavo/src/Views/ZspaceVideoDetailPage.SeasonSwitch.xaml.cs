/*
 * Rebuilds the season's episode panel when the viewer switches season, then fills in details for
 * the chosen episode. SwitchSeasonEpisodeSelectionAsync checks the indices against EpisodeInfoList
 * and seasonInfo, updates the header and backdrop, and rebuilds the episode lists. It then picks
 * the selected entry and awaits UpdateSelectionEpisodeInfo. That method writes file location,
 * duration and resume label to ViewModel, and then writes resolution and size from a separate
 * detail request.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading.Tasks;
using Evtavo.ViewModels;
using Evtavo.Services;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Messages;
using Evtavo.Helpers;
using Humanizer= Evtavo.Helpers.Humanizer;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NetDiskHelper;
using StringPool = Resources.StringPool;

namespace Evtavo.Views;

public sealed partial class ZspaceVideoDetailPage : Page
{
    /// <summary>
    /// 加载指定季的剧集列表，并选中指定的集
    /// </summary>
    private async Task SwitchSeasonEpisodeSelectionAsync(int seasonIndex, int episodeIndex)
    {
        // Without season episode data there is nothing to switch to, so the method only logs and
        // leaves the panel as it is.
        if (EpisodeInfoList == null || EpisodeInfoList.Count == 0)
        {
            LogService.Log(StringPool.vB(), StringPool.vb(), StringPool.oG(), 1651);
            return;
        }
        if (seasonInfo?.Items == null || seasonInfo.Items.Count == 0)
        {
            LogService.Log(StringPool.vC(), StringPool.vb(), StringPool.oG(), 1656);
            return;
        }
        // An out-of-range season shows a toast only while this page is the current navigation
        // target; it is always logged.
        if (seasonIndex < 0 || seasonIndex >= EpisodeInfoList.Count)
        {
            if (IsCurrentNavigatePage())
            {
                WeakReferenceMessenger.Default.Send(new UpdateToastMessage(ResourceExtensions.GetLocalized(StringPool.Vd()), 100, false));
            }
            LogService.Log($"{StringPool.vc()}{seasonIndex}{StringPool.vD()}{EpisodeInfoList.Count}", StringPool.vb(), StringPool.oG(), 1665);
            return;
        }
        // A negative episode index is logged and then treated as the first episode rather than
        // ending the switch.
        if (episodeIndex < 0)
        {
            LogService.Log($"{StringPool.vd()}{episodeIndex}{StringPool.vE()}", StringPool.vb(), StringPool.oG(), 1670);
            episodeIndex = 0;
        }
        EmbyTVSeriesEpisodeInfo episodeInfo = EpisodeInfoList[seasonIndex];
        if (episodeInfo == null)
        {
            LogService.Log($"{StringPool.ve()}{seasonIndex}{StringPool.vF()}{episodeIndex}", StringPool.vb(), StringPool.oG(), 1678);
            return;
        }
        if (episodeInfo.Items.Count < 1)
        {
            LogService.Log($"{StringPool.vf()}{seasonIndex}", StringPool.vb(), StringPool.oG(), 1684);
            return;
        }
        // Both lists are indexed with the same seasonIndex, so passing the first range check does
        // not cover seasonInfo.Items.
        if (seasonIndex >= seasonInfo.Items.Count)
        {
            LogService.Log($"{StringPool.vc()}{seasonIndex}{StringPool.vG()}{seasonInfo.Items.Count}", StringPool.vb(), StringPool.oG(), 1691);
            return;
        }
        Item seasonItem = seasonInfo.Items[seasonIndex];
        // A null PremiereDate makes this comparison false, so the date only changes when the
        // season has a positive date.
        if (seasonItem.PremiereDate?.Ticks > 0)
        {
            ViewModel.VideoDate = seasonItem.PremiereDate?.ToString(StringPool.Vk()) ?? videoDetailInfo.PremiereDate.ToString(StringPool.Vk());
        }
        ViewModel.VideoTitle = MediaTitleBuilder.BuildEmbySeasonHeader(seasonItem.SeriesName, seasonItem.Name, seasonInfo?.Items?.Count ?? 1);
        (string backdropUrl, string fallbackUrl) = ZspaceNetDisk.GetZspacePicUrlWithFallback(imageFileInfo.ZspaceRelatedInfo.Credential, seasonItem, ImageType.Backdrop, 1280u, null);
        LoadEpisodeListAsync(backdropUrl, fallbackUrl, imageInfoMap, ViewModel);
        // Removing each handler before adding it stops repeated season switches from stacking
        // duplicate subscriptions.
        backdropImage.ImageFailed -= CoverImageFailedRoutedEventHandler;
        backdropImage.ImageFailed += CoverImageFailedRoutedEventHandler;
        backdropImage.ImageOpened -= CoverImageOpenedRoutedEventHandler;
        backdropImage.ImageOpened += CoverImageOpenedRoutedEventHandler;
        string defaultImageUrl = backdropUrl;
        // The previous season's entries and current episode are discarded before rebuilding, and
        // the page index restarts at zero.
        GetLazyEpisodes().Clear();
        GetSeasonEpisodes().Clear();
        currentEpisode = null;
        SetSeasonPageIndex(0);
        int nextStartIndex = 0;
        foreach (Item episodeItem in episodeInfo.Items)
        {
            EmbyNetDisk.GetEmbyVideoDuration(episodeItem, out uint positionSecond, out uint totalSecond);
            int progress = 0;
            if (totalSecond != 0)
            {
                // The percentage is truncated, so 600 of 2400 seconds gives 25; a zero total
                // leaves the bar at 0 and avoids dividing by zero.
                progress = (int)((double)positionSecond / totalSecond * 100);
            }
            // Episodes without a primary image tag reuse the season backdrop URL.
            string imageUrl = !string.IsNullOrEmpty(episodeItem.ImageTags?.Primary)
                ? ZspaceNetDisk.GetZspacePicUrl(imageFileInfo.ZspaceRelatedInfo.Credential, episodeItem.Id, ImageType.Primary, episodeItem.ImageTags?.Primary, 1280u, null)
                : defaultImageUrl;
            // startIndex is the entry's position in the rebuilt list: 0, 1, 2 and so on.
            int startIndex = nextStartIndex++;
            ZspaceSeasonEpisodeInfo episode = new ZspaceSeasonEpisodeInfo
            {
                Name = episodeItem.IndexNumber <= 0 ? episodeItem.Name : $"{episodeItem.IndexNumber}{StringPool.vg()}{episodeItem.Name}",
                PlayerTitle = episodeItem.Name,
                PlaybackProgressText = positionSecond > 0
                    ? string.Format(StringPool.vh(), Humanizer.ToDuration(positionSecond * 1000), Humanizer.ToDuration(totalSecond * 1000))
                    : string.Format(StringPool.vH(), Humanizer.ToDuration(totalSecond * 1000)),
                PlaybackProgressBar = progress,
                Base_File_Info = imageFileInfo.Base_File_Info,
                TotalDuration = totalSecond,
                seasonIndex = seasonItem.ParentIndexNumber,
                episodeIndex = episodeItem.IndexNumber,
                IsSelectedItem = false,
                episodeStartIndex = startIndex,
                mediaId = seasonItem.Id,
                id = episodeItem.Id
            };
            // When the episode already uses the backdrop, an empty string is passed instead of a
            // separate fallback URL.
            LoadSeasonEpisodesAsync(imageUrl, imageUrl == defaultImageUrl ? string.Empty : defaultImageUrl, imageInfoMap, episode);
            GetLazyEpisodes().Add(new Lazy<ZspaceSeasonEpisodeInfo>(() => episode));
        }
        seasonPanel.Visibility = GetLazyEpisodes().Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        int selectedIndex = 0;
        if (GetLazyEpisodes().Count > 0)
        {
            int foundIndex = -1;
            for (int i = 0; i < GetLazyEpisodes().Count; i++)
            {
                // Matching is by episode number (IndexNumber), not by position: with episodes
                // numbered 1 to 10, an episodeIndex of 5 is found at position 4. Without a match
                // the index is clamped, so 5 against three episodes gives 2.
                if (GetLazyEpisodes()[i].Value.episodeIndex == episodeIndex)
                {
                    foundIndex = i;
                    break;
                }
            }
            selectedIndex = foundIndex >= 0 ? foundIndex : Math.Clamp(episodeIndex, 0, GetLazyEpisodes().Count - 1);
        }
        SetCurrentEpisodeIndex(selectedIndex);
        SetSeasonPageIndex(selectedIndex);
        // The size-changed handler runs directly with null arguments so that the grid is laid out
        // for the new list.
        OnEpisodeGridSizeChanged(this, null);
        if (GetLazyEpisodes().Count > 0)
        {
            // The list box index is offset by GetEpisodeStartIndex and is applied only when the
            // result falls inside the list box's items.
            int listIndex = selectedIndex - GetEpisodeStartIndex();
            if (listIndex >= 0 && listIndex < episodeListBox.Items.Count)
            {
                episodeListBox.SelectedIndex = listIndex;
            }
        }
        ViewModel.EpisodeTotalShow = $"{StringPool.vI()}{episodeInfo.Items.Count}{StringPool.vi()}{episodeInfo.TotalRecordCount}{StringPool.vJ()}";
        DataContext = this;
        // The current episode index is reset to 0 when it points past this season's items, so the
        // indexing below stays in range.
        SetCurrentEpisodeIndex(GetCurrentEpisodeIndex() >= episodeInfo.Items.Count ? 0 : GetCurrentEpisodeIndex());
        // This call is awaited last, so the selected episode's details are filled after the list
        // is built.
        await UpdateSelectionEpisodeInfo(episodeInfo.Items[GetCurrentEpisodeIndex()]);
        pageScrollViewer.UpdateLayout();
    }

    /// <summary>
    /// 更新所选剧集的文件来源、时长、播放进度、分辨率和文件大小
    /// </summary>
    private async Task UpdateSelectionEpisodeInfo(Item episodeItem)
    {
        // 如果有文件路径分割后添加至文件扩展信息
        string? mediaFolder = string.Empty;
        string? fileName = string.Empty;
        string? filePath = string.Empty;
        // The first media source's path is preferred; Item.Path is used only when that path is
        // missing or empty.
        if (episodeItem.MediaSources.Count > 0)
        {
            filePath = episodeItem.MediaSources[0].Path;
            if (!string.IsNullOrEmpty(filePath))
            {
                // For an absolute URI only the path component is kept; since AbsolutePath stays
                // percent-encoded, it is then unescaped, so %20 becomes a space.
                if (Uri.TryCreate(filePath, UriKind.Absolute, out Uri? fileUri))
                {
                    filePath = fileUri.AbsolutePath;
                }
                filePath = Uri.UnescapeDataString(filePath);
            }
        }
        if (string.IsNullOrEmpty(filePath))
        {
            filePath = episodeItem.Path;
        }
        if (!string.IsNullOrEmpty(filePath))
        {
            Humanizer.SplitFileSrcPath(filePath, out mediaFolder, out fileName);
        }
        string? userName = imageFileInfo.ZspaceUserName;
        // Without a user name, FileSrcInfo keeps its previous value.
        if (string.IsNullOrEmpty(userName) == false)
        {
            ViewModel.FileSrcInfo = Humanizer.GetFileSrcInfo(StringPool.Sw(), userName, mediaFolder);
        }
        ViewModel.FileName = fileName;
        ViewModel._CurrVideoFileId = episodeItem.Id;
        EmbyNetDisk.GetEmbyVideoDuration(episodeItem, out uint PositionSecond, out uint TotalSec);
        ViewModel.VideoTimeSpan = TotalSec != 0 ? Humanizer.ToDuration2(TotalSec) : StringPool.GetString5();
        // The resume label prefix has four formats, depending on whether more than one season is
        // loaded and whether the item carries a season number.
        bool hasMultipleSeasons = (EpisodeInfoList?.Count ?? 0) > 1;
        int? seasonIndex = episodeItem.ParentIndexNumber;
        string _StartPlayTimeSpanFormat;
        if (hasMultipleSeasons && seasonIndex.HasValue)
        {
            _StartPlayTimeSpanFormat = $"{StringPool.vj()}{seasonIndex.Value}{StringPool.vK()}{episodeItem.IndexNumber}{StringPool.vk()}";
        }
        else if (hasMultipleSeasons)
        {
            _StartPlayTimeSpanFormat = $"{StringPool.vj()}{episodeItem.IndexNumber}{StringPool.vk()}";
        }
        else if (seasonIndex.HasValue)
        {
            _StartPlayTimeSpanFormat = $"{StringPool.vj()}{seasonIndex.Value}{StringPool.vL()}";
        }
        else
        {
            _StartPlayTimeSpanFormat = StringPool.VP();
        }
        // With no saved position a fixed string is shown; otherwise the prefix is followed by the
        // position, converted from seconds to milliseconds.
        if (PositionSecond == 0)
        {
            ViewModel.StartPlayTimeSpan = StringPool.Vo();
            ViewModel._StartPlayTimeSpanFormat = _StartPlayTimeSpanFormat;
        }
        else
        {
            ViewModel._StartPlayTimeSpanFormat = _StartPlayTimeSpanFormat;
            ViewModel.StartPlayTimeSpan = _StartPlayTimeSpanFormat + Humanizer.ToDuration4(PositionSecond * 1000);
        }
        // 获取附加影片内容
        EmbyVideoDetailInfo? videoDetailInfo = await ZspaceNetDisk.GetMediaItemDetailInfo(imageFileInfo.ZspaceRelatedInfo.Credential, episodeItem.Id, false);
        if (videoDetailInfo == null)
        {
            LogService.Log($"{StringPool.Vv()}{StringPool.ux()}{episodeItem.Id}",
                StringPool.vl(), StringPool.oG(), 1988);
            return;
        }
        ViewModel.VideoResolution = Humanizer.GetFormatResolution((uint)videoDetailInfo.Width, (uint)videoDetailInfo.Height);
        ViewModel.FileSize = Humanizer.ByteConversionGBMBKB((ulong)videoDetailInfo.Size);
    }
}
