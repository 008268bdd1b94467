/*
 * On navigation the page stores the parameter and, for an Emby item, builds a load context whose
 * LoadDataAsync runs the first load and also serves as the view model's refresh handler.
 * ValidateImageAsync reads the detail with the credential's token, which it also keeps as the
 * X-Emby-Token header for every picture request that follows. The people become actor entries,
 * each avatar reaching its updater either through the cache call's callback or from a path
 * returned at once. A series then reads its seasons and next-up episode, while a film starts its
 * backdrop and shows its own file. The two static loaders hand the cache service callbacks, so a
 * picture can still be applied after the cache call has returned.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Resources;
using static Evtavo.Helpers.EmbyRecord;

namespace Evtavo.Views;

/// <summary>
/// The loading steps of the Emby detail page that its other parts call: taking the item on
/// navigation, reading the detail, cast, seasons and resume point from the server, and caching
/// the backdrop and episode pictures.
/// </summary>
public sealed partial class EmbyVideoDetailPage
{
    /// <summary>The season-name patterns of the season menu; hidden texts, empty here.</summary>
    private static class CommonStrings
    {
        public static string RegexFormatMatchSesaonResult() => string.Empty;
        public static string RegexMatchSesaonResult() => string.Empty;
        public static string RegexFormatMatchSesaonReferenceText() => string.Empty;
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // The parameter is kept whatever its type; the early return below leaves the rest of the
        // page unloaded when it is not an Emby item.
        this.navigationParameter = e.Parameter;
        if (e.Parameter is not EmbyImageFileInfo imageFile)
        {
            return;
        }

        // One context per navigation: its LoadDataAsync and UpdatePlaybackProgress are bound to
        // this image file, so the refresh and progress handlers act on the item navigated to.
        var context = new NavigationLoadContext { Page = this, ImageFile = imageFile };
        this.ViewModel.VideoTitle = MediaTitleBuilder.BuildEmbyDetailHeader(imageFile.ImageName);
        // Holding the exact delegate in a field lets this context's handler be removed with -=
        // later; a delegate built from another context would not match it.
        this.refreshPageHandler = context.LoadDataAsync;
        this.ViewModel.RefreshPageHandler += this.refreshPageHandler;
        this.updateEpisodeProgressHandler = context.UpdatePlaybackProgress;
        this.ViewModel.UpdateEpisodeTimeProgressHandler += this.updateEpisodeProgressHandler;
        // Called without await, so OnNavigatedTo finishes before the server answers.
        context.LoadDataAsync();
    }

    /// <summary>
    /// Reads the item's detail and fills the page: a film gets its backdrop, file and progress, a
    /// series its seasons, which open at the server's next-up episode. False when the server
    /// gives no detail.
    /// </summary>
    private async Task<bool> ValidateImageAsync(EmbyImageFileInfo imageFile)
    {
        this.imageFileInfo = imageFile;
        var credential = imageFile.EmbyRelatedInfo!.Credential;
        // Rebuilt on each call and reused by every avatar and backdrop request below.
        this.lookupMap = new Dictionary<string, string> { ["X-Emby-Token"] = credential.token };
        this.ViewModel.IsShowLoadingProgress = true;
        // The finally block clears the loading flag on every exit, including the early false
        // returns and any exception from the server calls.
        try
        {
            var detail = await NetDiskHelper.EmbyNetDisk.GetMediaItemDetailInfo(credential, imageFile.Base_File_Info.id, false);
            if (detail == null)
            {
                LogService.Log($"Emby detail missing: {imageFile.Base_File_Info.id}");
                // The toast and the jump to the network error page happen only while this page is
                // still current, so a load that ends after the user has moved on only logs.
                if (this.IsCurrentNavigatePage())
                {
                    WeakReferenceMessenger.Default.Send(new UpdateToastMessage("FileNotFoundTips".GetLocalized(), 100, false));
                    ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName!,
                        new RelayCommand<object>(this.OnRetryGetVideoDetailInfo), false);
                }
                return false;
            }

            this.videoDetailInfo = detail;
            // Genres are joined with single spaces, e.g. Drama and Crime give "Drama Crime"; a
            // missing list gives an empty label.
            this.ViewModel.VideoCategoryLabel = detail.Genres == null ? string.Empty : string.Join(' ', detail.Genres);
            // One decimal in the current culture's format, e.g. 8.46 gives "8.5"; no rating gives
            // an empty string.
            this.ViewModel.VideoScore = detail.CommunityRating?.ToString("0.0") ?? string.Empty;
            // An unset date has zero ticks, so an item without a premiere date leaves VideoDate as
            // it was.
            if (detail.PremiereDate.Ticks > 0)
            {
                this.ViewModel.VideoDate = detail.PremiereDate.ToString(StringPool.GetDateFormat());
            }
            this.ViewModel.VideoDescription = detail.Overview;

            // The cast and its index are reset first, so a reload does not add a second cast onto
            // the first.
            this.GetActors().Clear();
            this.SetActorIndex(0);
            foreach (var person in detail.People ?? [])
            {
                var actor = new EmbyRelatedActorInfo { Name = person.Name, Identity = person.Role, IsDirectorRule = person.Type == "Director" };
                var updater = new ActorAvatarUpdater { Page = this, SourceActor = actor, NewActor = actor, insertAtStart = actor.IsDirectorRule };
                // The entry is applied before its avatar is known; the avatar path reaches the
                // updater later through EnqueueUpdate.
                updater.ApplyActorUpdate();
                var url = NetDiskHelper.EmbyNetDisk.GetEmbyPicUrl(credential, person.Id, ImageType.Primary, person.PrimaryImageTag, 185u, null);
                // Each avatar is awaited in turn, so a cast of n people costs n sequential cache
                // calls before the series or film part starts.
                var path = await App.AppImageCacheService.GetImageFileAsync(url, this.lookupMap,
                    ImageCacheService.ImageCacheType.EmActorHeadImageCache, true, false, updater.EnqueueUpdate, null);
                // Only a non-empty path returned by the call is applied here; otherwise the avatar
                // relies on the callback.
                if (!string.IsNullOrEmpty(path))
                {
                    updater.EnqueueUpdate(path);
                }
            }
            // The avatar row is hidden when the server lists no people.
            this.actorAvatarPanel.Visibility = this.GetActors().Count > 0 ? Visibility.Visible : Visibility.Collapsed;

            if (detail.Type == EmbyItemType.Series)
            {
                var (seasons, episodes) = await GetEmbyTvSeriesRelatedInfo(credential, detail.Id);
                // A series without seasons or episodes fails the load, but unlike a missing detail
                // it shows no toast and no error page.
                if (seasons == null || episodes == null)
                {
                    LogService.Log($"Emby seasons missing: {detail.Id}");
                    return false;
                }
                this.seasonInfo = seasons;
                this.EpisodeInfoList = episodes;
                // Both indices start at zero and move only when the server reports a next-up
                // episode.
                this.SetCurrentSeasonIndex(0);
                this.SetCurrentEpisodeIndex(0);
                var nextUp = await NetDiskHelper.EmbyNetDisk.GetEmbyTVSeriesNextUpInfoAsync(credential, detail.Id);
                if (nextUp?.Items?.Count > 0)
                {
                    // The next-up episode's season number counts from 1; its episode number is the target.
                    var season = Math.Max(nextUp.Items[0].ParentIndexNumber - 1, 0);
                    // Example: ParentIndexNumber 3 and IndexNumber 5 give season index 2 and
                    // episode index 5 when episodes has more than 2 entries, else season 0; a
                    // season number of 0 or less also gives 0.
                    this.SetCurrentSeasonIndex(season < episodes.Count ? season : 0);
                    this.SetCurrentEpisodeIndex(Math.Max(nextUp.Items[0].IndexNumber, 0));
                }
                // The menu is built from the next-up answer, which may be null at this point.
                new ImageCacheEntry { Page = this, SeasonInfo = nextUp }.BuildSeasonMenu();
                // Loads whatever season and episode the indices hold after the next-up step.
                await this.SwitchSeasonEpisodeSelectionAsync(this.GetCurrentSeasonIndex(), this.GetCurrentEpisodeIndex());
            }
            else
            {
                // A 1280-pixel backdrop URL, with a fallback URL for when the backdrop cannot be
                // cached.
                var (backdrop, fallback) = NetDiskHelper.EmbyNetDisk.GetEmbyPicUrlWithFallback(credential, imageFile.EmbyRelatedInfo.Item, ImageType.Backdrop, 1280u, null);
                // Not awaited, so the file and progress show without waiting for the picture.
                _ = LoadDetailViewModelAsync(backdrop, fallback, this.lookupMap, this.ViewModel);
                this.seasonEpisodePanel.Visibility = Visibility.Collapsed;
                await this.UpdateSelectionEpisodeInfo(detail);
                // A film's total is its own running time, read after UpdateSelectionEpisodeInfo
                // has run.
                this.ViewModel.EpisodeTotalShow = this.ViewModel.VideoTimeSpan;
            }

            // Both size handlers are run by hand with null arguments so the episode and avatar
            // grids lay out for the new content without a resize.
            this.OnEpisodeGridSizeChanged(this, null!);
            this.OnActorAvatarGridSizeChanged(this, null!);
            return true;
        }
        finally
        {
            this.ViewModel.IsShowLoadingProgress = false;
        }
    }

    /// <summary>Caches the backdrop (or, failing that, the fallback picture) and shows it on the page.</summary>
    private static async Task LoadDetailViewModelAsync(string imageUrl, string fallbackUrl, IReadOnlyDictionary<string, string>? headers, EmbyVideoDetailViewModel model)
    {
        // The setter keeps the fallback URL and headers for its callbacks; a path returned at once
        // is set as BackgroundImage and applied directly.
        var setter = new BackgroundImageSetter { Model = model, ImageHeaders = headers!, ImagePath = fallbackUrl };
        var path = await App.AppImageCacheService.GetImageFileAsync(imageUrl, headers,
            ImageCacheService.ImageCacheType.EmTVFilmCoverImageCache, true, false, setter.QueueBackground, setter.ApplyBackgroundIfAny);
        if (!string.IsNullOrEmpty(path))
        {
            setter.BackgroundImage = path;
            setter.ApplyBackgroundImage();
        }
    }

    /// <summary>Caches an episode picture (or the fallback) and shows it on its tile.</summary>
    private static async Task LoadSeasonEpisodeAsync(string imageUrl, string fallbackUrl, IReadOnlyDictionary<string, string>? headers, EmbySeasonEpisodeInfo episode)
    {
        // Same pattern as the backdrop: the loader keeps the fallback URL, and a path returned at
        // once is stored and shown straight away.
        var loader = new EpisodeImageLoader { Episode = episode, ImageHeaders = headers!, ImagePath = fallbackUrl };
        var path = await App.AppImageCacheService.GetImageFileAsync(imageUrl, headers,
            ImageCacheService.ImageCacheType.EmSeasonEpisodeImageCache, true, false, loader.QueueEpisodeImage, loader.ApplyEpisodeImage);
        if (!string.IsNullOrEmpty(path))
        {
            loader.EpisodeImagePath = path;
            loader.LoadEpisodeImageAsync();
        }
    }

    /// <summary>A season picked in the season menu.</summary>
    [RelayCommand]
    private Task SetSeasonContextMenuItemSelect(int seasonIndex) => this.LoadSeasonAsync(seasonIndex);

    /// <summary>Shows the page's dialog.</summary>
    private async void OnAsyncActionClick(object sender, RoutedEventArgs e)
    {
        // A WinUI 3 dialog needs a XamlRoot before it can show; it is taken from this page on
        // every click.
        this.infoDialog.XamlRoot = this.XamlRoot;
        await ContentDialogHelper.ShowAsync(this.infoDialog, ContentDialogHelper.ConflictBehavior.ReturnNone, ContentDialogPlacement.Popup);
    }
}
