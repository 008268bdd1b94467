/*
 * Switches a Jellyfin series detail page to one season's episodes and fills the panel for the
 * selected episode. SwitchSeasonEpisodeSelectionAsync checks the season index against both
 * TvEpisodeInfos and tvSeriesSeasonInfo.Items. It then updates the header date, title and
 * backdrop, rebuilds the all-episodes collection, picks the episode to select and syncs the list
 * box. Last it awaits UpdateSelectionEpisodeInfo for the item at the current episode index. That
 * method fills path, name, duration, a season/episode prefix and resume text on the shared
 * ViewModel, then requests item details for resolution and size.
 */
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.Services;
using Evtavo.Core.Contracts.Services;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using Resources;
using System;
using System.Linq;
using System.Threading.Tasks;
using Windows.Foundation;

namespace Evtavo.Views;

/// <summary>
/// 视频详情页面
/// </summary>
public sealed partial class JellyfinVideoDetailPage : Page
{
    /// <summary>
    /// curr_block indexes both the per-season episode lists and the season list;
    /// VMRealCurrVideoIndex is first matched against episode IndexNumber values and is used as a
    /// list position only when nothing matches.
    /// </summary>
    public async Task SwitchSeasonEpisodeSelectionAsync(int curr_block, int VMRealCurrVideoIndex)
    {
        if (TvEpisodeInfos == null
            || TvEpisodeInfos.Count == 0)
        {
            LogService.Log(StringPool.vB(), StringPool.vb(), StringPool.nd());
            return;
        }

        if (tvSeriesSeasonInfo?.Items == null
            || tvSeriesSeasonInfo.Items.Count == 0)
        {
            LogService.Log(StringPool.vC(), StringPool.vb(), StringPool.nd());
            return;
        }

        // An out-of-range season shows a toast only when this page is the current one; the log
        // entry is written either way.
        if (curr_block is < 0
            || curr_block >= TvEpisodeInfos.Count)
        {
            if (IsCurrentPage())
            {
                WeakReferenceMessenger.Default.Send(new UpdateToastMessage(StringPool.Vd().GetLocalized(), 100, false));
            }

            LogService.Log($"{StringPool.vc()}{curr_block}{StringPool.vD()}{TvEpisodeInfos.Count}",
              StringPool.vb(), StringPool.nd());
            return;
        }

        // A negative episode index is reset to 0 rather than aborting the switch.
        if (VMRealCurrVideoIndex < 0)
        {
            LogService.Log($"{StringPool.vd()}{VMRealCurrVideoIndex}{StringPool.vE()}",
               StringPool.vb(), StringPool.nd());
            VMRealCurrVideoIndex = 0;
        }

        var videoList = TvEpisodeInfos[curr_block];
        if (videoList == null)
        {
            LogService.Log($"{StringPool.ve()}{curr_block}{StringPool.vF()}{VMRealCurrVideoIndex}",
                StringPool.vb(), StringPool.nd());
            return;
        }

        if (videoList.Items.Count < 1)
        {
            LogService.Log($"{StringPool.vf()}{curr_block}",
                StringPool.vb(), StringPool.nd());
            return;
        }

        // Episode lists and season entries are separate collections, so the season list is
        // range-checked again before Items[curr_block] is read.
        if (curr_block >= tvSeriesSeasonInfo.Items.Count)
        {
            LogService.Log($"{StringPool.vc()}{curr_block}{StringPool.vG()}{tvSeriesSeasonInfo.Items.Count}",
                StringPool.vb(), StringPool.nd());
            return;
        }

        var currBlock = tvSeriesSeasonInfo.Items[curr_block];
        // VideoDate changes only when the season has a premiere date with positive ticks;
        // otherwise the previous date stays shown.
        if (currBlock.PremiereDate is { Ticks: > 0 })
        {
            ViewModel.VideoDate = currBlock.PremiereDate?.ToString(StringPool.Vk()) ?? videoDetailInfo.PremiereDate.ToString(StringPool.Vk());
        }

        ViewModel.VideoTitle = MediaTitleBuilder.BuildEmbySeasonHeader(currBlock.SeriesName, currBlock.Name, tvSeriesSeasonInfo?.Items?.Count ?? 1);

        // The backdrop comes with a fallback URL, and LoadViewModelDataAsync is not awaited, so
        // the image loads while the episode list is rebuilt.
        var (picUrl, sourcePicUrl) = NetDiskHelper.JellyfinNetDisk.GetJellyfinPicUrlWithFallback(
            currentImageFileInfo.JellyfinRelatedInfo.Credential, currBlock, Evtavo.Helpers.EmbyRecord.ImageType.Backdrop, 1280);
        LoadViewModelDataAsync(picUrl, sourcePicUrl, imageTagMap, ViewModel);

        // first load image failed or success
        backdropImage.ImageFailed -= this.CoverImageFailedRoutedEventHandler;
        // Unsubscribing before subscribing keeps exactly one handler attached even after many
        // season switches.
        backdropImage.ImageFailed += this.CoverImageFailedRoutedEventHandler;
        backdropImage.ImageOpened -= this.CoverImageOpenedRoutedEventHandler;
        backdropImage.ImageOpened += this.CoverImageOpenedRoutedEventHandler;

        // The season backdrop doubles as the image for any episode without a primary image tag.
        var BackupPicUrl = picUrl;

        // 清理现有数据
        GetAllSeasonEpisodes().Clear();
        // Both collections, the current episode and the paging start are reset so nothing from the
        // previous season survives the rebuild.
        GetSeasonEpisodes().Clear();
        currentSeasonEpisode = null;
        SetSeasonEpisodeStartIndex(0);

        // 重建数据源
        int videoStartIndex = 0; // 避免video.IndexNumber为非id顺序的情况
        foreach (var video in videoList.Items)
        {
            NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(video,
                out var videoResumeSec, out var videoTotalSec);
            // Progress is a whole percent, e.g. resume 600 s of 2400 s gives 25; a zero total
            // leaves 0 and avoids dividing by zero.
            int videoPlayerProgress = 0;
            if (videoTotalSec != 0)
            {
                videoPlayerProgress = (int)((double)videoResumeSec / videoTotalSec * 100f);
            }

            // Use primary image if available, otherwise fall back to series backdrop
            string videoPicUrl;
            if (!string.IsNullOrEmpty(video.ImageTags?.Primary))
            {
                videoPicUrl = NetDiskHelper.JellyfinNetDisk.GetJellyfinPicUrl
                    (currentImageFileInfo.JellyfinRelatedInfo.Credential, video.Id,
                    Evtavo.Helpers.EmbyRecord.ImageType.Primary, video.ImageTags?.Primary, 1280);
            }
            else
            {
                videoPicUrl = BackupPicUrl;
            }

            // thisIdx is the episode's position in Items, kept as episodeStartIndex independent of
            // gaps or disorder in IndexNumber.
            int thisIdx = videoStartIndex++;
            var newVideo = new JellyfinSeasonEpisodeInfo
            {
                Name = video.IndexNumber > 0 ? $"{video.IndexNumber}{StringPool.vg()}{video.Name}" : $"{video.Name}",
                PlayerTitle = video.Name,
                PlaybackProgressText = videoResumeSec > 0 ? string.Format(StringPool.vh(),
                Humanizer.ToDuration(videoResumeSec * 1000), Humanizer.ToDuration(videoTotalSec * 1000))
                : string.Format(StringPool.vH(),
                Humanizer.ToDuration(videoTotalSec * 1000)),
                PlaybackProgressBar = videoPlayerProgress,
                Base_File_Info = currentImageFileInfo.Base_File_Info,
                TotalDuration = videoTotalSec, // 已有秒
                seasonIndex = currBlock.ParentIndexNumber,
                episodeIndex = video.IndexNumber,
                IsSelectedItem = false,
                episodeStartIndex = thisIdx,
                mediaId = currBlock.Id,
                id = video.Id,
            };

            // An episode already showing the backdrop gets an empty fallback; otherwise the
            // backdrop is the fallback for its primary image. This load is not awaited.
            LoadSeasonEpisodeDataAsync(videoPicUrl,
                videoPicUrl == BackupPicUrl ? string.Empty : BackupPicUrl,
                imageTagMap,
                newVideo);

            // The Lazy wraps an object that is already built, so Value just returns newVideo.
            GetAllSeasonEpisodes().Add(new Lazy<JellyfinSeasonEpisodeInfo>(() => newVideo));
        }

        if (GetAllSeasonEpisodes().Count > 0)
            actorPanel.Visibility = Visibility.Visible;
        else
            actorPanel.Visibility = Visibility.Collapsed;

        // Example: episodes numbered 1, 2, 3 and a requested index of 2 select position 1; a
        // requested 7 matches nothing and clamps to position 2. An empty list leaves 0.
        int jumpIndex = 0;
        if (GetAllSeasonEpisodes().Count > 0)
        {
            int targetIndex = VMRealCurrVideoIndex;
            int foundIndex = -1;

            for (int i = 0; i < GetAllSeasonEpisodes().Count; i++)
            {
                if (GetAllSeasonEpisodes()[i].Value.episodeIndex == targetIndex)
                {
                    foundIndex = i;
                    break;
                }
            }
            jumpIndex = foundIndex >= 0 ? foundIndex : Math.Clamp(VMRealCurrVideoIndex, 0, GetAllSeasonEpisodes().Count - 1);
        }
        SetCurrentEpisodeIndex(jumpIndex);

        SetSeasonEpisodeStartIndex(jumpIndex);
        // Called with null arguments to recompute the visible window after the start index
        // changed; the UI index below depends on that window.
        OnEpisodeGridSizeChanged(this, null!);

        if (GetAllSeasonEpisodes().Count > 0)
        {
            // The list box holds only the window beginning at GetFirstSeasonEpisodeIndex, so the
            // absolute index is made relative; outside the window the selection is left as is.
            var targetUiIndex = jumpIndex - GetFirstSeasonEpisodeIndex();
            if (targetUiIndex >= 0 && targetUiIndex < episodeListBox.Items.Count)
            {
                episodeListBox.SelectedIndex = targetUiIndex;
            }
        }

        // Shows the number of items received next to the server's TotalRecordCount.
        ViewModel.EpisodeTotalShow = $"{StringPool.vI()}{videoList.Items.Count}{StringPool.vi()}{videoList.TotalRecordCount}{StringPool.vJ()}";

        ((FrameworkElement)this).DataContext = this;

        // The all-episodes list is built one entry per item, so an episode index past Items.Count
        // restarts at 0.
        SetCurrentEpisodeIndex(GetCurrentEpisodeIndex() >= videoList.Items.Count ? 0 : GetCurrentEpisodeIndex());

        // Items was checked non-empty above and the all-episodes list follows Items order, so the
        // same position picks the matching item.
        await UpdateSelectionEpisodeInfo(videoList.Items[GetCurrentEpisodeIndex()]);

        mainScrollViewer.UpdateLayout();
    }

    /// <summary>
    /// 选中集时的节目详情
    /// </summary>
    /// <param name="What"></param>
    /// <returns></returns>
    private async Task UpdateSelectionEpisodeInfo(Item What)
    {
        string episodeName = "", fileName = string.Empty;

        // 优先从 MediaSources[0].Path 获取实际的媒体文件路径
        string mediaPath = string.Empty;
        if (What.MediaSources.Count > 0)
        {
            mediaPath = What.MediaSources[0].Path;
            // 如果是URL格式（包含协议），提取路径部分并进行URL解码
            if (!string.IsNullOrEmpty(mediaPath))
            {
                if (Uri.TryCreate(mediaPath, UriKind.Absolute, out var uri))
                {
                    mediaPath = uri.AbsolutePath;
                }
                mediaPath = Uri.UnescapeDataString(mediaPath);
            }
        }
        // Falls back to the item's own Path when there is no media source or its path is empty.
        if (string.IsNullOrEmpty(mediaPath))
        {
            mediaPath = What.Path;
        }
        if (!string.IsNullOrEmpty(mediaPath))
        {
            Humanizer.SplitFileSrcPath(in mediaPath, out episodeName, out fileName);
        }

        // 文件位置
        var xUserName = currentImageFileInfo.JellyfinUserName;
        // Without a user name, FileSrcInfo keeps its previous value.
        if (!string.IsNullOrEmpty(xUserName))
        {
            ViewModel.FileSrcInfo = Humanizer.GetFileSrcInfo(
                StringPool.Sv(), xUserName, episodeName);
        }

        // 文件名
        ViewModel.FileName = fileName;

        // 设置 _CurrVideoFileId
        ViewModel._CurrVideoFileId = What.Id;

        NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(What,
                        out var videoResumeSec, out var videoTotalSec);

        // 文件时长
        ViewModel.VideoTimeSpan = videoTotalSec != 0 ?
            Humanizer.ToDuration2(videoTotalSec) : StringPool.GetString5();

        // Prefix choice: several seasons plus a season number give season and episode; several
        // seasons alone give the episode only; one season with a number gives the season only;
        // otherwise a fixed string.
        bool hasMultipleSeasons = (TvEpisodeInfos?.Count ?? 0) > 1;
        int? seasonIdx = What.ParentIndexNumber;
        string seasonSidePrefix;

        if (hasMultipleSeasons && seasonIdx != null)
            seasonSidePrefix = $"{StringPool.vj()}{seasonIdx.Value}{StringPool.vK()}{What.IndexNumber}{StringPool.vk()}";
        else if (hasMultipleSeasons)
            seasonSidePrefix = $"{StringPool.vj()}{What.IndexNumber}{StringPool.vk()}";
        else if (seasonIdx != null)
            seasonSidePrefix = $"{StringPool.vj()}{seasonIdx.Value}{StringPool.vL()}";
        else
            seasonSidePrefix = StringPool.VP();

        // 播放进度
        if (videoResumeSec == 0)
        {
            // 没有播放进度保存
            ViewModel.StartPlayTimeSpan = StringPool.Vo();
            // Both branches store the bare prefix; only when a resume position exists is it joined
            // to the resume time, converted from seconds to milliseconds.
            ViewModel._StartPlayTimeSpanFormat = seasonSidePrefix;
        }
        else
        {
            ViewModel._StartPlayTimeSpanFormat = seasonSidePrefix;
            string resumeSecDurStr = Humanizer.ToDuration4(videoResumeSec * 1000).ToString();
            ViewModel.StartPlayTimeSpan = seasonSidePrefix + resumeSecDurStr;
        }

        {
            // 获取codec info
            var result = await NetDiskHelper.JellyfinNetDisk.GetMediaItemDetailInfo(
                            currentImageFileInfo.JellyfinRelatedInfo.Credential, What.Id,
                            false);
            // On a failed detail request, resolution and size keep the previous episode's values.
            if (result == null)
            {
                LogService.Log($"{StringPool.Vv()}{StringPool.ux()}{What.Id}",
                StringPool.vl(), StringPool.nd());
                return;
            }

            ViewModel.VideoResolution = Humanizer.GetFormatResolution((uint)result.Width, (uint)result.Height);
            ViewModel.FileSize = Humanizer.ByteConversionGBMBKB((ulong)result.Size);
        }
    }
}
