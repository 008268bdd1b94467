/*
 * Data classes shaped after the JSON of the media-server REST replies and request bodies; nested
 * inside EmbyRecord, names such as Item or MediaSource are qualified and cannot clash with other
 * records. Item is the common shape that list, resume, search, season, episode and next-up replies
 * wrap, with MediaSource and MediaStream describing the playable files and their tracks.
 * EmbyVideoDetailInfo holds the fuller single-item reply and converts implicitly to Item, so code
 * that takes an item also takes a detail. Logic is limited to the paging helpers of
 * SearchEmbyInfo, the one-season constructor and IsShouldEnterDetail, which JsonIgnore keeps out
 * of the JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace Evtavo.Helpers
{
    /// <summary>
    /// The twin of NtHelperRecord for the Emby-style servers (Emby, Jellyfin, and the fnOS and
    /// Zspace adapters that map their replies onto the same shapes). Each property name is the
    /// JSON key of the Emby/Jellyfin REST API that it binds to.
    /// </summary>
    public class EmbyRecord
    {
        /// <summary>
        /// Names only Primary and Backdrop, while ImageTags also has Thumb and Logo; the enum names
        /// match those JSON keys as written.
        /// </summary>
        public enum ImageType
        {
            Primary,
            Backdrop,
        }

        /// <summary>
        /// Each property holds the tag of one image kind, or null when the reply has no such image;
        /// MediaLibraryInfo.ImageTags derives from it and adds nothing.
        /// </summary>
        public class ImageTags
        {
            public string Primary { get; set; }
            public string Backdrop { get; set; }
            public string Thumb { get; set; }
            public string Logo { get; set; }
        }

        /// <summary>
        /// Has no members, so any keys under ImageBlurHashes in a reply are dropped on reading.
        /// </summary>
        public class ImageBlurHashes
        {
        }

        public class Studios
        {
            public string Name { get; set; }
            public string Id { get; set; }
        }

        public class GenreItem
        {
            public string Name { get; set; }
            public string Id { get; set; }
        }

        public class EmbyTrailer
        {
            public string Url { get; set; }
        }

        public class UserData
        {
            /// <summary>
            /// Ticks are 100-nanosecond units, as in TimeSpan, so a resume point of 90 seconds is
            /// 900,000,000; a missing key reads 0, the start.
            /// </summary>
            public long PlaybackPositionTicks { get; set; }
            public int PlayCount { get; set; }
            public bool IsFavorite { get; set; }
            public bool Played { get; set; }
            /// <summary>
            /// UnplayedItemCount and LastPlayedDate are nullable so an absent key stays null, while
            /// PlayCount, IsFavorite and Played read 0 or false.
            /// </summary>
            public int? UnplayedItemCount { get; set; }
            public DateTime? LastPlayedDate { get; set; }
        }

        // "ProviderIds" of an item: the ids the recent-play list keys its entries by.
        public class ItemProviderIds
        {
            public string Tmdb { get; set; }
            public string Imdb { get; set; }
        }

        // /Users/{UserId}/Items, /Items/Latest, /Shows/{Id}/Episodes ... : one element of "Items"
        public class Item
        {
            public string Name { get; set; }
            public string ServerId { get; set; }
            public string Id { get; set; }
            public ItemProviderIds ProviderIds { get; set; }
            public string Etag { get; set; }
            public DateTime DateCreated { get; set; }
            public bool CanDelete { get; set; }
            public bool CanDownload { get; set; }
            public string ChannelId { get; set; }
            public string ChannelName { get; set; }
            public List<object> ExternalUrls { get; set; }
            public string Path { get; set; }
            public string Overview { get; set; }
            /// <summary>
            /// Matched case-sensitively against EmbyItemType in IsShouldEnterDetail: "Episode"
            /// opens a detail page, while "episode" or "Video" does not.
            /// </summary>
            public string Type { get; set; }
            public string MediaType { get; set; }
            /// <summary>
            /// Its values are the EmbyCollectionType texts; null when the reply has no such key.
            /// </summary>
            public string CollectionType { get; set; }
            public string ParentId { get; set; }
            public string SeriesId { get; set; }
            public string SeriesName { get; set; }
            public string SeasonId { get; set; }
            public string SeasonName { get; set; }
            /// <summary>
            /// IndexNumber and ParentIndexNumber are not nullable, so a reply without them reads 0
            /// and an absent number cannot be told from a real 0; DateCreated likewise reads
            /// DateTime.MinValue.
            /// </summary>
            public int IndexNumber { get; set; }
            public int ParentIndexNumber { get; set; }
            public int? ChildCount { get; set; }
            public int? ProductionYear { get; set; }
            public DateTime? PremiereDate { get; set; }
            public string CalendarDate { get; set; }
            /// <summary>
            /// decimal keeps a rating such as 7.3 without binary rounding; null when the server has
            /// none.
            /// </summary>
            public decimal? CommunityRating { get; set; }
            /// <summary>
            /// In the same 100-nanosecond ticks, a 2-hour film is 72,000,000,000, which needs a
            /// long; the nullable RunTimeTicks and Size stay null when absent.
            /// </summary>
            public long? RunTimeTicks { get; set; }
            public long? Size { get; set; }
            public int LocalTrailerCount { get; set; }
            public int PartCount { get; set; }
            public ImageTags ImageTags { get; set; }
            /// <summary>
            /// A flat key apart from ImageTags.Primary, and nothing here keeps the two in step;
            /// BackdropImageTags is a list and can carry several tags.
            /// </summary>
            public string PrimaryImageTag { get; set; }
            public List<string> BackdropImageTags { get; set; }
            public string ParentBackdropItemId { get; set; }
            public List<string> ParentBackdropImageTags { get; set; }
            public string SeriesPrimaryImageTag { get; set; }
            public List<string> ProductionLocations { get; set; }
            public List<Studios> Studios { get; set; }
            public List<GenreItem> GenreItems { get; set; }
            /// <summary>
            /// Uses EmbyVideoDetailInfo.Actor, the detail reply's person shape, so the implicit
            /// conversion can hand People over unchanged.
            /// </summary>
            public List<EmbyVideoDetailInfo.Actor> People { get; set; }
            public List<MediaSource> MediaSources { get; set; }
            public UserData UserData { get; set; }
            // Zspace's resume list is sorted on this.
            public DateTime? XCreationTime { get; set; }
            public bool? IsFolder { get; set; }

            // A film or a series opens a detail page; other items (folders, music, photos) don't.
            [Newtonsoft.Json.JsonIgnore]
            public bool IsShouldEnterDetail => Type is EmbyItemType.Movie or EmbyItemType.Series or EmbyItemType.Season or EmbyItemType.Episode;
        }

        /// <summary>
        /// One track of a media source; Index, BitRate, Width and Height are nullable, so a missing
        /// key reads null instead of 0.
        /// </summary>
        public class MediaStream
        {
            public int? Index { get; set; }
            public string Type { get; set; }
            public string Codec { get; set; }
            public string Language { get; set; }
            public string DisplayLanguage { get; set; }
            public string Title { get; set; }
            public string DisplayTitle { get; set; }
            public bool IsExternal { get; set; }
            public string Path { get; set; }
            public long? BitRate { get; set; }
            public int? Width { get; set; }
            public int? Height { get; set; }
        }

        /// <summary>
        /// Size here is a plain long that reads 0 when missing, unlike the nullable Item.Size;
        /// Bitrate here and BitRate on MediaStream differ only in letter case.
        /// </summary>
        public class MediaSource
        {
            public string Id { get; set; }
            public string ItemId { get; set; }
            public string ParentId { get; set; }
            public string EffectId { get; set; }
            public string GeneralCommands { get; set; }
            public string Name { get; set; }
            public string Path { get; set; }
            public string ETag { get; set; }
            public string EtagMS { get; set; }
            public string ProtocolMS { get; set; }
            public string Container { get; set; }
            public string VideoType { get; set; }
            public string Video3DFormat { get; set; }
            public string MediaType { get; set; }
            public long Size { get; set; }
            public long? RunTimeTicks { get; set; }
            public long? Bitrate { get; set; }
            public int? Width { get; set; }
            public int? Height { get; set; }
            public bool HasSubtitles { get; set; }
            public string DirectStreamUrl { get; set; }
            public string xOriginDirectStreamUrl { get; set; }
            public List<MediaStream> MediaStreams { get; set; }
            public List<object> MediaAttachments { get; set; }
            public List<string> Formats { get; set; }
            /// <summary>
            /// Nullable, so a source with no default track reads null rather than stream 0.
            /// </summary>
            public int? DefaultAudioStreamIndex { get; set; }
            public int? DefaultSubtitleStreamIndex { get; set; }
        }

        // /Users/{UserId}/Views and the paged item lists
        public class MediaLibraryInfo
        {
            /// <summary>
            /// Null when the reply has no Items key; TotalRecordCount counts the whole result and
            /// may exceed this page's item count.
            /// </summary>
            public List<Item> Items { get; set; }
            public int TotalRecordCount { get; set; }

            public class ImageTags : EmbyRecord.ImageTags
            {
            }
        }

        // /Users/{UserId}/Items/Resume
        public class GetResume_RES
        {
            /// <summary>
            /// The item list may arrive at the top level or under Data.Items; whichever key the
            /// reply uses is filled and the other stays null, so a reader has to check both.
            /// </summary>
            public List<Item> Items { get; set; }
            public int TotalRecordCount { get; set; }
            public ResumeData Data { get; set; }

            public class ResumeData
            {
                public List<Item> Items { get; set; }
            }
        }

        // /Users/{UserId}/Items/{Id}/HideFromResume and the played/unplayed calls answer UserData
        public class GetHideFromResume_RES : UserData
        {
        }

        // /Items/{Id}/PlaybackInfo (POST body)
        public class PlaybackInfo_RES
        {
            /// <summary>
            /// uint rules out negative values and caps at 4,294,967,295; the three bitrates of
            /// DeviceProfileInfo share that range.
            /// </summary>
            public uint MaxStreamingBitrate { get; set; }
            public bool EnableTranscoding { get; set; }
            public DeviceProfileInfo DeviceProfile { get; set; }

            public class DeviceProfileInfo
            {
                public uint MaxStreamingBitrate { get; set; }
                public uint MaxStaticBitrate { get; set; }
                public uint MusicStreamingTranscodingBitrate { get; set; }
                public List<DirectPlayProfiles> DirectPlayProfiles { get; set; }
            }

            public class DirectPlayProfiles
            {
                public string Container { get; set; }
                public string Type { get; set; }
                public string VideoCodec { get; set; }
                public string AudioCodec { get; set; }
            }
        }

        // /Items/{Id}/PlaybackInfo (reply)
        public class GetPlaybackInfo_RES
        {
            public List<MediaSource> MediaSources { get; set; }
            public string PlaySessionId { get; set; }
            /// <summary>
            /// Null on a reply without an error; the PlaybackError constants in ApiConstants name
            /// two texts it can hold.
            /// </summary>
            public string ErrorCode { get; set; }
        }

        public class GetPlaybackInfoResponse
        {
        }

        // /Sessions/Playing, /Sessions/Playing/Progress, /Sessions/Playing/Stopped
        public class PlaybackProgressInfo
        {
            public string ItemId { get; set; }
            public string MediaSourceId { get; set; }
            public string PlaySessionId { get; set; }
            /// <summary>
            /// BigInteger has no upper bound, and a long tick count such as Item.RunTimeTicks
            /// converts to it implicitly.
            /// </summary>
            public BigInteger PositionTicks { get; set; }
            public BigInteger RunTimeTicks { get; set; }
            public string EventName { get; set; }
        }

        public class SearchEmbyInfo
        {
            /// <summary>
            /// Items feeds both helpers below; when it is null GetReliableTotal counts it as 0
            /// items.
            /// </summary>
            public List<Item> Items { get; set; }
            /// <summary>
            /// GetReliableTotal takes the larger of this and the item count: 0 with 20 items gives
            /// 20, 150 with 20 gives 150. HasMorePages asks whether the pages so far fall short of
            /// it: page 2 of 20 with total 50 gives 40 &lt; 50, true; page 3 gives 60, false. The
            /// long cast keeps a product such as 200,000 × 20,000 from overflowing int.
            /// </summary>
            public int TotalRecordCount { get; set; }

            // A server may leave TotalRecordCount at 0 while it still returns a page of items.
            public int GetReliableTotal() => Math.Max(TotalRecordCount, Items?.Count ?? 0);

            // pageId counts from 1.
            public bool HasMorePages(int pageId, int pageCount) => (long)pageId * pageCount < GetReliableTotal();
        }

        // /Shows/{Id}/Seasons
        public class EmbyTVSeriesSeasonInfo
        {
            public List<Item> Items { get; set; }
            public int TotalRecordCount { get; set; }

            /// <summary>
            /// A parameterless constructor beside the one below lets a serializer create an empty
            /// instance and fill it from JSON.
            /// </summary>
            public EmbyTVSeriesSeasonInfo()
            {
            }

            // A one-season list built from a local naming record, for a series that the server doesn't know.
            public EmbyTVSeriesSeasonInfo(DetailInfo detailInfo, string summary, string originalFileName)
            {
                // Name falls back to summary when detailInfo or its Title is null: a null
                // detailInfo with summary "S1" gives Name and Overview "S1". The item's
                // IndexNumber stays 0.
                Items = [new Item { Name = detailInfo?.Title ?? summary, Overview = summary, Path = originalFileName }];
                TotalRecordCount = 1;
            }

            public class DetailInfo
            {
                public string Title { get; set; }
            }
        }

        // /Shows/{Id}/Episodes
        public class EmbyTVSeriesEpisodeInfo
        {
            public List<Item> Items { get; set; }
            public int TotalRecordCount { get; set; }
            /// <summary>
            /// An IndexNumber on the reply itself, apart from the IndexNumber of each item in
            /// Items.
            /// </summary>
            public int IndexNumber { get; set; }
        }

        // /Shows/NextUp
        public class EmbyTVSeriesNextUpInfo
        {
            public List<Item> Items { get; set; }
            public int TotalRecordCount { get; set; }
        }

        // /Users/{UserId}/Items/{Id}
        public class EmbyVideoDetailInfo
        {
            public string Name { get; set; }
            public string OriginalTitle { get; set; }
            public string ServerId { get; set; }
            public string Id { get; set; }
            public string Guid { get; set; }
            public string Etag { get; set; }
            public DateTime DateCreated { get; set; }
            public bool CanDelete { get; set; }
            public bool CanDownload { get; set; }
            public string ChannelId { get; set; }
            public string ChannelName { get; set; }
            public string Container { get; set; }
            public List<object> ExternalUrls { get; set; }
            public string Path { get; set; }
            public string Video3DFormat { get; set; }
            public long? RunTimeTicks { get; set; }
            /// <summary>
            /// Size, Width and Height are plain numbers that read 0 when missing; the conversion
            /// turns Size into a non-null Item.Size.
            /// </summary>
            public long Size { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
            public bool IsHD { get; set; }
            public string Type { get; set; }
            public string Overview { get; set; }
            public string OfficialRating { get; set; }
            public List<string> Taglines { get; set; }
            public List<string> Genres { get; set; }
            public List<GenreItem> GenreItems { get; set; }
            public decimal? CommunityRating { get; set; }
            public int? ProductionYear { get; set; }
            /// <summary>
            /// Not nullable, so a missing date reads DateTime.MinValue, and the conversion copies
            /// that into Item.PremiereDate instead of null.
            /// </summary>
            public DateTime PremiereDate { get; set; }
            public string CalendarDate { get; set; }
            public string PlayAccess { get; set; }
            public string ExtraType { get; set; }
            /// <summary>
            /// A string dictionary here, while Item.ProviderIds is ItemProviderIds, so the
            /// conversion below does not copy it and a converted item has null ProviderIds.
            /// </summary>
            public Dictionary<string, string> ProviderIds { get; set; }
            public List<EmbyTrailer> RemoteTrailers { get; set; }
            public ImageTags ImageTags { get; set; }
            public List<string> BackdropImageTags { get; set; }
            public ImageBlurHashes ImageBlurHashes { get; set; }
            public List<Studios> Studios { get; set; }
            public List<Actor> People { get; set; }
            /// <summary>
            /// The conversion assigns this list by reference, as it does every other list and
            /// nested object, so the Item and the detail share it and a change through one shows in
            /// the other.
            /// </summary>
            public List<MediaSource> MediaSources { get; set; }
            /// <summary>
            /// Item has no top-level MediaStreams, so these are lost in the conversion; the streams
            /// inside each MediaSource go across with it.
            /// </summary>
            public List<MediaStream> MediaStreams { get; set; }
            public UserData UserData { get; set; }

            // The detail is the full form of an item: callers that take an item get its shared fields.
            public static implicit operator Item(EmbyVideoDetailInfo detail) => detail == null ? null : new Item
            {
                Name = detail.Name, ServerId = detail.ServerId, Id = detail.Id, Etag = detail.Etag, DateCreated = detail.DateCreated,
                CanDelete = detail.CanDelete, CanDownload = detail.CanDownload, ChannelId = detail.ChannelId, ChannelName = detail.ChannelName,
                ExternalUrls = detail.ExternalUrls, Path = detail.Path, RunTimeTicks = detail.RunTimeTicks, Size = detail.Size, Type = detail.Type,
                Overview = detail.Overview, GenreItems = detail.GenreItems, CommunityRating = detail.CommunityRating, ProductionYear = detail.ProductionYear,
                PremiereDate = detail.PremiereDate, CalendarDate = detail.CalendarDate, ImageTags = detail.ImageTags, BackdropImageTags = detail.BackdropImageTags,
                Studios = detail.Studios, People = detail.People, MediaSources = detail.MediaSources, UserData = detail.UserData,
            };

            public class Actor
            {
                public string Name { get; set; }
                public string Id { get; set; }
                public string Role { get; set; }
                public string Type { get; set; }
                public string PrimaryImageTag { get; set; }
            }
        }

        // /Users/{UserId}
        public class EmbyUserConfigInfo
        {
            public EmbyUserConfiguration Configuration { get; set; }
            /// <summary>
            /// Read from the top level of the user reply, beside Configuration rather than inside
            /// it.
            /// </summary>
            public bool EnableNextEpisodeAutoPlay { get; set; }
        }

        /// <summary>
        /// Its booleans read false and LatestItemsExcludes reads null when the reply lacks them;
        /// Configuration itself is null when its key is absent.
        /// </summary>
        public class EmbyUserConfiguration
        {
            public bool PlayDefaultAudioTrack { get; set; }
            public bool DisplayMissingEpisodes { get; set; }
            public List<string> LatestItemsExcludes { get; set; }
        }
    }
}
