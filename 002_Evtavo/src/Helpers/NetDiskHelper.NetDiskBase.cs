using Evtavo.Services;
using Evtavo.ViewModels;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    /// <summary>
    /// A drive or media server that can play a file: it names the account, lists the quality
    /// levels of a file and builds the player's item. The default item is built from the quality
    /// levels; providers that play one stream override CreateMediaViewModelAsync.
    /// </summary>
    public abstract class NetDiskBase
    {
        public virtual string GetNetDiskShowName() => string.Empty;

        public virtual string GetVideoOriginalPlatformForDataReport() => string.Empty;

        public virtual bool IsStrmPlayback(PlayRelatedInfo playRelatedInfo) => false;

        public virtual Task<string> GetNetDiskUserNameAsync(string userId) => Task.FromResult(userId);

        public virtual Task<string> GetNetDiskUserName(string userId) => GetNetDiskUserNameAsync(userId);

        public virtual Task<(bool, string, List<ResolutionsInfo>)> GetResolutionsAsync(PlayRelatedInfo playRelatedInfo)
            => Task.FromResult((false, string.Empty, (List<ResolutionsInfo>)null));

        public virtual async Task<(bool, string, MediaViewModel)> CreateMediaViewModelAsync(PlayRelatedInfo playRelatedInfo)
        {
            var (hasResolutions, message, resolutions) = await GetResolutionsAsync(playRelatedInfo);
            var (created, result, model) = await ResolveResolutionsAsync(this, playRelatedInfo, hasResolutions, resolutions);
            return (created, created ? result : message, model);
        }

        public virtual void SetMediaViewModelOptions(MediaViewModel model)
        {
        }
    }

    /// <summary>Drive users whose token is being refreshed; a second refresh of the same user is refused meanwhile.</summary>
    private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, byte> SeenKeys = new();

    /// <summary>Setting-key suffixes of the remembered quality of a file and of the last episode of a collection.</summary>
    private static class SettingKeys
    {
        public const string playRes = "playRes";
        public const string lastEpisodePlayRes = "lastEpisodePlayRes";
    }

    /// <summary>Time limit of one request to a drive, in seconds.</summary>
    private const int RequestTimeoutSeconds = 10;

    /// <summary>
    /// How a listed file's name fits the video's name: null when it is no subtitle file (its
    /// extension is not one of the external subtitle extensions, or no name is left without it);
    /// otherwise ExactName for the same name, PrefixName for a name that starts with the video's,
    /// and Other for the rest, which the server ranks later. Names are compared ignoring case in
    /// the current culture.
    /// </summary>
    private static PlayRelatedInfo.ExternalSubtitle.MatchLevel? GradeSubtitleName(string? fileName, string videoName)
    {
        string baseName = System.IO.Path.GetFileNameWithoutExtension(fileName ?? string.Empty);
        string extension = System.IO.Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant();
        if (string.IsNullOrEmpty(baseName) || !SubtitleExtensionsClassification.External_InternationalLanguageSubtitleExtensions.Contains(extension))
            return null;
        return baseName.Equals(videoName, StringComparison.CurrentCultureIgnoreCase) ? PlayRelatedInfo.ExternalSubtitle.MatchLevel.ExactName
            : baseName.StartsWith(videoName, StringComparison.CurrentCultureIgnoreCase) ? PlayRelatedInfo.ExternalSubtitle.MatchLevel.PrefixName
            : PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other;
    }

    /// <summary>
    /// Asks the server to rank the subtitle files that match the video's name neither exactly nor
    /// by prefix, by their path beside the video: the best becomes ServerBest, the others it lists
    /// ServerList, and the rest are dropped. A failed answer drops them all.
    /// </summary>
    private static async Task RankSubtitlesByServerAsync<T>(List<T> candidates, string videoPath, PlayRelatedInfo playInfo,
        Func<T, string> fileName, Func<T, PlayRelatedInfo.ExternalSubtitle.MatchLevel> getLevel,
        Action<T, PlayRelatedInfo.ExternalSubtitle.MatchLevel> setLevel, Func<T, string?>? downloadUrl = null)
    {
        const PlayRelatedInfo.ExternalSubtitle.MatchLevel other = PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other;
        var others = candidates.Where(candidate => getLevel(candidate) == other).ToList();
        if (others.Count == 0)
            return;
        try
        {
            var slash = videoPath.LastIndexOf('/');
            var folder = slash >= 0 ? videoPath.Substring(0, slash) : string.Empty;
            string BuildPath(T candidate) => string.IsNullOrEmpty(folder) ? fileName(candidate) : folder + "/" + fileName(candidate);
            var byPath = new Dictionary<string, T>();
            foreach (var candidate in others)
                byPath.TryAdd(BuildPath(candidate), candidate);
            var result = await NtHelper.Query_SubtitleMatch(new SubtitleMatch_REQ
            {
                video_path = videoPath,
                media_type = (int)playInfo.MediaType,
                tmdb_id = string.IsNullOrEmpty(playInfo.TmdbId) ? null : playInfo.TmdbId,
                season_index = playInfo.SeasonIndex <= 0 ? null : playInfo.SeasonIndex,
                episode_index = playInfo.EpisodeIndex <= 0 ? null : playInfo.EpisodeIndex,
                subtitle_path_list = others.Select(candidate => new SubtitleMatchFileItem { file_path = BuildPath(candidate), download_url = downloadUrl?.Invoke(candidate) }).ToList()
            });
            if (result?.code == 0 && result.data != null)
            {
                var bestPath = result.data.best_match?.file_path;
                if (!string.IsNullOrEmpty(bestPath) && byPath.TryGetValue(bestPath, out var best))
                    setLevel(best, PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerBest);
                foreach (var listed in result.data.match_list ?? Enumerable.Empty<SubtitleMatchFileResult>())
                {
                    if (!string.IsNullOrEmpty(listed.file_path) && listed.file_path != bestPath
                        && byPath.TryGetValue(listed.file_path, out var candidate) && getLevel(candidate) == other)
                        setLevel(candidate, PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerList);
                }
            }
            else
            {
                LogService.Log($"Subtitle match failed: code={result?.code} message={result?.message} count={others.Count}");
            }
        }
        catch (Exception ex)
        {
            LogService.Log("Subtitle match: " + ex.Message);
        }
        candidates.RemoveAll(candidate => getLevel(candidate) == other);
    }

    /// <summary>The provider of each drive type, keyed by Drive_Path_Info.drive_type.</summary>
    private static readonly Dictionary<string, Lazy<NetDiskBase>> Providers = new(StringComparer.OrdinalIgnoreCase)
    {
        ["baidu"] = new(() => new BaiduApiClient()),
        ["ali"] = new(() => new NetDiskMediaProvider()),
        ["webdav"] = new(() => new NetDiskService()),
        ["smb"] = new(() => new NetDiskSubtitleProvider()),
        ["local"] = new(() => new EmptyNetDiskProvider()),
        ["m139"] = new(() => new NetDiskPlayPreparer()),
        ["m189"] = new(() => new M189DiskProvider()),
        ["m115"] = new(() => new NetDiskClient()),
        ["m123"] = new(() => new AsyncOperations()),
        ["guangya"] = new(() => new DriveSubtitleProvider()),
        ["wopan"] = new(() => new PlayInfoResolver()),
        [ZspaceNetDisk.DriveType] = new(() => new ZspaceNetDisk()),
        ["emby"] = new(() => new EmbyNetDisk()),
        ["jellyfin"] = new(() => new JellyfinNetDisk()),
        [DriveType.Fnos] = new(() => new FnosNetDisk()),
    };

    private static NtHelperRecord.GetDriveAllTokens_RES? _driveTokens;

    /// <summary>
    /// The tokens of every drive and server account. A good answer is kept until
    /// ClearAllCredentialsInfo; without the network the last saved answer is used.
    /// </summary>
    public static async Task<NtHelperRecord.GetDriveAllTokens_RES?> GetDriveTokensAsync()
    {
        var cached = _driveTokens;
        if (cached?.code == 0 && cached.data != null)
            return cached;
        var result = await NtHelper.Query_DriveAllTokens() ?? NtHelper.Query_DriveAllTokensFromCache();
        if (result?.code == 0 && result.data != null)
            _driveTokens = result;
        return result;
    }

    public static void ClearAllCredentialsInfo() => _driveTokens = null;

    public static async Task<string> GetNetDiskUserName(string driveType, string userId)
    {
        if (driveType == null || !Providers.TryGetValue(driveType, out var provider))
            return string.Empty;
        return await provider.Value.GetNetDiskUserName(userId);
    }

    public static string GetNetDiskShowName(string driveType)
    {
        if (driveType == null || !Providers.TryGetValue(driveType, out var provider))
            return string.Empty;
        return provider.Value.GetNetDiskShowName();
    }

    /// <summary>The platform name of a drive type that the data reports carry.</summary>
    public static string GetNetDiskVideoOriginalPlatformForShence(string driveType)
    {
        if (driveType == null || !Providers.TryGetValue(driveType, out var provider))
            return string.Empty;
        return provider.Value.GetVideoOriginalPlatformForDataReport();
    }

    /// <summary>Builds the player's item for a file through the provider of its drive; null when it can't be played.</summary>
    public static async Task<MediaViewModel?> CreateNewMediaViewModel(PlayRelatedInfo playRelatedInfo)
    {
        var driveType = playRelatedInfo?.Base_File_Info?.drive_path_info?.drive_type;
        if (driveType == null || !Providers.TryGetValue(driveType, out var provider))
        {
            LogService.Log($"CreateNewMediaViewModel: no provider for drive type '{driveType}'");
            return null;
        }
        bool success;
        string message;
        MediaViewModel model;
        try
        {
            (success, message, model) = await provider.Value.CreateMediaViewModelAsync(playRelatedInfo);
        }
        catch (Exception ex)
        {
            (success, message, model) = (false, ex.Message, null);
        }
        if (!success || model == null)
        {
            LogService.Log($"CreateNewMediaViewModel: {driveType} failed: {message}");
            return null;
        }
        return model;
    }
}
