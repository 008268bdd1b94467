/*
 * Loads per-user exclude lists for four kinds of media-server credentials, routes a chosen album
 * to the matching secondary page, and holds small state objects used by HomePage. Each loader maps
 * its credential list through ItemFilters.Shared into tasks, awaits them all at once, keeps only
 * results that have excludes and builds a dictionary keyed by user id. AlbumNavigationContext and
 * PlaceholderAlbumContext reach the HomePage through CredentialsLoaders.Owner, so their Owner or
 * Context fields must be set before their methods run.
 */
using System.ComponentModel;

using Evtavo.Helpers;
using Evtavo.ViewModels;

using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Controls;

using Resources;

namespace Evtavo.Views;

public sealed partial class HomePage : Page, INotifyPropertyChanged
{
    private sealed partial class CredentialsLoaders
    {
        /// <summary>
        /// Runs one exclude lookup per Emby credential and merges the results into a map from user
        /// id to exclude list; credentials without excludes are left out of the map.
        /// </summary>
        internal async Task<Dictionary<string, List<string>>> LoadEmbyConfigs()
        {
            // A null credential list is treated as empty, so the method then returns an empty
            // dictionary rather than throwing.
            var tasks = (EmbyCredentialList ?? Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials>())
                .Select(ItemFilters.Shared.LoadEmbyConfigExcludes);

            // All lookups run concurrently, and the results array keeps the credential order; if
            // any lookup faults, this await rethrows and no dictionary is built.
            var results = await Task.WhenAll(tasks);

            // ToDictionary throws an ArgumentException if two kept results share a user id, so
            // each user id may appear only once among results that have excludes.
            return results
                .Where(ItemFilters.Shared.HasExcludes)
                .ToDictionary(
                    ItemFilters.Shared.GetUserId,
                    ItemFilters.Shared.GetExcludes
                );
        }

        /// <summary>
        /// Same null handling, concurrency and duplicate-key rules as the Emby loader, using the
        /// Jellyfin filter, key and value selectors.
        /// </summary>
        internal async Task<Dictionary<string, List<string>>> LoadJellyfinConfigs()
        {
            var tasks = (JellyfinCredentialList ?? Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials>())
                .Select(ItemFilters.Shared.LoadJellyfinConfigExcludes);

            var results = await Task.WhenAll(tasks);

            return results
                .Where(ItemFilters.Shared.HasJellyfinExcludes)
                .ToDictionary(
                    ItemFilters.Shared.GetJellyfinUserId,
                    ItemFilters.Shared.GetJellyfinExcludes
                );
        }

        /// <summary>
        /// Same pattern for fnOS credentials, with its own selectors from ItemFilters.Shared.
        /// </summary>
        internal async Task<Dictionary<string, List<string>>> LoadFnosConfigs()
        {
            var tasks = (FnosCredentialList ?? Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials>())
                .Select(ItemFilters.Shared.LoadFnosConfigExcludes);

            var results = await Task.WhenAll(tasks);

            return results
                .Where(ItemFilters.Shared.HasFnosExcludes)
                .ToDictionary(
                    ItemFilters.Shared.GetFnosUserId,
                    ItemFilters.Shared.GetFnosExcludes
                );
        }

        /// <summary>
        /// Same pattern for Zspace credentials, with its own selectors from ItemFilters.Shared.
        /// </summary>
        internal async Task<Dictionary<string, List<string>>> LoadZspaceConfigs()
        {
            var tasks = (ZspaceCredentialList ?? Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials>())
                .Select(ItemFilters.Shared.LoadZspaceConfigExcludes);

            var results = await Task.WhenAll(tasks);

            return results
                .Where(ItemFilters.Shared.HasZspaceExcludes)
                .ToDictionary(
                    ItemFilters.Shared.GetZspaceUserId,
                    ItemFilters.Shared.GetZspaceExcludes
                );
        }
    }

    /// <summary>
    /// Carries the clicked album's id, section key and details, plus the loader whose Owner is the
    /// HomePage used as the navigation source.
    /// </summary>
    private sealed class AlbumNavigationContext
    {
        public NtHelperRecord.Query_AlbumDetailInfo_RES.General_albums AlbumDetail;
        public string AlbumId;
        public string SectionKey;
        public CredentialsLoaders Owner;

        /// <summary>
        /// Matches with ordinal string equality; the three methods below perform the identical
        /// test.
        /// </summary>
        internal bool IsAlbumIdMatch(NtHelperRecord.Query_AlbumsList_RES.AlbumInfo album)
        {
            return album.album_id == AlbumId;
        }

        internal bool IsAlbumIdMatchAlt(NtHelperRecord.Query_AlbumsList_RES.AlbumInfo album)
        {
            return album.album_id == AlbumId;
        }

        internal bool IsAlbumIdMatchB(NtHelperRecord.Query_AlbumsList_RES.AlbumInfo album)
        {
            return album.album_id == AlbumId;
        }

        internal bool IsAlbumIdMatchC(NtHelperRecord.Query_AlbumsList_RES.AlbumInfo album)
        {
            return album.album_id == AlbumId;
        }

        /// <summary>
        /// A local-library section picks one of six category pages by album id and passes no
        /// parameter; the favorite section and every other section pass AlbumDetail. Each branch
        /// first raises the matching refresh flag on GlobalSetting, then navigates.
        /// </summary>
        internal void NavigateToSectionPage()
        {
            HomePage page = Owner.Owner;

            // string.Compare is culture-sensitive, and two null strings compare as equal here.
            if (string.Compare(SectionKey, StringPool.GetLocalLibraryKey()) == 0)
            {
                // If a local-library album id matches none of the six category ids, no flag is set
                // and no navigation happens.
                if (string.Compare(AlbumId, StringPool.GetFilmAlbumId()) == 0)
                {
                    GlobalSetting.Instance._bFilmPageResourceNeedRefresh = true;
                    ShellPage.ShellNavigateToPage(page, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(FilmViewModel).FullName, null), false);
                }
                else if (string.Compare(AlbumId, StringPool.GetTVSeriesAlbumId()) == 0)
                {
                    GlobalSetting.Instance._bTVSeriesPageResourceNeedRefresh = true;
                    ShellPage.ShellNavigateToPage(page, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(TVSeriesViewModel).FullName, null), false);
                }
                else if (string.Compare(AlbumId, StringPool.GetMusicAlbumId()) == 0)
                {
                    GlobalSetting.Instance._bMusicPageResourceNeedRefresh = true;
                    ShellPage.ShellNavigateToPage(page, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(MusicViewModel).FullName, null), false);
                }
                else if (string.Compare(AlbumId, StringPool.GetAnimeAlbumId()) == 0)
                {
                    GlobalSetting.Instance._bAninePageResourceNeedRefresh = true;
                    ShellPage.ShellNavigateToPage(page, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(AnineViewModel).FullName, null), false);
                }
                else if (string.Compare(AlbumId, StringPool.GetTVShowAlbumId()) == 0)
                {
                    GlobalSetting.Instance._bTVShowPageResourceNeedRefresh = true;
                    ShellPage.ShellNavigateToPage(page, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(TVShowViewModel).FullName, null), false);
                }
                else if (string.Compare(AlbumId, StringPool.GetDocumentaryAlbumId()) == 0)
                {
                    GlobalSetting.Instance._bDocumentaryPageResourceNeedRefresh = true;
                    ShellPage.ShellNavigateToPage(page, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(DocumentaryViewModel).FullName, null), false);
                }
            }
            else if (string.Compare(SectionKey, StringPool.GetFavoriteKey()) == 0)
            {
                GlobalSetting.Instance._bFavoritePageResourceNeedRefresh = true;
                ShellPage.ShellNavigateToPage(page, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(FavoriteViewModel).FullName, AlbumDetail), false);
            }
            else
            {
                GlobalSetting.Instance._bCustomizePageResourceNeedRefresh = true;
                ShellPage.ShellNavigateToPage(page, typeof(SecondaryViewModel).FullName, new SecondaryParam(typeof(CustomizeViewModel).FullName, AlbumDetail), false);
            }

            // Runs after every branch, including the case where nothing navigated, and passes a
            // null event argument.
            page.OnHyperlinkPointerExited(page, null);
        }
    }

    /// <summary>
    /// Holds a play count together with the HomePage data context that receives it.
    /// </summary>
    private sealed class ZspaceRecentPlayCount
    {
        public int PlayCount;
        public HomeDataContext Target;

        internal void AddRecentPlayCount()
        {
            // Forwards the stored count to the target's recent-play list; Target must be set
            // first.
            Target.RecentPlayList.AddRecentPlayCount(PlayCount);
        }
    }

    private sealed partial class PlaceholderAlbumContext
    {
        public NtHelperRecord.Query_AlbumsList_RES.AlbumInfo Album;
        public PlaceholderSectionViewModel Section;
        public int Index;
        public AlbumNavigationContext Context;
        public DispatcherQueueHandler RemoveHandler;

        /// <summary>
        /// Removes this placeholder's section from the HomePage view model, reached through Context
        /// and then its Owner's Owner; Removing a section that is no longer in the list has no
        /// effect.
        /// </summary>
        internal void RemoveSectionFromPanel()
        {
            Context.Owner.Owner.ViewModel.SectionPanelList.Remove(Section);
        }
    }
}
