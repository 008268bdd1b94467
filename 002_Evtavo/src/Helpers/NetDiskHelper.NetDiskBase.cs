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

    /// <summary>Time limit of one request to a drive, in seconds.</summary>
    private const int RequestTimeoutSeconds = 10;

    /// <summary>The provider of each drive type, keyed by Drive_Path_Info.drive_type.</summary>
    private static readonly Dictionary<string, Lazy<NetDiskBase>> Providers = new(StringComparer.OrdinalIgnoreCase)
    {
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
        var (success, message, model) = await provider.Value.CreateMediaViewModelAsync(playRelatedInfo);
        if (!success || model == null)
        {
            LogService.Log($"CreateNewMediaViewModel: {driveType} failed: {message}");
            return null;
        }
        return model;
    }
}
