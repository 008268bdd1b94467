/*
 * Maps each view model's full type name to the page type that displays it, so navigation can ask
 * which page class goes with a view model key. The constructor registers every pair once, through
 * Configure, which keeps the mapping one-to-one: a repeated view model key or a repeated page type
 * throws ArgumentException, so the service cannot be constructed. GetPageType reads under the same
 * lock that Configure writes under.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.Services;
using Evtavo.ViewModels;
using Evtavo.Views;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Services;

public class PageService : IPageService
{
    /// <summary>
    /// Keys are view model FullName strings and values are page types. Both sides are unique, as
    /// enforced in Configure.
    /// </summary>
    private readonly Dictionary<string, Type> _pages = new();

    /// <summary>
    /// A duplicate in this list surfaces as an ArgumentException from the constructor, not at
    /// lookup time.
    /// </summary>
    public PageService()
    {
        Configure<ShellViewModel, ShellPage>();
        Configure<HomeViewModel, HomePage>();
        Configure<RecentPlayViewModel, RecentPlayPage>();
        Configure<FilmViewModel, FilmPage>();
        Configure<TVShowViewModel, TVShowPage>();
        Configure<AnineViewModel, AninePage>();
        Configure<CustomizeViewModel, CustomizePage>();
        Configure<FavoriteViewModel, FavoritePage>();
        Configure<DocumentaryViewModel, DocumentaryPage>();
        Configure<MusicViewModel, MusicPage>();
        Configure<SecondaryViewModel, SecondaryPage>();
        Configure<EmbyMediaSimplifiedViewModel, EmbyMediaSimplifiedPage>();
        Configure<JellyfinMediaSimplifiedViewModel, JellyfinMediaSimplifiedPage>();
        Configure<FnosMediaSimplifiedViewModel, FnosMediaSimplifiedPage>();
        Configure<ZspaceMediaSimplifiedViewModel, ZspaceMediaSimplifiedPage>();
        Configure<EmbyMediaDetailViewModel, EmbyMediaDetailPage>();
        Configure<FilmCategoryViewModel, FilmCategoryPage>();
        Configure<OthersViewModel, OthersPage>();
        Configure<UnLoggedViewModel, UnLoggedPage>();
        Configure<FeedbackViewModel, FeedbackPage>();
        Configure<LackResViewModel, LackResPage>();
        Configure<NetWorkUnConnectedViewModel, NetWorkUnConnectedPage>();
        Configure<ZspaceAuthFailureViewModel, ZspaceAuthFailurePage>();
        Configure<LoadDataErrorViewModel, LoadDataErrorPage>();
        Configure<OtherVideoDetailViewModel, OtherVideoDetailPage>();
        Configure<FilmVideoDetailViewModel, FilmVideoDetailPage>();
        Configure<TVSeriesVideoDetailViewModel, TVSeriesVideoDetailPage>();
        Configure<EmbyVideoDetailViewModel, EmbyVideoDetailPage>();
        Configure<JellyfinVideoDetailViewModel, JellyfinVideoDetailPage>();
        Configure<FnosVideoDetailViewModel, FnosVideoDetailPage>();
        Configure<ZspaceVideoDetailViewModel, ZspaceVideoDetailPage>();
        Configure<SettingsViewModel, SettingsPage>();
        Configure<SearchVideoViewModel, SearchVideoPage>();
        Configure<TVSeriesViewModel, TVSeriesPage>();
        Configure<EmbyItemListViewModel, EmbyItemListPage>();
        Configure<JellyfinItemListViewModel, JellyfinItemListPage>();
        Configure<FnosItemListViewModel, FnosItemListPage>();
        Configure<ZspaceItemListViewModel, ZspaceItemListPage>();
        Configure<BlankViewModel, BlankPage>();
        Configure<UserGuideViewModel, UserGuidePage>();
        Configure<PlayerPageViewModel, PlayerPage>();
    }

    public Type GetPageType(string key)
    {
        Type? pageType;
        // Uses the same lock object as Configure, so a lookup never reads the dictionary while it
        // is being added to.
        lock (_pages)
        {
            // For an unknown key TryGetValue leaves pageType null, and that null is what the
            // method returns.
            _pages.TryGetValue(key, out pageType);
        }

        return pageType;
    }

    private void Configure<TViewModel, TPage>()
        where TViewModel : ObservableObject
        where TPage : Page
    {
        lock (_pages)
        {
            // The key is the namespace-qualified FullName, so callers must look up with the same
            // full name and not the short class name.
            var key = typeof(TViewModel).FullName!;
            if (_pages.ContainsKey(key))
            {
                throw new ArgumentException($"The key {key} is already configured in PageService");
            }

            var type = typeof(TPage);
            // ContainsValue scans every entry. This check stops one page type from being reachable
            // through two different view model keys.
            if (_pages.ContainsValue(type))
            {
                // The message names the key that already owns this page type, found by the same
                // linear search.
                throw new ArgumentException($"This type is already configured with key {_pages.First(p => p.Value == type).Key}");
            }

            _pages.Add(key, type);
        }
    }
}
