/*
 * Small holder classes carry a query or album together with a link back through HomeDataContext or
 * AlbumNavigationContext and their Owner chains, so each background task can reach the page's fill
 * method with its captured values. The two count classes add a recent-play count to the shared
 * RecentPlayList.
 */
using Evtavo.Helpers;
using Evtavo.ViewModels;

namespace Evtavo.Views;

/// <summary>
/// The background loaders that LoadHomeContentAsync starts for the server sections and the
/// server recent plays, each handing on to the page's own fill method.
/// </summary>
public sealed partial class HomePage
{
    private sealed partial class FnosRecentPlayContext
    {
        public QueryFnosRecentPlayInfo FnosQuery;
        public HomeDataContext Owner;
    }

    private sealed class EmbyRecentPlayContext
    {
        public QueryEmbyRecentPlayInfo EmbyQuery;
        public HomeDataContext Owner;

        /// <summary>
        /// Owner.Page.Owner.Owner climbs the context chain to the object whose
        /// FillEmbyRecentPlayAsync runs with the captured query.
        /// </summary>
        internal Task QueryEmbyRecentPlays() => Owner.Page.Owner.Owner.FillEmbyRecentPlayAsync(EmbyQuery);
    }

    private sealed class JellyfinRecentPlayContext
    {
        public QueryJellyfinRecentPlayInfo JellyfinQuery;
        public HomeDataContext Owner;

        internal Task QueryJellyfinRecentPlays() => Owner.Page.Owner.Owner.FillJellyfinRecentPlayAsync(JellyfinQuery);
    }

    private sealed class RecentPlayCountEmbyUpdate
    {
        public HomeDataContext Owner;
        public int Count;

        /// <summary>
        /// Both count classes do the same addition; each captures the count as it stood when the
        /// holder was filled.
        /// </summary>
        internal void AddRecentPlayCountFor() => Owner.RecentPlayList.AddRecentPlayCount(Count);
    }

    private sealed class RecentPlayCountUpdate
    {
        public HomeDataContext Owner;
        public int Count;

        internal void AddRecentPlayCount() => Owner.RecentPlayList.AddRecentPlayCount(Count);
    }

    private sealed partial class AlbumPlaceholderLoader
    {
        /// <summary>
        /// Every album section gets the same IsLoading value and Fnos configuration task from the
        /// shared context.
        /// </summary>
        internal Task LoadAsync() => Page.Owner.Owner.UpdateFnosMediaListSectionAsync(Album, Index, PlaceholderSection, Page.Owner.IsLoading, Page.Owner.FnosConfigTask);
    }

    private sealed class ZspaceSectionLoader
    {
        public NtHelperRecord.Query_AlbumsList_RES.AlbumInfo Album;
        public PlaceholderSectionViewModel Placeholder;
        public int Index;
        public AlbumNavigationContext Owner;

        /// <summary>
        /// Like the Fnos loader, each Zspace section gets the shared loading flag and configuration
        /// task along with its own album, index and placeholder.
        /// </summary>
        internal Task LoadZspaceSectionAsync() => Owner.Owner.Owner.FillZspaceLatestSectionAsync(Album, Index, Placeholder, Owner.Owner.IsLoading, Owner.Owner.ZspaceConfigTask);
    }
}
