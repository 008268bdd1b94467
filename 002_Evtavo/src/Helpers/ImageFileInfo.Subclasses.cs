/*
 * Wraps media items from several sources (Jellyfin, Fnos and Zspace servers, films, TV series,
 * other videos and categories) as ImageFileInfo subclasses for display. Each constructor hands
 * title, optional poster Uri, tmdbId, source type and file info to the base constructor, then
 * fills in the fields that source needs. The server-backed types turn the file info's watched and
 * total durations into a rounded-down percent and a humanized time text. When a credential is
 * present, they also build ExtraHeaders carrying its token and user id. Size and progress
 * properties raise change notifications, either through hand-written SetProperty calls or through
 * fields marked [ObservableProperty].
 */
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using Windows.Storage;
using Windows.Storage.FileProperties;
using static Evtavo.Helpers.NtHelperRecord;

#nullable disable
namespace Evtavo.Helpers
{
    public partial class JellyfinImageFileInfo : ImageFileInfo
    {
        /// <summary>
        /// Backing field for VideoPlayProgress. It is written only through the property's
        /// SetProperty call, so any bound view is notified.
        /// </summary>
        private int videoPlayProgress;

        private string videoTimeSpan;

        /// <summary>
        /// The CommunityToolkit source generator turns this field into a public ItemSizeWidth
        /// property with change notification, which is why the class is declared partial.
        /// </summary>
        [ObservableProperty]
        private double itemSizeWidth;

        [ObservableProperty]
        private double itemSizeHeight;

        /// <summary>
        /// An empty or null imageUri becomes a null Uri. Any other string goes through new Uri,
        /// which throws UriFormatException if it is not a valid absolute URI.
        /// </summary>
        public JellyfinImageFileInfo(
          string imageTitle,
          string imageUri,
          NtHelperRecord.Base_File_Info baseFileInfo,
          string tmdbId,
          EmMediaType mediaType,
          string jellyfinSubtitle,
          string playterTitle = null,
          string jellyfinUserName = null,
          JellyfinRelatedInfo jellyfinRelatedInfo = null,
          string sessionTitle = null,
          string sessionSubtitle = null)
          : base(imageTitle, string.IsNullOrEmpty(imageUri) ? null : new Uri(imageUri), tmdbId, ImageFileSrcType.EmJellyfin, baseFileInfo, 0UL)
        {
            // The source type already goes to the base constructor. It is assigned here as well,
            // and again after the other fields.
            this.imageFileType = ImageFileSrcType.EmJellyfin;
            // Progress is a whole percent rounded down, using decimal arithmetic. Example: 1799 s
            // watched of 3600 s total gives floor(49.97) = 49. A zero total gives 0 rather than
            // dividing by zero.
            this.VideoPlayProgress = baseFileInfo.total_duration == 0 ? 0 : (int)Math.Floor(baseFileInfo.watched_duration * 100M / baseFileInfo.total_duration);
            // Durations are in seconds and are cast to double for TimeSpan.FromSeconds. For
            // example, 1799 and 3600 become 00:29:59 and 01:00:00 before Humanizer formats them.
            this.VideoTimeSpan = Humanizer.GetVideoTimeSpanText(TimeSpan.FromSeconds((double)baseFileInfo.watched_duration), TimeSpan.FromSeconds((double)baseFileInfo.total_duration));
            this.JellyfinSubtitle = jellyfinSubtitle;
            // Null when the related info, its item or its rating is missing. Otherwise the rating
            // has one decimal place, so a rating of 8 becomes "8.0".
            this.JellyfinScore = jellyfinRelatedInfo?.Item?.CommunityRating?.ToString("F1");
            this.MediaType = mediaType;
            this.PlayerTitle = playterTitle;
            this.SessionTitle = sessionTitle;
            this.SessionSubtitle = sessionSubtitle;
            this.imageFileType = ImageFileSrcType.EmJellyfin;
            this.JellyfinUserName = jellyfinUserName;
            this.JellyfinRelatedInfo = jellyfinRelatedInfo;
            // Headers are only built when the related info carries a credential. Without one, the
            // constructor returns here and ExtraHeaders keeps whatever the base set.
            NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential = jellyfinRelatedInfo?.Credential;
            if (credential == null)
                return;
            // The raw token goes in X-Emby-Token, and the credential's user id is embedded in the
            // MediaBrowser-style X-Emby-Authorization value. The client name and version are fixed
            // text.
            this.ExtraHeaders = new Dictionary<string, string>() {
        {
        "X-Emby-Token",
        credential.token
        },
        {
        "X-Emby-Authorization",
        $"MediaBrowser Client=\"Jellyfin Client\", Version=\"10.9.0\", UserId=\"{credential.jellyfin_user_id}\""
        }
            };
        }

        public int VideoPlayProgress
        {
            get => this.videoPlayProgress;
            // The notification name passed to SetProperty comes from the string pool. The same
            // pool call is shared with the Fnos and Zspace classes' progress properties.
            set => this.SetProperty<int>(ref this.videoPlayProgress, value, global::Resources.StringPool.GetString55());
        }

        public string VideoTimeSpan
        {
            get => this.videoTimeSpan;
            set => this.SetProperty<string>(ref this.videoTimeSpan, value, global::Resources.StringPool.GetString56());
        }

        public string JellyfinSubtitle { get; set; }

        public EmMediaType MediaType { get; set; }

        public string PlayerTitle { get; set; }

        public string SessionTitle { get; set; }

        public string SessionSubtitle { get; set; }

        public string JellyfinUserName { get; set; }

        /// <summary>
        /// Also the source of the score and credential read in the constructor. Setting it later
        /// does not rebuild either of them.
        /// </summary>
        public JellyfinRelatedInfo JellyfinRelatedInfo { get; set; }

        public string JellyfinScore { get; set; }

    }

    /// <summary>
    /// A library item with its server credential and raw item record, without watch progress. The
    /// base receives an empty tmdbId and a freshly created Base_File_Info.
    /// </summary>
    public class FnosMediaImageFileInfo : ImageFileInfo
    {
        private double itemSizeHeight;

        /// <summary>
        /// Expects a non-null credential, because its token and fnos_user_id are read without a
        /// null check.
        /// </summary>
        public FnosMediaImageFileInfo(
          string imageTitle,
          string imageUri,
          NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential,
          EmbyRecord.Item item)
          : base(imageTitle, string.IsNullOrEmpty(imageUri) ? null : new Uri(imageUri), "", ImageFileSrcType.EmFnos, new NtHelperRecord.Base_File_Info(), 0UL)
        {
            this.imageFileType = ImageFileSrcType.EmFnos;
            this.Credential = credential;
            this.Item = item;
            // The raw token goes in "authorization" and the user id in "x-feiniu-trim" as
            // "UID=<id>", so an id of 42 gives "UID=42".
            this.ExtraHeaders = new Dictionary<string, string>() { {
          "authorization",
          credential.token
        },
        {
          "x-feiniu-trim",
          $"UID={credential.fnos_user_id}"
        }
            };
        }

        public GetDriveAllTokens_RES.Fnos_credentials Credential { get; set; }

        public EmbyRecord.Item Item { get; set; }

        /// <summary>
        /// Written by hand, not generated, because this class is not partial. It raises
        /// notification under the pool name shared with the Zspace media class.
        /// </summary>
        public double ItemSizeHeight
        {
            get => this.itemSizeHeight;
            set => this.SetProperty<double>(ref this.itemSizeHeight, value, global::Resources.StringPool.GetString62());
        }
    }

    public partial class FnosImageFileInfo : ImageFileInfo
    {
        private int videoPlayProgress;

        private string videoTimeSpan;

        [ObservableProperty]
        private double itemSizeWidth;

        [ObservableProperty]
        private double itemSizeHeight;

        /// <summary>
        /// Mirrors the Jellyfin constructor, with Fnos-specific subtitle, user name and related
        /// info.
        /// </summary>
        public FnosImageFileInfo(
          string imageTitle,
          string imageUri,
          NtHelperRecord.Base_File_Info baseFileInfo,
          string tmdbId,
          EmMediaType mediaType,
          string fnosSubtitle,
          string playterTitle = null,
          string fnosUserName = null,
          FnosRelatedInfo fnosRelatedInfo = null,
          string sessionTitle = null,
          string sessionSubtitle = null)
          : base(imageTitle, string.IsNullOrEmpty(imageUri) ? null : new Uri(imageUri), tmdbId, ImageFileSrcType.EmFnos, baseFileInfo, 0UL)
        {
            this.imageFileType = ImageFileSrcType.EmFnos;
            // The same floor-percent formula as the Jellyfin class. As edge cases, nothing watched
            // gives 0, and watched equal to total gives exactly 100.
            this.VideoPlayProgress = baseFileInfo.total_duration == 0 ? 0 : (int)Math.Floor(baseFileInfo.watched_duration * 100M / baseFileInfo.total_duration);
            this.VideoTimeSpan = Humanizer.GetVideoTimeSpanText(TimeSpan.FromSeconds((double)baseFileInfo.watched_duration), TimeSpan.FromSeconds((double)baseFileInfo.total_duration));
            this.FnosSubtitle = fnosSubtitle;
            this.FnosScore = fnosRelatedInfo?.Item?.CommunityRating?.ToString("F1");
            this.MediaType = mediaType;
            this.PlayerTitle = playterTitle;
            this.SessionTitle = sessionTitle;
            this.SessionSubtitle = sessionSubtitle;
            this.imageFileType = ImageFileSrcType.EmFnos;
            this.FnosUserName = fnosUserName;
            this.FnosRelatedInfo = fnosRelatedInfo;
            // Reads the credential back through FnosRelatedInfo, so this must stay after the
            // assignment above or the headers would never be built.
            NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential = this.FnosRelatedInfo?.Credential;
            if (credential == null)
                return;
            this.ExtraHeaders = new Dictionary<string, string>() { {
      "authorization",
      credential.token
      },
      {
      "x-feiniu-trim",
      $"UID={credential.fnos_user_id}"
      }
            };
        }

        public int VideoPlayProgress
        {
            get => this.videoPlayProgress;
            set => this.SetProperty<int>(ref this.videoPlayProgress, value, global::Resources.StringPool.GetString55());
        }

        public string VideoTimeSpan
        {
            get => this.videoTimeSpan;
            set => this.SetProperty<string>(ref this.videoTimeSpan, value, global::Resources.StringPool.GetString56());
        }

        public string FnosSubtitle { get; set; }

        public EmMediaType MediaType { get; set; }

        public string PlayerTitle { get; set; }

        public string SessionTitle { get; set; }

        public string SessionSubtitle { get; set; }

        public string FnosUserName { get; set; }

        public FnosRelatedInfo FnosRelatedInfo { get; set; }

        public string FnosScore { get; set; }

    }

    /// <summary>
    /// The Zspace counterpart of FnosMediaImageFileInfo. It has an empty tmdbId, a new
    /// Base_File_Info and no progress fields.
    /// </summary>
    public class ZspaceMediaImageFileInfo : ImageFileInfo
    {
        private double itemSizeHeight;

        /// <summary>
        /// Expects a non-null credential, because its token and zspace_user_id are read without a
        /// null check.
        /// </summary>
        public ZspaceMediaImageFileInfo(
          string imageTitle,
          string imageUri,
          NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential,
          EmbyRecord.Item item)
          : base(imageTitle, string.IsNullOrEmpty(imageUri) ? null : new Uri(imageUri), "", ImageFileSrcType.EmZspace, new NtHelperRecord.Base_File_Info(), 0UL)
        {
            this.imageFileType = ImageFileSrcType.EmZspace;
            this.Credential = credential;
            this.Item = item;
            // The raw token goes in "authorization" and the user id in "x-zspace-trim" with the
            // same "UID=<id>" format as the Fnos header.
            this.ExtraHeaders = new Dictionary<string, string>() { {
          "authorization",
          credential.token
        },
        {
          "x-zspace-trim",
          $"UID={credential.zspace_user_id}"
        }
            };
        }

        public GetDriveAllTokens_RES.Zspace_credentials Credential { get; set; }

        public EmbyRecord.Item Item { get; set; }

        public double ItemSizeHeight
        {
            get => this.itemSizeHeight;
            set => this.SetProperty<double>(ref this.itemSizeHeight, value, global::Resources.StringPool.GetString62());
        }
    }

    public partial class ZspaceImageFileInfo : ImageFileInfo
    {
        private int videoPlayProgress;

        private string videoTimeSpan;

        [ObservableProperty]
        private double itemSizeWidth;

        [ObservableProperty]
        private double itemSizeHeight;

        /// <summary>
        /// Mirrors the Jellyfin and Fnos constructors. Progress, time text and score are derived
        /// the same way.
        /// </summary>
        public ZspaceImageFileInfo(
          string imageTitle,
          string imageUri,
          NtHelperRecord.Base_File_Info baseFileInfo,
          string tmdbId,
          EmMediaType mediaType,
          string zspaceSubtitle,
          string playterTitle = null,
          string zspaceUserName = null,
          ZspaceRelatedInfo zspaceRelatedInfo = null,
          string sessionTitle = null,
          string sessionSubtitle = null)
          : base(imageTitle, string.IsNullOrEmpty(imageUri) ? null : new Uri(imageUri), tmdbId, ImageFileSrcType.EmZspace, baseFileInfo, 0UL)
        {
            this.imageFileType = ImageFileSrcType.EmZspace;
            this.VideoPlayProgress = baseFileInfo.total_duration == 0 ? 0 : (int)Math.Floor(baseFileInfo.watched_duration * 100M / baseFileInfo.total_duration);
            this.VideoTimeSpan = Humanizer.GetVideoTimeSpanText(TimeSpan.FromSeconds((double)baseFileInfo.watched_duration), TimeSpan.FromSeconds((double)baseFileInfo.total_duration));
            this.ZspaceSubtitle = zspaceSubtitle;
            this.ZspaceScore = zspaceRelatedInfo?.Item?.CommunityRating?.ToString("F1");
            this.MediaType = mediaType;
            this.PlayerTitle = playterTitle;
            this.SessionTitle = sessionTitle;
            this.SessionSubtitle = sessionSubtitle;
            this.imageFileType = ImageFileSrcType.EmZspace;
            this.ZspaceUserName = zspaceUserName;
            this.ZspaceRelatedInfo = zspaceRelatedInfo;
            // As in the Fnos class, this depends on ZspaceRelatedInfo having been set just above.
            NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential = this.ZspaceRelatedInfo?.Credential;
            if (credential == null)
                return;
            this.ExtraHeaders = new Dictionary<string, string>() { {
      "authorization",
      credential.token
      },
      {
      "x-zspace-trim",
      $"UID={credential.zspace_user_id}"
      }
            };
        }

        public int VideoPlayProgress
        {
            get => this.videoPlayProgress;
            set => this.SetProperty<int>(ref this.videoPlayProgress, value, global::Resources.StringPool.GetString55());
        }

        public string VideoTimeSpan
        {
            get => this.videoTimeSpan;
            set => this.SetProperty<string>(ref this.videoTimeSpan, value, global::Resources.StringPool.GetString56());
        }

        public string ZspaceSubtitle { get; set; }

        public EmMediaType MediaType { get; set; }

        public string PlayerTitle { get; set; }

        public string SessionTitle { get; set; }

        public string SessionSubtitle { get; set; }

        public string ZspaceUserName { get; set; }

        public ZspaceRelatedInfo ZspaceRelatedInfo { get; set; }

        public string ZspaceScore { get; set; }

    }

    /// <summary>
    /// A film entry, built either from a local storage file or from server data. SessionTitle and
    /// SessionSubtitle are left for callers to set.
    /// </summary>
    public class FilmImageFileInfo : ImageFileInfo
    {
        /// <summary>
        /// The storage-file path has no real score, so it makes a random one.
        /// </summary>
        public FilmImageFileInfo(ImageProperties properties, StorageFile imageFile, string FileName)
      : base(properties, imageFile, FileName)
        {
            Random random = new Random();
            // Random.Next's upper bound is exclusive, so each digit is 0 to 8 and the score ranges
            // from "0.0" to "8.8". For example, draws of 7 and 3 give "7.3". A new Random is
            // created on every call.
            this.ImageScore = random.Next(0, 9).ToString() + "." + random.Next(0, 9).ToString();
            this.imageFileType = ImageFileSrcType.EmFilm;
        }

        /// <summary>
        /// The release time and score are stored exactly as given, without parsing or validation.
        /// </summary>
        public FilmImageFileInfo(
          string imageTitle,
          string imageUri,
          string tmdbId,
          string filmTime,
          string filmScore,
          NtHelperRecord.Base_File_Info baseFileInfo)
          : base(imageTitle, string.IsNullOrEmpty(imageUri) ? null : new Uri(imageUri), tmdbId, ImageFileSrcType.EmFilm, baseFileInfo, 0UL)
        {
            this.ImageReleaseTime = filmTime;
            this.ImageScore = filmScore;
            this.imageFileType = ImageFileSrcType.EmFilm;
        }

        public string SessionTitle { get; set; }

        public string SessionSubtitle { get; set; }
    }

    /// <summary>
    /// A TV series reuses the film constructors and changes only the source type.
    /// </summary>
    public class TVSeriesImageFileInfo : FilmImageFileInfo
    {
        public TVSeriesImageFileInfo(ImageProperties properties, StorageFile imageFile, string FileName)
          : base(properties, imageFile, FileName)
        {
            // The film constructor runs first and sets EmFilm, so this overwrite must come after
            // it. The random score from the film constructor is kept.
            this.imageFileType = ImageFileSrcType.EmTVSeries;
        }

        public TVSeriesImageFileInfo(
          string imageTitle,
          string imageUri,
          string tmdbId,
          string filmTime,
          string filmScore,
          NtHelperRecord.Base_File_Info baseFileInfo)
          : base(imageTitle, imageUri, tmdbId, filmTime, filmScore, baseFileInfo)
        {
            // Same ordering: the film constructor sets EmFilm and stores time and score, then this
            // replaces the type.
            this.imageFileType = ImageFileSrcType.EmTVSeries;
        }
    }

    /// <summary>
    /// A video that is neither film nor series, carrying readable duration, size and resolution
    /// text plus a media id.
    /// </summary>
    public class OtherVideosFileInfo : ImageFileInfo
    {
        public OtherVideosFileInfo(ImageProperties properties, StorageFile imageFile, string FileName)
          : base(properties, imageFile, FileName)
        {
            this.imageFileType = ImageFileSrcType.EmOthers;
        }

        public OtherVideosFileInfo(
          string imageName,
          string imageUri,
          string tmdbId,
          NtHelperRecord.Base_File_Info base_File_Info,
          string mediaId)
          : base(imageName, string.IsNullOrEmpty(imageUri) ? null : new Uri(imageUri), tmdbId, ImageFileSrcType.EmOthers, base_File_Info, 0UL)
        {
            // With a total duration of zero, VideoTimeSpan stays null rather than showing a zero
            // length.
            if (base_File_Info.total_duration > 0U)
                this.VideoTimeSpan = Humanizer.ToDuration2(base_File_Info.total_duration);
            // A size of zero likewise leaves VideoSize null.
            if (base_File_Info.size > 0UL)
                this.VideoSize = Humanizer.ByteConversionGBMBKB(base_File_Info.size);
            // Resolution is formatted even when width and height are zero. Whatever Humanizer
            // returns for that case is shown.
            this.VideoResolution = Humanizer.GetFormatResolution(base_File_Info.resolution_width, base_File_Info.resolution_height);
            this.MediaId = mediaId;
            this.imageFileType = ImageFileSrcType.EmOthers;
        }

        public string VideoTimeSpan { get; set; }

        public string VideoSize { get; set; }

        public string VideoResolution { get; set; }

        public string MediaId { get; set; }
    }

    public class CategoryFileInfo : ImageFileInfo
    {
        /// <summary>
        /// The storage-file constructor only sets the type. The id, subtitle and album fields stay
        /// unset.
        /// </summary>
        public CategoryFileInfo(ImageProperties properties, StorageFile imageFile, string FileName)
          : base(properties, imageFile, FileName)
        {
            this.imageFileType = ImageFileSrcType.EmCategory;
        }

        /// <summary>
        /// tmdbId goes to the base, while tmdbid is stored separately as tmdb_id, and nothing ties
        /// the two together. The source type reaches the base as EmCategory and is not reassigned
        /// here.
        /// </summary>
        public CategoryFileInfo(
          string imageName,
          string imageUri,
          string tmdbId,
          string _id,
          string _subtitle,
          int _type,
          string tmdbid,
          NtHelperRecord.Base_File_Info baseFileInfo,
          NtHelperRecord.Query_AlbumDetailInfo_RES.AlbumInfo albumInfo)
          : base(imageName, string.IsNullOrEmpty(imageUri) ? null : new Uri(imageUri), tmdbId, ImageFileSrcType.EmCategory, baseFileInfo, 0UL)
        {
            this.id = _id;
            this.subtitle = _subtitle;
            this.type = _type;
            this.tmdb_id = tmdbid;
            this.album_info = albumInfo;
        }

        public string id { get; set; }

        public string subtitle { get; set; }

        public int type { get; set; }

        public string tmdb_id { get; set; }

        /// <summary>
        /// The album details passed in, stored as given, with no null check.
        /// </summary>
        public NtHelperRecord.Query_AlbumDetailInfo_RES.AlbumInfo album_info { get; set; }

    }
}
