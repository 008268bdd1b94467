using CommunityToolkit.Mvvm.Input;
using Evtavo.Services;

namespace Evtavo.Views;

/// <summary>
/// The names and small steps of the Jellyfin detail page that its parts call: request header
/// names, item types, the failed-cover picture, the season menu command and the actor picture
/// load. Display texts that the code does not show are empty.
/// </summary>
public sealed partial class JellyfinVideoDetailPage
{
    private static class CommonIdentifier
    {
        public const string HEADER_AUTHORIZATION = "Authorization";
        public const string HEADER_X_EMBY_TOKEN = "X-Emby-Token";
        public const string HEADER_X_EMBY_TOKEN_PREFIX = "";
        public const string HEADER_X_EMBY_TOKEN_SUFFIX = "";
    }

    private static class Category
    {
        public static class Value
        {
            public const string TVSeries = "Series";
            public const string Movie = "Movie";
        }
    }

    private static class Data
    {
        public const string TranslateJellyfin = "";
        public const string TranslateStartAtZeroPoint = "";
        public const string TranslateStartPlayItemWithTimeSpan = "";
    }

    private static class VideoCoverHelper
    {
        public static readonly string FailedJellyfinCoverImagePath = Path.Combine(AppContext.BaseDirectory, "Assets", "image_unavailable_other.png");
    }

    /// <summary>A season picked in the season menu.</summary>
    [RelayCommand]
    private Task SetSeasonContextMenuItemSelect(int seasonIndex) => this.SetCurrentSeaon(seasonIndex);

    private sealed partial class ActorImageLoader
    {
        /// <summary>Shows the cached picture file on the actor's avatar; a failure is only logged.</summary>
        internal async void StartLoadImage()
        {
            try
            {
                var image = await App.AppImageCacheService.LoadBitmapImageFromFileAsync(this.actorName);
                if (image != null)
                {
                    this.owner.actor.ActorImageSource = image;
                }
            }
            catch (Exception ex)
            {
                LogService.Log($"Jellyfin actor picture failed: {ex.Message} {this.actorName}");
            }
        }
    }
}
