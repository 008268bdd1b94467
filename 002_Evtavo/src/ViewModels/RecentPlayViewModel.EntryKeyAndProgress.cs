/*
 * Builds lookup keys for recent-play entries and keeps the recent-play list ordered by most recent
 * progress. ResolveImageKey turns an entry into a string key, preferring media-server metadata,
 * then TMDB ids, then file names. GetFileNameLower supplies the file-name part. When a progress
 * message arrives, ProgressChangeClosure.ApplyProgressChange works on the owner's shared Images
 * collection. It updates the entry with the same file id and moves it to index 0, or builds a new
 * entry, drops an older film or episode entry with the same TMDB id, and inserts the new one at
 * index 0.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.Services;
using Evtavo.Contracts.ViewModels;
using Evtavo.Core.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Models;
using Evtavo.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Resources;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Evtavo.ViewModels
{
    public partial class RecentPlayViewModel : ObservableRecipient, INavigationAware, IRecipient<ProgressChangedMessage>, INavigationApiCall
    {
        /// <summary>
        /// The prefix comes from the first present server info in order Emby, Jellyfin, Fnos,
        /// Zspace, plus its credential user_id, or a default prefix when none is present. The item
        /// is picked separately as the first non-null Item in the same order, so it may belong to a
        /// later server than the prefix. Returns null when no key part can be formed.
        /// </summary>
        private static string ResolveImageKey(RecentPlayImageFileInfo imageInfo)
        {
            var item = imageInfo.EmbyRelatedInfo?.Item
                       ?? imageInfo.JellyfinRelatedInfo?.Item
                       ?? imageInfo.FnosRelatedInfo?.Item
                       ?? imageInfo.ZspaceRelatedInfo?.Item;
            var apiSource = imageInfo.EmbyRelatedInfo != null
                ? StringPool.yv() + (imageInfo.EmbyRelatedInfo.Credential?.user_id ?? string.Empty)
                : imageInfo.JellyfinRelatedInfo != null
                    ? StringPool.yW() + (imageInfo.JellyfinRelatedInfo.Credential?.user_id ?? string.Empty)
                    : imageInfo.FnosRelatedInfo != null
                        ? StringPool.yw() + (imageInfo.FnosRelatedInfo.Credential?.user_id ?? string.Empty)
                        : imageInfo.ZspaceRelatedInfo != null
                            ? StringPool.yX() + (imageInfo.ZspaceRelatedInfo.Credential?.user_id ?? string.Empty)
                            : StringPool.vX();
            if (item != null)
            {
                var tmdbId = item.ProviderIds?.Tmdb;
                var imdbId = item.ProviderIds?.Imdb;
                var isTvEpisode = string.Equals(item.Type, StringPool.RE(),
                    StringComparison.OrdinalIgnoreCase);
                // An episode key needs both season and episode numbers above zero. An episode
                // lacking them, or lacking both TMDB id and series name, skips the film branch and
                // falls through to the file-name keys.
                if (isTvEpisode && item.ParentIndexNumber > 0 && item.IndexNumber > 0)
                {
                    if (!string.IsNullOrEmpty(tmdbId))
                        return $"{apiSource}{StringPool.yx()}{tmdbId}{StringPool.qr()}{item.ParentIndexNumber}{StringPool.qr()}{item.IndexNumber}";
                    if (!string.IsNullOrEmpty(item.SeriesName))
                        return $"{apiSource}{StringPool.yY()}{item.SeriesName}{StringPool.qr()}{item.ParentIndexNumber}{StringPool.qr()}{item.IndexNumber}";
                }
                // Non-episode items try TMDB id, then IMDb id, then name plus production year. A
                // missing year leaves an empty year segment.
                if (!isTvEpisode)
                {
                    if (!string.IsNullOrEmpty(tmdbId))
                        return apiSource + StringPool.yy() + tmdbId;
                    if (!string.IsNullOrEmpty(imdbId))
                        return apiSource + StringPool.yZ() + imdbId;
                    if (!string.IsNullOrEmpty(item.Name))
                        return $"{apiSource}{StringPool.yz()}{item.Name}{StringPool.qr()}{item.ProductionYear?.ToString() ?? string.Empty}";
                }
                // Only the first media source's path is used for the file-name fallback.
                string? embyPath = item.MediaSources?.FirstOrDefault()?.Path;
                var embyFileName = GetFileNameLower(embyPath);
                if (!string.IsNullOrEmpty(embyFileName))
                    return apiSource + $"{StringPool.ZA()}{embyFileName}";
                if (!string.IsNullOrEmpty(imageInfo.ImageName))
                    return apiSource + $"{StringPool.Za()}{imageInfo.ImageName}";
                return null;
            }
            // Entries with no server item are keyed by TMDB id and the numeric MediaType. Season
            // and episode are appended only when both are present and positive, so a season of 0
            // gives the plain TMDB key.
            var tmdbKey = imageInfo.ImageTmdbId;
            if (!string.IsNullOrEmpty(tmdbKey))
            {
                if (imageInfo.SeasonIndex.HasValue && imageInfo.EpisodeIndex.HasValue)
                {
                    var seasonIndex = imageInfo.SeasonIndex.GetValueOrDefault();
                    var episodeIndex = imageInfo.EpisodeIndex.GetValueOrDefault();
                    if (seasonIndex > 0 && episodeIndex > 0)
                        return
                            $"{apiSource}{StringPool.qr()}{(int)imageInfo.MediaType}{StringPool.qr()}{tmdbKey}{StringPool.qr()}{seasonIndex}{StringPool.qr()}{episodeIndex}";
                }
                return $"{apiSource}{StringPool.qr()}{(int)imageInfo.MediaType}{StringPool.qr()}{tmdbKey}";
            }
            // Otherwise the key falls back to the lower-cased local file name, then to ImageName.
            var fileName = GetFileNameLower(imageInfo.Base_File_Info?.drive_path_info?.file_path);
            if (!string.IsNullOrEmpty(fileName))
                return apiSource + $"{StringPool.ZA()}{fileName}";
            if (!string.IsNullOrEmpty(imageInfo.ImageName))
                return apiSource + $"{StringPool.Za()}{imageInfo.ImageName}";
            return null;
        }
        /// <summary>
        /// Example: "D:\Movies\A.MKV" gives "a.mkv". A path ending in a separator leaves an empty
        /// name and returns null, as does a null or empty path.
        /// </summary>
        private static string? GetFileNameLower(string? path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var separatorIndex = path.LastIndexOfAny(new[] { '/', '\\' });
            var fileName = separatorIndex >= 0 ? path[(separatorIndex + 1)..] : path;
            return !string.IsNullOrEmpty(fileName) ? fileName.ToLowerInvariant() : null;
        }

        private sealed class ImageFilterCache
        {
            /// <summary>
            /// HasPositiveHeight is true only for entries whose ItemSizeHeight is above zero.
            /// </summary>
            public static Func<RecentPlayImageFileInfo, bool> HeightFilter;
            public static readonly ImageFilterCache Instance = new ImageFilterCache();

            internal bool HasPositiveHeight(RecentPlayImageFileInfo imageInfo)
            {
                return imageInfo.ItemSizeHeight > 0d;
            }
        }

        private sealed class ProgressChangeClosure
        {
            public ProgressChangedMessage Message;
            public RecentPlayViewModel Owner;
            public Func<ImageFileInfo, bool> ImageMatchPredicate;

            /// <summary>
            /// Returns early without touching Images when the message carries no file id.
            /// </summary>
            internal void ApplyProgressChange()
            {
                var fileIdClosure = new FileIdClosure();
                fileIdClosure.FileId = Message.PlayRelatedInfo?.Base_File_Info?.id;
                if (string.IsNullOrEmpty(fileIdClosure.FileId))
                    return;
                // Entries are matched by base file id, not by TMDB id, when updating an existing
                // tile.
                var item = Owner.Images.FirstOrDefault(fileIdClosure.MatchesFileId);
                if (item != null && item is RecentPlayImageFileInfo)
                {
                    (item as RecentPlayImageFileInfo).VideoPlayProgress = (int)Message.NaturalDuration.TotalSeconds == 0
                        ? (int)(100.0 * (Message.OffsetDuration.TotalSeconds /
                                         Message.PlayRelatedInfo.Base_File_Info.total_duration))
                        : (int)(100.0 * (Message.OffsetDuration.TotalSeconds / Message.NaturalDuration.TotalSeconds));
                    // A failure while formatting the time text is logged and does not stop the
                    // timestamp update or reordering below.
                    try
                    {
                        (item as RecentPlayImageFileInfo).VideoTimeSpan =
                            Humanizer.GetVideoTimeSpanText(Message.OffsetDuration, Message.NaturalDuration);
                    }
                    catch
                    {
                        LogService.Log($"VM_ERROR:无法更新影片进度 - {item}", nameof(RecentPlayViewModel));
                    }
                    item.UpdateTime = Humanizer.ToUnixTimestamp(DateTime.Now);
                    // Only moves the entry when it is not already first, which avoids a needless
                    // remove and insert on the collection.
                    if (Owner.Images[0] != item)
                    {
                        Owner.Images.Remove(item);
                        Owner.Images.Insert(0, item);
                    }
                    return;
                }
                // Reached when no entry has this file id, so a new entry is built from the
                // message.
                var addTimestamp = Humanizer.ToUnixTimestamp(DateTime.Now);
                RecentPlayImageFileInfo newInfo = new(Message.PlayRelatedInfo.PlayerTitle, Message.PlayRelatedInfo.CoverImageUri?.AbsoluteUri ?? string.Empty,
                    Message.PlayRelatedInfo.TmdbId, Message.PlayRelatedInfo.Base_File_Info, Message.PlayRelatedInfo.MediaId, Message.PlayRelatedInfo.MediaType,
                    addTimestamp, Message.PlayRelatedInfo.CollectionId, Message.PlayRelatedInfo.SeasonIndex, Message.PlayRelatedInfo.EpisodeIndex, Message.PlayRelatedInfo.PlayerTitle, null,
                    null, null, null, null,
                    Message.PlayRelatedInfo.SessionTitle, Message.PlayRelatedInfo.SessionSubtitle);
                newInfo.VideoPlayProgress = (int)Message.NaturalDuration.TotalSeconds == 0
                    ? (int)(100.0 * (Message.OffsetDuration.TotalSeconds /
                                     Message.PlayRelatedInfo.Base_File_Info.total_duration))
                    : (int)(100.0 * (Message.OffsetDuration.TotalSeconds / Message.NaturalDuration.TotalSeconds));
                newInfo.VideoTimeSpan = Humanizer.GetVideoTimeSpanText(Message.OffsetDuration, Message.NaturalDuration);
                // The new tile copies the height settings of the current first tile so it matches
                // the existing layout.
                if (Owner.Images.Count > 0)
                {
                    var firstInfo = Owner.Images[0] as RecentPlayImageFileInfo;
                    newInfo.IsExtendHeight = firstInfo.IsExtendHeight;
                    newInfo.ItemSizeHeight = firstInfo.ItemSizeHeight;
                }
                bool usedDedupInsert = false;
                // Duplicate removal by TMDB id applies only to episodes and films. Other media
                // types are always inserted without checking.
                if (Message.PlayRelatedInfo.MediaType == EmMediaType.EmMediaType_TVEPISODE ||
                    Message.PlayRelatedInfo.MediaType == EmMediaType.EmMediaType_FILM)
                {
                    // The predicate delegate is created once and cached on the closure through the
                    // null-coalescing assignment.
                    ImageFileInfo? duplicateInfo = Owner.Images.FirstOrDefault(ImageMatchPredicate ??= MatchesTmdbId);
                    if (duplicateInfo != null)
                    {
                        // Rebuilds the list as the new entry followed by every other entry in its
                        // previous order, with the duplicate left out, so the count stays the
                        // same.
                        var otherItems = new List<RecentPlayImageFileInfo>();
                        var otherImages = Owner.Images;
                        foreach (var imageInfo in otherImages ?? Enumerable.Empty<ImageFileInfo>())
                        {
                            otherItems.Add(imageInfo as RecentPlayImageFileInfo);
                        }
                        otherItems.Remove(duplicateInfo as RecentPlayImageFileInfo);
                        Owner.Images.Clear();
                        Owner.Images.Insert(0, newInfo);
                        var otherOtherItems = otherItems;
                        foreach (var imageInfo in otherOtherItems ?? Enumerable.Empty<RecentPlayImageFileInfo>())
                        {
                            Owner.Images.Add(imageInfo!);
                        }
                        usedDedupInsert = true;
                    }
                }
                if (!usedDedupInsert)
                {
                    Owner.Images.Insert(0, newInfo);
                }
                // When the first tile still has no positive height, NewRecentItemAddedEvent is
                // raised so listeners can react to the unsized entry.
                var firstImage = Owner.Images[0] as RecentPlayImageFileInfo;
                if (firstImage != null && firstImage.ItemSizeHeight <= 0)
                {
                    Owner.NewRecentItemAddedEvent?.Invoke();
                }
            }

            /// <summary>
            /// Used as the duplicate test for films and episodes.
            /// </summary>
            internal bool MatchesTmdbId(ImageFileInfo imageInfo)
            {
                // A message with no TMDB id matches no entry.
                return !string.IsNullOrEmpty(Message.PlayRelatedInfo?.TmdbId) &&
                       (imageInfo as RecentPlayImageFileInfo).ImageTmdbId == Message.PlayRelatedInfo?.TmdbId;
            }
        }

        /// <summary>
        /// Holds the file id for the predicate passed to FirstOrDefault.
        /// </summary>
        private sealed class FileIdClosure
        {
            public string FileId;

            internal bool MatchesFileId(ImageFileInfo imageInfo)
            {
                // Entries without Base_File_Info compare a null id, which never equals the
                // non-empty FileId checked before this is called.
                return (imageInfo as RecentPlayImageFileInfo).Base_File_Info?.id == FileId;
            }
        }
    }
}
