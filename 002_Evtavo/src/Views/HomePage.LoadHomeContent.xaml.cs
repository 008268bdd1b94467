/*
 * Builds the home page's section list from an album list, either from local cache only
 * (bCachedMode) or online, while four media-server credential lists are fetched in parallel. The
 * album list is checked first; any failure returns false, and online it may also log the user out
 * or navigate to an error page. Valid albums are processed in batches: detail info is fetched for
 * each batch, and each returned album becomes a section view model appended to the ViewModel's
 * SectionPanelList in order. Some section kinds fill their cards at once; others add a placeholder
 * section and start a background loader tied to refreshCancellation, which each call cancels and
 * replaces. One shared loaders object carries credentials and config tasks to those loaders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml.Controls;
using Resources;


namespace Evtavo.Views
{
    public sealed partial class HomePage : Page, global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true only when the album list passed every check and the batch loop ran to the
        /// end; it still returns true if every batch's detail query failed, since those failures
        /// are only logged. bSwitchCollection suppresses the error-page navigation for network and
        /// data errors, but not for the logout path on code 10011.
        /// </summary>
        private async global::System.Threading.Tasks.Task<bool> LoadHomeContentAsync(bool bCachedMode, bool bSwitchCollection)
        {
            // One loaders instance is shared by every section built in this call: album contexts
            // get it as Owner, and the recent-play section calls back into it through
            // SetRecentItemShowNum.
            CredentialsLoaders loaders = new CredentialsLoaders();
            loaders.Owner = this;
            loaders.IsLoading = bCachedMode;
            // Credential info is cleared before the four fetches below start, so nothing left over
            // from an earlier load can be mixed with the new lists.
            NetDiskHelper.ClearAllCredentialsInfo();
            // Both error flags are reset on every call, so a later success clears an error page
            // state left by an earlier failure.
            this.ViewModel.IsNetWorkUnConnected = false;
            this.ViewModel.IsDataLoadError = false;
            // All four credential fetches start here without an await, so they run concurrently
            // with each other and, online, with the album list query.
            var embyCredentialsTask = NetDiskHelper.GetEmbyCredentialsAsync();
            var jellyfinCredentialsTask = NetDiskHelper.GetJellyfinCredentialsAsync();
            var fnosCredentialsTask = NetDiskHelper.GetFnosCredentialsAsync();
            var zspaceCredentialsTask = NetDiskHelper.GetZspaceCredentialsAsync();
            global::Evtavo.Helpers.NtHelperRecord.Query_AlbumsList_RES query_AlbumsList_RES;
            if (bCachedMode)
            {
                // In cached mode the album list is read synchronously from cache, but only after
                // all credential tasks have finished, so the Result reads below never block.
                await Task.WhenAll(new Task[] { embyCredentialsTask, jellyfinCredentialsTask, fnosCredentialsTask, zspaceCredentialsTask });
                query_AlbumsList_RES = NtHelper.Query_AlbumsListFromCache();
            }
            else
            {
                // The online query returns a tuple and only Item2 is used as the album list; Item1
                // is ignored here.
                var albumsListTask = NtHelper.Query_AlbumsListCached();
                await Task.WhenAll(new Task[] { embyCredentialsTask, jellyfinCredentialsTask, fnosCredentialsTask, zspaceCredentialsTask, albumsListTask });
                // Task.WhenAll has already completed albumsListTask, so reading Result here does not block.
                query_AlbumsList_RES = albumsListTask.Result.Item2;
            }
            // Each of these tasks has completed by this point in both branches, so Result returns
            // at once, or rethrows if the fetch faulted.
            loaders.EmbyCredentialList = embyCredentialsTask.Result;
            loaders.JellyfinCredentialList = jellyfinCredentialsTask.Result;
            loaders.FnosCredentialList = fnosCredentialsTask.Result;
            loaders.ZspaceCredentialList = zspaceCredentialsTask.Result;
            // The lifted comparison gives false when a list is null: a null list gives false, one
            // credential gives false, and two or more give true.
            this.ViewModel._bMultipleEmbyAccount = loaders.EmbyCredentialList?.Count > 1;
            this.ViewModel._bMultipleJellyfinAccount = loaders.JellyfinCredentialList?.Count > 1;
            this.ViewModel._bMultipleFnosAccount = loaders.FnosCredentialList?.Count > 1;
            this.ViewModel._bMultipleZspaceAccount = loaders.ZspaceCredentialList?.Count > 1;
            // In cached mode each of these four tasks is already completed with an empty
            // dictionary, so nothing runs in the background. Online, each loader runs on the
            // thread pool. The Emby loader goes to EmbyConfigTask, the Jellyfin loader to
            // JellyfinConfigTask, the Fnos loader to FnosConfigTask and the Zspace loader to
            // ZspaceConfigTask.
            loaders.EmbyConfigTask = (bCachedMode ? Task.FromResult<Dictionary<string, List<string>>>(new Dictionary<string, List<string>>()) : Task.Run<Dictionary<string, List<string>>>(new Func<Task<Dictionary<string, List<string>>>>(loaders.LoadEmbyConfigs)));
            loaders.JellyfinConfigTask = (bCachedMode ? Task.FromResult<Dictionary<string, List<string>>>(new Dictionary<string, List<string>>()) : Task.Run<Dictionary<string, List<string>>>(new Func<Task<Dictionary<string, List<string>>>>(loaders.LoadJellyfinConfigs)));
            loaders.FnosConfigTask = (bCachedMode ? Task.FromResult<Dictionary<string, List<string>>>(new Dictionary<string, List<string>>()) : Task.Run<Dictionary<string, List<string>>>(new Func<Task<Dictionary<string, List<string>>>>(loaders.LoadFnosConfigs)));
            loaders.ZspaceConfigTask = (bCachedMode ? Task.FromResult<Dictionary<string, List<string>>>(new Dictionary<string, List<string>>()) : Task.Run<Dictionary<string, List<string>>>(new Func<Task<Dictionary<string, List<string>>>>(loaders.LoadZspaceConfigs)));
            // The previous load's token is cancelled before any check below, so even a call that
            // returns false stops earlier background loaders from starting. Task.Run only uses the
            // token to skip delegates that have not begun yet; loaders already running are not
            // passed the token.
            this.refreshCancellation?.Cancel();
            this.refreshCancellation = new CancellationTokenSource();
            // The checks run in order: null list, then code 10011, then any other nonzero code or
            // a missing user_list, then an empty user_list. In cached mode the first three return
            // false with no logging or navigation, so the caller can fall back to an online load.
            if (query_AlbumsList_RES == null)
            {
                if (bCachedMode)
                {
                    return false;
                }
                LogService.Log(StringPool.wG(), StringPool.wg(), StringPool.NS(), 502);
                if (!bSwitchCollection)
                {
                    // The flag is set before navigating, and the RelayCommand passed along lets
                    // the error page call NavigateToHome to retry.
                    this.ViewModel.IsNetWorkUnConnected = true;
                    ShellPage.ShellNavigateToPage(this, typeof(NetWorkUnConnectedViewModel).FullName, new RelayCommand<object>(new Action<object>(this.NavigateToHome)), false);
                }
                return false;
            }
            if (query_AlbumsList_RES.code == 10011)
            {
                if (bCachedMode)
                {
                    return false;
                }
                LogService.Log(StringPool.wH(), StringPool.wg(), StringPool.NS(), 513);
                // Code 10011 clears the logged-in account and always navigates to the unlogged
                // page, whatever bSwitchCollection says.
                GlobalSetting.Instance.ExitLoginAccount();
                ShellPage.ShellNavigateToPage(this, typeof(UnLoggedViewModel).FullName, null, false);
                return false;
            }
            // This check also guards the dereferences of data.user_list further down, which use no
            // null-conditional operators.
            if (query_AlbumsList_RES.code != 0 || query_AlbumsList_RES.data?.user_list == null)
            {
                if (bCachedMode)
                {
                    return false;
                }
                LogService.Log(StringPool.wh(), StringPool.wg(), StringPool.NS(), 521);
                if (!bSwitchCollection)
                {
                    this.ViewModel.IsDataLoadError = true;
                    ShellPage.ShellNavigateToPage(this, typeof(LoadDataErrorViewModel).FullName, new RelayCommand<object>(new Action<object>(this.NavigateToHome)), false);
                }
                return false;
            }
            // An empty user_list is logged and returns false even in cached mode, and the existing
            // sections stay on screen because clearing happens only after this point.
            if (query_AlbumsList_RES.code == 0 && query_AlbumsList_RES.data.user_list.Count == 0)
            {
                LogService.Log(StringPool.wI(), StringPool.wg(), StringPool.NS(), 531);
                return false;
            }
            // Old sections are cleared only after the album list has passed every check, so a
            // failed load leaves the previous home content in place.
            this.ViewModel.RecentPlayListSectionViewModel = null;
            this.ViewModel.SectionPanelList.Clear();
            int count = query_AlbumsList_RES.data.user_list.Count;
            // The album list is split into batches of page_size. For example, with 12 albums and
            // page_size 5, the loop takes GetRange(0,5), GetRange(5,5) and then GetRange(10,2),
            // because num is capped at count - i.
            int page_size = NtHelper.GetAlbumsPageSize();
            int i = 0;
            while (i < count)
            {
                List<global::Evtavo.Helpers.NtHelperRecord.Query_Homepage_Album_Param> list = new List<global::Evtavo.Helpers.NtHelperRecord.Query_Homepage_Album_Param>();
                int num = Math.Min(page_size, count - i);
                foreach (global::Evtavo.Helpers.NtHelperRecord.Query_AlbumsList_RES.AlbumInfo albumInfo in query_AlbumsList_RES.data.user_list.GetRange(i, num))
                {
                    list.Add(new global::Evtavo.Helpers.NtHelperRecord.Query_Homepage_Album_Param
                    {
                        // Each request copies the album's identity and sort settings and asks for
                        // at most 25 items per album, whatever the batch size is.
                        album_id = albumInfo.album_id,
                        album_name = albumInfo.album_name,
                        album_type = albumInfo.album_type,
                        sort_type = albumInfo.sort_type,
                        is_ascending = albumInfo.is_ascending,
                        page_size = 25
                    });
                }
                global::Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES query_AlbumDetailInfo_RES;
                if (bCachedMode)
                {
                    query_AlbumDetailInfo_RES = NtHelper.Query_AlbumDetailInfoFromCache(list);
                }
                else
                {
                    ValueTuple<global::Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES, global::Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES> valueTuple = await NtHelper.Query_AlbumDetailInfoCached(list);
                    global::Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES cacheResult = valueTuple.Item1;
                    global::Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES remoteResult = valueTuple.Item2;
                    // The remote result wins if its code is 0; otherwise a cache result with code
                    // 0 is used; otherwise the remote result is kept, even if null. For example,
                    // remote code 5 and cache code 0 picks the cache, while remote code 5 and
                    // cache null keeps remote, which the next check then rejects.
                    query_AlbumDetailInfo_RES = ((remoteResult != null && remoteResult.code == 0) ? remoteResult : ((cacheResult != null && cacheResult.code == 0) ? cacheResult : remoteResult));
                }
                // A failed batch is only logged and its albums get no sections; the loop goes on
                // to the next batch.
                if (query_AlbumDetailInfo_RES == null || query_AlbumDetailInfo_RES?.code != 0 || query_AlbumDetailInfo_RES?.data?.general_albums == null)
                {
                    LogService.Log(StringPool.wi() + string.Format("{0}", query_AlbumDetailInfo_RES), StringPool.wg(), StringPool.NS(), 576);
                }
                else
                {
                    // Sections are appended in the order the detail response lists its albums,
                    // batch after batch, and that order is the order on the page.
                    foreach (global::Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES.General_albums generalAlbum in query_AlbumDetailInfo_RES.data.general_albums)
                    {
                        AlbumNavigationContext album = new AlbumNavigationContext();
                        album.Owner = loaders;
                        album.AlbumDetail = generalAlbum;
                        // SectionKey decides the branch below. string.Compare with two string
                        // arguments is a case-sensitive comparison using the current culture, and
                        // an unmatched key falls through to the plain video list section.
                        album.SectionKey = album.AlbumDetail.album_type;
                        album.AlbumId = album.AlbumDetail.album_id;
                        if (string.Compare(album.SectionKey, StringPool.wJ()) == 0)
                        {
                            HomeDataContext recent = new HomeDataContext();
                            recent.Page = album;
                            // The recent-play section is given the album's count, and it is stored
                            // as the ViewModel's RecentPlayListSectionViewModel as well as being
                            // added to the panel list.
                            recent.RecentPlayList = new RecentPlayListSectionViewModel(album.AlbumDetail.count);
                            recent.RecentPlayList.OnRecentItemOnlyShowNumChanged = new Action<int>(loaders.SetRecentItemShowNum);
                            this.ViewModel.SectionPanelList.Add(recent.RecentPlayList);
                            this.ViewModel.RecentPlayListSectionViewModel = recent.RecentPlayList;
                            foreach (global::Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES.AlbumInfo info in album.AlbumDetail.list)
                            {
                                // The file falls back from info.file to the first of info.files
                                // and then to an empty Base_File_Info. The poster falls back to
                                // poster_image_fallback when poster_image is null or empty, and
                                // the player title falls back to the item name, so the card never
                                // gets a null for these.
                                global::Evtavo.Helpers.NtHelperRecord.Base_File_Info file = info.file ?? info.files?.FirstOrDefault() ?? new global::Evtavo.Helpers.NtHelperRecord.Base_File_Info();
                                string poster = string.IsNullOrEmpty(info.poster_image) ? (info.poster_image_fallback ?? string.Empty) : info.poster_image;
                                recent.RecentPlayList.Images.Add(new RecentPlayImageFileInfo(info.name, poster, info.tmdb_id ?? string.Empty, file, info.media_id, (EmMediaType)info.media_type, info.update_time, info.collection_id, info.last_played?.season, info.last_played?.episode, !string.IsNullOrEmpty(info.player_title) ? info.player_title : info.name, null, null, null, null, null, null, null));
                            }
                            // Card widths are recomputed from the page's current width once all
                            // cards are added, so the layout matches the items just loaded.
                            recent.RecentPlayList.ForceRefreshCardWidth(this.ActualWidth);
                            // Server-side recent plays are queried online only, with one
                            // background query per credential in each of the four lists. Each
                            // query's page size depends on how many items the album already has:
                            // 40 items give 30 per page, while 10 items give 50.
                            if (!bCachedMode && loaders.EmbyCredentialList != null)
                            {
                                foreach (global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials credentials in loaders.EmbyCredentialList)
                                {
                                    EmbyRecentPlayContext embyContext = new EmbyRecentPlayContext();
                                    // Each context points back to the same recent HomeDataContext,
                                    // so results from all servers go to this one recent-play
                                    // section.
                                    embyContext.Owner = recent;
                                    embyContext.EmbyQuery = new QueryEmbyRecentPlayInfo
                                    {
                                        EmbyCredentials = credentials,
                                        QueryPageIndex = 0,
                                        IsQueryReachEnd = false,
                                        QueryTotalCount = 0,
                                        QueryCount = 0,
                                        QueryPageSize = album.AlbumDetail.list.Count > 30 ? 30 : 50
                                    };
                                    Task.Run(new Func<Task>(embyContext.QueryEmbyRecentPlays), this.refreshCancellation.Token);
                                }
                            }
                            if (!bCachedMode && loaders.JellyfinCredentialList != null)
                            {
                                foreach (global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credentials in loaders.JellyfinCredentialList)
                                {
                                    JellyfinRecentPlayContext jellyfinContext = new JellyfinRecentPlayContext();
                                    jellyfinContext.Owner = recent;
                                    jellyfinContext.JellyfinQuery = new QueryJellyfinRecentPlayInfo
                                    {
                                        JellyfinCredentials = credentials,
                                        QueryPageIndex = 0,
                                        IsQueryReachEnd = false,
                                        QueryTotalCount = 0,
                                        QueryCount = 0,
                                        QueryPageSize = album.AlbumDetail.list.Count > 30 ? 30 : 50
                                    };
                                    Task.Run(new Func<Task>(jellyfinContext.QueryJellyfinRecentPlays), this.refreshCancellation.Token);
                                }
                            }
                            if (!bCachedMode && loaders.FnosCredentialList != null)
                            {
                                foreach (global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials in loaders.FnosCredentialList)
                                {
                                    FnosRecentPlayContext fnosContext = new FnosRecentPlayContext();
                                    fnosContext.Owner = recent;
                                    fnosContext.FnosQuery = new QueryFnosRecentPlayInfo
                                    {
                                        FnosCredentials = credentials,
                                        QueryPageIndex = 0,
                                        IsQueryReachEnd = false,
                                        QueryTotalCount = 0,
                                        QueryCount = 0,
                                        QueryPageSize = album.AlbumDetail.list.Count > 30 ? 30 : 50
                                    };
                                    Task.Run(new Func<Task>(fnosContext.LoadFnosRecentPlay), this.refreshCancellation.Token);
                                }
                            }
                            if (!bCachedMode && loaders.ZspaceCredentialList != null)
                            {
                                foreach (global::Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credentials in loaders.ZspaceCredentialList)
                                {
                                    ZspaceRecentPlayContext zspaceContext = new ZspaceRecentPlayContext();
                                    // Unlike the other three contexts, the Zspace context holds
                                    // its owner in Context and its query in RecentPlayInfo.
                                    zspaceContext.Context = recent;
                                    zspaceContext.RecentPlayInfo = new QueryZspaceRecentPlayInfo
                                    {
                                        ZspaceCredentials = credentials,
                                        QueryPageIndex = 0,
                                        IsQueryReachEnd = false,
                                        QueryTotalCount = 0,
                                        QueryCount = 0,
                                        QueryPageSize = album.AlbumDetail.list.Count > 30 ? 30 : 50
                                    };
                                    Task.Run(new Func<Task>(zspaceContext.LoadZspaceRecentPlay), this.refreshCancellation.Token);
                                }
                            }
                        }
                        else if (string.Compare(album.SectionKey, StringPool.rI()) == 0)
                        {
                            OtherListSectionViewModel otherList = new OtherListSectionViewModel(album.AlbumDetail.count);
                            this.ViewModel.SectionPanelList.Add(otherList);
                            foreach (global::Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES.AlbumInfo info in album.AlbumDetail.list)
                            {
                                // Items here take their file from info.file only, not from
                                // info.files, and missing strings become empty.
                                otherList.Images.Add(new OtherVideosFileInfo(info.title ?? string.Empty, info.background_image ?? string.Empty, info.tmdb_id ?? string.Empty, info.file ?? new global::Evtavo.Helpers.NtHelperRecord.Base_File_Info(), info.id));
                            }
                            otherList.ForceRefreshCardWidth(this.ActualWidth);
                        }
                        else if (string.Compare(album.SectionKey, StringPool.wj()) == 0)
                        {
                            CategoryListSectionViewModel categoryList = new CategoryListSectionViewModel(album.AlbumDetail.count);
                            this.ViewModel.SectionPanelList.Add(categoryList);
                            foreach (global::Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES.AlbumInfo info in album.AlbumDetail.list)
                            {
                                // Category cards take only the first entry of info.files, and
                                // tmdb_id is passed twice, once for each of two constructor
                                // arguments.
                                global::Evtavo.Helpers.NtHelperRecord.Base_File_Info file = info.files?.FirstOrDefault() ?? new global::Evtavo.Helpers.NtHelperRecord.Base_File_Info();
                                categoryList.Images.Add(new CategoryFileInfo(info.title ?? string.Empty, info.background_image ?? string.Empty, info.tmdb_id ?? string.Empty, info.id, info.subtitle ?? string.Empty, info.type, info.tmdb_id ?? string.Empty, file, info));
                            }
                            categoryList.ForceRefreshCardWidth(this.ActualWidth);
                        }
                        else if (string.Compare(album.SectionKey, StringPool.SV()) == 0)
                        {
                            // This and the next three branches work the same way: the album needs
                            // a non-empty AlbumId, a matching entry in user_list found with that
                            // branch's own predicate, and a non-empty credential_id on the match.
                            // If any of these fails it is logged, and the album gets no section at
                            // all.
                            PlaceholderAlbumContext placeholder = new PlaceholderAlbumContext();
                            placeholder.Context = album;
                            if (string.IsNullOrEmpty(album.AlbumId))
                            {
                                LogService.Log($"{StringPool.wK()}{album.AlbumDetail}", StringPool.wg(), StringPool.NS(), 817);
                            }
                            else
                            {
                                global::Evtavo.Helpers.NtHelperRecord.Query_AlbumsList_RES.AlbumInfo matched = query_AlbumsList_RES.data.user_list.FirstOrDefault(album.IsAlbumIdMatch);
                                if (matched == null)
                                {
                                    LogService.Log($"{StringPool.wk()}{album.AlbumDetail}", StringPool.wg(), StringPool.NS(), 823);
                                }
                                else if (string.IsNullOrEmpty(matched.credential_id))
                                {
                                    LogService.Log($"{StringPool.wL()}{matched}", StringPool.wg(), StringPool.NS(), 828);
                                }
                                else
                                {
                                    placeholder.Section = new PlaceholderSectionViewModel();
                                    // The placeholder section is added before its loader starts,
                                    // so it keeps its place in the section order while its content
                                    // loads in the background.
                                    this.ViewModel.SectionPanelList.Add(placeholder.Section);
                                    placeholder.Album = matched;
                                    // The detail's count is stored as Index for the background
                                    // loader, together with the matched album entry that carries
                                    // the credential_id.
                                    placeholder.Index = album.AlbumDetail.count;
                                    // The loader is started on the thread pool and not awaited, so
                                    // this method can return true before the section is filled.
                                    Task.Run(new Func<Task>(placeholder.LoadSectionAsync), this.refreshCancellation.Token);
                                }
                            }
                        }
                        else if (string.Compare(album.SectionKey, StringPool.Sv()) == 0)
                        {
                            AsyncStates states = new AsyncStates();
                            states.Owner = album;
                            if (string.IsNullOrEmpty(album.AlbumId))
                            {
                                LogService.Log($"{StringPool.wK()}{album.AlbumDetail}", StringPool.wg(), StringPool.NS(), 981);
                            }
                            else
                            {
                                // Matching uses IsAlbumIdMatchAlt, not the predicate of the branch
                                // before; apart from that, the checks and logging are the same.
                                global::Evtavo.Helpers.NtHelperRecord.Query_AlbumsList_RES.AlbumInfo matched = query_AlbumsList_RES.data.user_list.FirstOrDefault(album.IsAlbumIdMatchAlt);
                                if (matched == null)
                                {
                                    LogService.Log($"{StringPool.wk()}{album.AlbumDetail}", StringPool.wg(), StringPool.NS(), 987);
                                }
                                else if (string.IsNullOrEmpty(matched.credential_id))
                                {
                                    LogService.Log($"{StringPool.wl()}{matched}", StringPool.wg(), StringPool.NS(), 992);
                                }
                                else
                                {
                                    states.PlaceholderSection = new PlaceholderSectionViewModel();
                                    this.ViewModel.SectionPanelList.Add(states.PlaceholderSection);
                                    states.AlbumInfo = matched;
                                    states.Index = album.AlbumDetail.count;
                                    // RunAsync is started without an await, like the other
                                    // placeholder loaders, and is skipped only if
                                    // refreshCancellation is cancelled before it begins.
                                    Task.Run(new Func<Task>(states.RunAsync), this.refreshCancellation.Token);
                                }
                            }
                        }
                        else if (string.Compare(album.SectionKey, StringPool.SW()) == 0)
                        {
                            AlbumPlaceholderLoader placeholderLoader = new AlbumPlaceholderLoader();
                            placeholderLoader.Page = album;
                            if (string.IsNullOrEmpty(album.AlbumId))
                            {
                                LogService.Log($"{StringPool.wK()}{album.AlbumDetail}", StringPool.wg(), StringPool.NS(), 1141);
                            }
                            else
                            {
                                global::Evtavo.Helpers.NtHelperRecord.Query_AlbumsList_RES.AlbumInfo matched = query_AlbumsList_RES.data.user_list.FirstOrDefault(album.IsAlbumIdMatchB);
                                if (matched == null)
                                {
                                    LogService.Log($"{StringPool.wk()}{album.AlbumDetail}", StringPool.wg(), StringPool.NS(), 1147);
                                }
                                else if (string.IsNullOrEmpty(matched.credential_id))
                                {
                                    LogService.Log($"{StringPool.wM()}{matched}", StringPool.wg(), StringPool.NS(), 1152);
                                }
                                else
                                {
                                    placeholderLoader.PlaceholderSection = new PlaceholderSectionViewModel();
                                    this.ViewModel.SectionPanelList.Add(placeholderLoader.PlaceholderSection);
                                    placeholderLoader.Album = matched;
                                    placeholderLoader.Index = album.AlbumDetail.count;
                                    // The loader reads Album and Index, set just above, so those
                                    // assignments must stay before Task.Run.
                                    Task.Run(new Func<Task>(placeholderLoader.LoadAsync), this.refreshCancellation.Token);
                                }
                            }
                        }
                        else if (string.Compare(album.SectionKey, StringPool.Sw()) == 0)
                        {
                            ZspaceSectionLoader zspaceLoader = new ZspaceSectionLoader();
                            zspaceLoader.Owner = album;
                            if (string.IsNullOrEmpty(album.AlbumId))
                            {
                                LogService.Log($"{StringPool.wK()}{album.AlbumDetail}", StringPool.wg(), StringPool.NS(), 1304);
                            }
                            else
                            {
                                global::Evtavo.Helpers.NtHelperRecord.Query_AlbumsList_RES.AlbumInfo matched = query_AlbumsList_RES.data.user_list.FirstOrDefault(album.IsAlbumIdMatchC);
                                if (matched == null)
                                {
                                    LogService.Log($"{StringPool.wk()}{album.AlbumDetail}", StringPool.wg(), StringPool.NS(), 1310);
                                }
                                else if (string.IsNullOrEmpty(matched.credential_id))
                                {
                                    LogService.Log($"{StringPool.wm()}{matched}", StringPool.wg(), StringPool.NS(), 1315);
                                }
                                else
                                {
                                    zspaceLoader.Placeholder = new PlaceholderSectionViewModel();
                                    this.ViewModel.SectionPanelList.Add(zspaceLoader.Placeholder);
                                    zspaceLoader.Album = matched;
                                    zspaceLoader.Index = album.AlbumDetail.count;
                                    // Zspace sections use IsAlbumIdMatchC for the lookup and store
                                    // their section in Placeholder, not PlaceholderSection.
                                    Task.Run(new Func<Task>(zspaceLoader.LoadZspaceSectionAsync), this.refreshCancellation.Token);
                                }
                            }
                        }
                        else
                        {
                            // Items with no credentials_id are built from the album data alone:
                            // type 2 gives a film card, type 3 gives a TV series card, and any
                            // other type is logged and left out of the section.
                            VideoListSectionViewModel videoList = new VideoListSectionViewModel(album.AlbumDetail.album_name, album.AlbumDetail.count);
                            this.ViewModel.SectionPanelList.Add(videoList);
                            foreach (global::Evtavo.Helpers.NtHelperRecord.Query_AlbumDetailInfo_RES.AlbumInfo info in album.AlbumDetail.list)
                            {
                                string credentialsId = info.credentials_id;
                                if (string.IsNullOrEmpty(credentialsId))
                                {
                                    int type = info.type;
                                    if (2 == type)
                                    {
                                        global::Evtavo.Helpers.NtHelperRecord.Base_File_Info file = info.files?.FirstOrDefault() ?? new global::Evtavo.Helpers.NtHelperRecord.Base_File_Info();
                                        videoList.Images.Add(new FilmImageFileInfo(info.title ?? string.Empty, info.background_image ?? string.Empty, info.tmdb_id ?? string.Empty, info.subtitle ?? string.Empty, info.vote ?? string.Empty, file));
                                    }
                                    else if (3 == type)
                                    {
                                        global::Evtavo.Helpers.NtHelperRecord.Base_File_Info file = info.files?.FirstOrDefault() ?? new global::Evtavo.Helpers.NtHelperRecord.Base_File_Info();
                                        videoList.Images.Add(new TVSeriesImageFileInfo(info.title ?? string.Empty, info.background_image ?? string.Empty, info.tmdb_id ?? string.Empty, info.subtitle ?? string.Empty, info.vote ?? string.Empty, file));
                                    }
                                    else
                                    {
                                        LogService.Log($"{StringPool.un()}{type}", StringPool.wg(), StringPool.NS(), 1496);
                                    }
                                }
                                else
                                {
                                    // An item with credentials_id but no item_id is logged yet
                                    // still added as a deferred card with an empty item id.
                                    string itemId = info.item_id ?? string.Empty;
                                    if (string.IsNullOrEmpty(itemId))
                                    {
                                        LogService.Log(StringPool.wN() + info.title + StringPool.uo() + credentialsId, StringPool.wg(), StringPool.NS(), 1510);
                                    }
                                    // A null source becomes 0 through GetValueOrDefault before it
                                    // is cast to CloudSourceType.
                                    DeferredCloudImageFileInfo deferredImage = new DeferredCloudImageFileInfo(info.title ?? string.Empty, info.background_image ?? string.Empty, info.tmdb_id ?? string.Empty, info.vote ?? string.Empty, credentialsId, itemId, (EmMediaType)info.type, info.subtitle ?? string.Empty, info.title ?? string.Empty, (CloudSourceType)info.source.GetValueOrDefault());
                                    videoList.Images.Add(deferredImage);
                                }
                            }
                            // The section's navigate command is bound to this album's context, so
                            // opening the section uses that album's detail.
                            videoList.NavigateCommand = new RelayCommand(new Action(album.NavigateToSectionPage));
                            videoList.ForceRefreshCardWidth(this.ActualWidth);
                        }
                    }
                }
                // i moves by the full page_size, so the last batch may be shorter than the others,
                // since num was capped by count - i.
                i += page_size;
            }
            return true;
        }
    }
}
