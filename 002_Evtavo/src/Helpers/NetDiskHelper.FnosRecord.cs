/*
 * These classes are the JSON shapes for the fnOS replies, plus two Emby-style items built from
 * them. The chain starts with FnosServerInfoResponse, which lists the libraries.
 * FnosMediaDirectoryResponse lists a library's entries. FnosMediaDetailResponse carries one
 * video's MediaInfo, and FnosPlayContentsRes carries the seasons, each a CurrentSeasonInfo whose
 * videos are Tailer objects. A Tailer can in turn hold a MediaInfo and its own CurrentSeasonInfo.
 * Lastly, DetailViewModel.calRestCount treats a null list as empty and counts each unplayed Id
 * once across both lists. The using static directive lets EmbyRecord's nested types be named
 * without the EmbyRecord prefix.
 */
using static Evtavo.Helpers.EmbyRecord;

namespace Evtavo.Helpers;

/// <summary>
/// The replies of the fnOS server as NetDiskHelper.FnosLibraryAndImages reads them, before it maps them onto the
/// Emby-style records. Each property name is the JSON key it binds to.
/// </summary>
public partial class NetDiskHelper
{
    public partial class FnosNetDisk
    {
        /// <summary>A season of a series, mapped from the fnOS play contents.</summary>
        public class SeasonsResItem : Item
        {
            public string Container { get; set; }
            public string Video3DFormat { get; set; }
            public string PlayAccess { get; set; }
            /// <summary>
            /// Declared here as text, while EpisodesItem declares IsHD as a bool, so the two item
            /// types expect different JSON value kinds for this key.
            /// </summary>
            public string IsHD { get; set; }
            public Dictionary<string, string> ProviderIds { get; set; }
            public List<MediaStream> MediaStreams { get; set; }
            public List<EmbyTrailer> RemoteTrailers { get; set; }
        }

        /// <summary>An episode of a season, mapped from the fnOS play contents.</summary>
        public class EpisodesItem : Item
        {
            public string Container { get; set; }
            public string PlayAccess { get; set; }
            public bool IsHD { get; set; }
            public Dictionary<string, string> ProviderIds { get; set; }
            public List<MediaStream> MediaStreams { get; set; }
            public List<EmbyTrailer> RemoteTrailers { get; set; }
        }

        public class SeasonsRes
        {
            public List<SeasonsResItem> Items { get; set; }
        }

        public class FnosUserConfigResponse
        {
            public string code { get; set; }
            public ConfigData data { get; set; }

            public class ConfigData
            {
                /// <summary>
                /// Both settings are read as strings, not as numbers or booleans.
                /// </summary>
                public string arg_defaultAudioIndex { get; set; }
                public string arg_displayMissingEpisodes { get; set; }
            }
        }

        /// <summary>The top-level libraries of a server.</summary>
        public class FnosServerInfoResponse
        {
            public string code { get; set; }
            /// <summary>
            /// Each ServerDetail is one top-level library.
            /// </summary>
            public List<ServerDetail> data { get; set; }

            public class ServerDetail
            {
                public string Title { get; set; }
                public string Guid { get; set; }
                public string Path { get; set; }
                public string Type { get; set; }
                /// <summary>
                /// CreatedAt is not nullable, so a reply without this key leaves it at
                /// default(DateTime).
                /// </summary>
                public DateTime CreatedAt { get; set; }
            }
        }

        /// <summary>The children of one library: folders, categories and videos.</summary>
        public class FnosMediaDirectoryResponse
        {
            public string code { get; set; }
            public DirectoryData data { get; set; }

            public class DirectoryData
            {
                /// <summary>
                /// The entry list sits one level deeper than the reply's data, at data.data.
                /// </summary>
                public List<DirectoryEntry> data { get; set; }
            }

            public class DirectoryEntry
            {
                public string type { get; set; }
                public string guid { get; set; }
                public string title { get; set; }
                public DateTime createdAt { get; set; }
                /// <summary>
                /// The dir, category and video objects are reference types, so each one stays null
                /// when its key is missing from an entry.
                /// </summary>
                public DirInfo dir { get; set; }
                public CategoryInfo category { get; set; }
                public VideoInfo video { get; set; }
            }

            public class DirInfo
            {
                public string path { get; set; }
                public string name { get; set; }
            }

            public class CategoryInfo
            {
                public string folderType { get; set; }
                public string name { get; set; }
                public string path { get; set; }
            }

            public class VideoInfo
            {
                public string userTokens { get; set; }
                public string title { get; set; }
                public string language { get; set; }
                public string path { get; set; }
                /// <summary>
                /// Nullable, so a missing key (null) can be told apart from an explicit false.
                /// </summary>
                public bool? hasLastWatch { get; set; }
                public WatchedInfo watched { get; set; }
            }
        }

        /// <summary>The marker tokens of a series or film library, read from its first video.</summary>
        public class NotMediaDirectoryDataModel
        {
            /// <summary>
            /// All three start as empty strings, so a new instance reads as empty rather than null
            /// until it is filled.
            /// </summary>
            public string userTokens { get; set; } = string.Empty;
            public string seriesOrMovieKey { get; set; } = string.Empty;
            public string libraryType { get; set; } = string.Empty;
        }

        public class WatchedInfo
        {
            public long? tsMs { get; set; }
            /// <summary>
            /// Both fields are nullable and stay null when the reply leaves them out.
            /// </summary>
            public int? count { get; set; }
        }

        public class CrewInfo
        {
            public List<CrewMember> actors { get; set; }

            public class CrewMember
            {
                public string name { get; set; }
                public string courtesyName { get; set; }
            }
        }

        /// <summary>The detail of one video.</summary>
        public class FnosMediaDetailResponse
        {
            public string code { get; set; }
            public DetailData data { get; set; }

            public class DetailData
            {
                /// <summary>
                /// The same MediaInfo type is reused for Tailer.mediaInfo, so a detail reply and a
                /// play-contents video share one shape.
                /// </summary>
                public MediaInfo mediaInfo { get; set; }
            }
        }

        public class MediaInfo
        {
            public string mediaType { get; set; }
            public VideoRecord video { get; set; }
            public ExtraInfo extra { get; set; }
            /// <summary>
            /// This is a plain list of strings, unlike the Tailer objects held in
            /// CurrentSeasonInfo.tailers.
            /// </summary>
            public List<string> tailer { get; set; }
            public List<SourceInfo> source { get; set; }
            /// <summary>
            /// This uses the same MediaStream type as the MediaStreams of SeasonsResItem and
            /// EpisodesItem.
            /// </summary>
            public List<MediaStream> streams { get; set; }
            public SnapsInfo snaps { get; set; }
            public AttachmentInfo attachment { get; set; }

            public class ExtraInfo
            {
                /// <summary>
                /// Nullable, so a reply without a duration leaves it null rather than 0.
                /// </summary>
                public long? durationMs { get; set; }
            }

            public class SourceInfo
            {
                public string path { get; set; }
                public long? size { get; set; }
                public long? bitrate { get; set; }
                public string vt { get; set; }
            }

            public class SnapsInfo
            {
                /// <summary>
                /// Each snapshot in the group uses the same one-path AttachmentInfo shape as the
                /// attachment field.
                /// </summary>
                public List<AttachmentInfo> group { get; set; }
            }

            public class AttachmentInfo
            {
                public string path { get; set; }
            }
        }

        public class VideoRecord
        {
            public string guid { get; set; }
            public string title { get; set; }
            public string overview { get; set; }
            public string posterByPV { get; set; }
            public string publisher { get; set; }
            public string calendarDate { get; set; }
            /// <summary>
            /// year and rating are nullable, but premieredAt and createdAt are not and fall back to
            /// default(DateTime) when absent.
            /// </summary>
            public int? year { get; set; }
            public double? rating { get; set; }
            public DateTime premieredAt { get; set; }
            public DateTime createdAt { get; set; }
            public List<string> genres { get; set; }
            public List<string> networks { get; set; }
            public CrewInfo crew { get; set; }
            public WatchedInfo watched { get; set; }
        }

        /// <summary>The seasons and episodes of a series.</summary>
        public class FnosPlayContentsRes
        {
            /// <summary>
            /// Each episodeInfo entry wraps a CurrentSeasonInfo, while seasonInfo holds those
            /// objects directly.
            /// </summary>
            public List<EpisodeInfoEntry> episodeInfo { get; set; }
            public List<CurrentSeasonInfo> seasonInfo { get; set; }

            public class EpisodeInfoEntry
            {
                public CurrentSeasonInfo episodeSeasonInfo { get; set; }
            }
        }

        /// <summary>
        /// This type is shared by FnosPlayContentsRes, its episode entries and
        /// Tailer.currentSeasonInfo, so the type graph loops between seasons and their videos.
        /// </summary>
        public class CurrentSeasonInfo
        {
            public string apiKey { get; set; }
            public string poster { get; set; }
            public EpInfo epInfo { get; set; }
            /// <summary>
            /// tailers and videos both hold Tailer objects, so trailers and episodes have the same
            /// shape.
            /// </summary>
            public List<Tailer> tailers { get; set; }
            public List<Tailer> videos { get; set; }

            public class EpInfo
            {
                public string overview { get; set; }
                public string icon { get; set; }
                /// <summary>
                /// Not nullable, so an episode without an index reads as 0.
                /// </summary>
                public int index { get; set; }
                public DateTime createdDate { get; set; }
            }
        }

        /// <summary>One video (episode) of a season.</summary>
        public class Tailer
        {
            public string guid { get; set; }
            public string type { get; set; }
            public string displayTitle { get; set; }
            public string covers { get; set; }
            public string credential_id { get; set; }
            public int? year { get; set; }
            /// <summary>
            /// Nullable, so a missing size stays null rather than 0.
            /// </summary>
            public long? file_size { get; set; }
            public DateTime createdAt { get; set; }
            /// <summary>
            /// When present, this holds the same detail shape that
            /// FnosMediaDetailResponse.data.mediaInfo gives.
            /// </summary>
            public MediaInfo mediaInfo { get; set; }
            public WatchedInfo watched { get; set; }
            public CrewInfo crew { get; set; }
            public CurrentSeasonInfo currentSeasonInfo { get; set; }
        }

        /// <summary>The unplayed count of a series entry in a rebuilt series library.</summary>
        private static class DetailViewModel
        {
            // The two lists may hold the same seasons; each unplayed id counts once.
            public static int calRestCount(List<SeasonsResItem> seasons, List<SeasonsResItem> more)
                => (seasons ?? []).Concat(more ?? []).Where(i => i.UserData?.Played != true).Select(i => i.Id).Distinct().Count();
        }
    }
}
