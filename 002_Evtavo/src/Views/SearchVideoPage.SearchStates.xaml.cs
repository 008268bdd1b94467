/*
 * Holds the search page's paging wrappers, its wait-for-loads reset, a progress ring callback, and
 * small capture classes whose fields are filled and whose method is then run later. The reset
 * gathers every load task still held by the page or by the per-server info lists. It waits for
 * them, with a 30-second cap, then clears the loading flags and posts a refresh to the UI
 * dispatcher. The visibility states re-run a scroll handler only when the recorded visibility is
 * Collapsed. The load contexts call the page's loaders with the info object's current page and
 * size. The Emby image closure turns search items into image entries appended to the related info
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Evtavo.Helpers;
using static Evtavo.Helpers.NetDiskHelper;
using static Evtavo.Helpers.NtHelperRecord;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;
using static Resources.StringPool;

#nullable disable

namespace Evtavo.Views
{
    /// <summary>
    ///  Search页面
    /// </summary>
    public sealed partial class SearchVideoPage : Page, INotifyPropertyChanged
    {
            /// <summary>
            /// Requests the media page at the current mediaPageIndex with 30 items per page; the
            /// returned continue flag is discarded.
            /// </summary>
            private async Task OnSearchMediaVideoList()
            {
                bool bGoOn = await OnSearchMediaVideoList(mediaPageIndex, 30);
            }

            /// <summary>
            /// Same as the media wrapper, but for othersPageIndex; the result is dropped as well.
            /// </summary>
            private async Task OnSearchOthersVideoList()
            {
                bool bGoOn = await OnSearchOthersVideoList(othersPageIndex, 30);
            }

            /// <summary>
            /// Never throws: the whole body sits in an empty catch, so a failure while collecting
            /// tasks also skips the flag reset and refresh below.
            /// </summary>
            private async Task WaitForLoadCompletionAsync()
            {
                try
                {
                    // Null tasks are skipped, so a source that never started a load adds nothing
                    // to the wait.
                    List<Task> tasks = new List<Task>();
                    if (mediaLoadTask != null)
                    {
                        tasks.Add(mediaLoadTask);
                    }
                    if (othersLoadTask != null)
                    {
                        tasks.Add(othersLoadTask);
                    }
                    foreach (SearchEmbyRelatedInfo info in SearchEmbyRelatedInfoList)
                    {
                        if (info._SearchEmbyVideosTask != null)
                        {
                            tasks.Add(info._SearchEmbyVideosTask);
                        }
                    }
                    foreach (SearchJellyfinRelatedInfo info in SearchJellyfinRelatedInfoList)
                    {
                        if (info._SearchJellyfinVideosTask != null)
                        {
                            tasks.Add(info._SearchJellyfinVideosTask);
                        }
                    }
                    foreach (SearchFnosRelatedInfo info in SearchFnosRelatedInfoList)
                    {
                        if (info._SearchFnosVideosTask != null)
                        {
                            tasks.Add(info._SearchFnosVideosTask);
                        }
                    }
                    // With no tasks the wait is skipped, and the flags are reset and the refresh
                    // queued at once.
                    if (tasks.Count > 0)
                    {
                        Task delayTask = Task.Delay(TimeSpan.FromSeconds(30d));
                        // WhenAny returns when either all loads finish or 30 seconds pass, and it
                        // does not rethrow load exceptions. If the delay wins, the loads keep
                        // running while the flags below are already cleared.
                        await Task.WhenAny(Task.WhenAll(tasks), delayTask);
                    }
                    isMediaLoadStarted = false;
                    IsMediaLoadingNextPage = false;
                    isOthersLoadStarted = false;
                    IsOthersLoadingNextPage = false;
                    // RefreshIfNotLocked runs later on the UI thread through the dispatcher queue;
                    // the bool from TryEnqueue is ignored.
                    UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, RefreshIfNotLocked);
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Its shape fits a DependencyProperty change callback. It keeps a ProgressRing active
            /// only while it is Visible, for example Collapsed gives IsActive false. Any other
            /// sender is ignored.
            /// </summary>
            private static void UpdateProgressRingActive(DependencyObject sender, DependencyProperty dp)
            {
                if (sender is ProgressRing progressRing)
                {
                    progressRing.IsActive = progressRing.Visibility == Visibility.Visible;
                }
            }

            /// <summary>
            /// Page, Target and Visibility are set by the caller before Execute runs. A Collapsed
            /// value calls the Jellyfin scroll handler with the target as sender and null event
            /// args, while Visible does nothing. The Fnos, Zspace, Media and Other states below
            /// follow the same pattern with their own handlers.
            /// </summary>
            private sealed class JellyfinVisibilityState
            {
                public SearchVideoPage Page;
                public DependencyObject Target;
                public Visibility Visibility;

                internal void Execute()
                {
                    if (Visibility == Visibility.Collapsed)
                    {
                        Page.OnJellyfinScrollViewerViewChanged(Target, null);
                    }
                }
            }

            /// <summary>
            /// Fnos variant: a Collapsed value re-runs OnFnosScrollViewerViewChanged.
            /// </summary>
            private sealed class FnosVisibilityState
            {
                public SearchVideoPage Page;
                public DependencyObject Target;
                public Visibility Visibility;

                internal void Execute()
                {
                    if (Visibility == Visibility.Collapsed)
                    {
                        Page.OnFnosScrollViewerViewChanged(Target, null);
                    }
                }
            }

            /// <summary>
            /// Zspace variant: a Collapsed value re-runs OnZspaceScrollViewerViewChanged.
            /// </summary>
            private sealed class ZspaceVisibilityState
            {
                public SearchVideoPage Page;
                public DependencyObject Target;
                public Visibility Visibility;

                internal void Execute()
                {
                    if (Visibility == Visibility.Collapsed)
                    {
                        Page.OnZspaceScrollViewerViewChanged(Target, null);
                    }
                }
            }

            /// <summary>
            /// Media variant, with the same fields in a different order; a Collapsed value re-runs
            /// OnMediaScrollViewerViewChanged.
            /// </summary>
            private sealed class MediaVisibilityState
            {
                public Visibility Visibility;
                public SearchVideoPage Page;
                public DependencyObject Target;

                internal void Execute()
                {
                    if (Visibility == Visibility.Collapsed)
                    {
                        Page.OnMediaScrollViewerViewChanged(Target, null);
                    }
                }
            }

            /// <summary>
            /// Others variant: a Collapsed value re-runs OnOtherScrollViewerViewChanged.
            /// </summary>
            private sealed class OtherVisibilityState
            {
                public Visibility Visibility;
                public SearchVideoPage Page;
                public DependencyObject Target;

                internal void Execute()
                {
                    if (Visibility == Visibility.Collapsed)
                    {
                        Page.OnOtherScrollViewerViewChanged(Target, null);
                    }
                }
            }

            /// <summary>
            /// Loads the page given by Info's own current page and page size. Exceptions are
            /// swallowed, so a task built from QueryEmbyVideosAsync always completes without
            /// faulting.
            /// </summary>
            private sealed class EmbyLoadContext
            {
                public SearchEmbyRelatedInfo Info;
                public SearchVideoPage Page;

                internal async Task QueryEmbyVideosAsync()
                {
                    try
                    {
                        await Page.LoadEmbyPageAsync(Info, Info._EmbyCurrentPage, Info._EmbyPageSize);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            /// <summary>
            /// Jellyfin counterpart of the Emby context: it reads the page number and size from
            /// Info and swallows any exception.
            /// </summary>
            private sealed class JellyfinLoadContext
            {
                public SearchJellyfinRelatedInfo Info;
                public SearchVideoPage Page;

                internal async Task QueryJellyfinVideosAsync()
                {
                    try
                    {
                        await Page.LoadJellyfinPageAsync(Info, Info._JellyfinCurrentPage, Info._JellyfinPageSize);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            private sealed class FnosLoadContext
            {
                public SearchFnosRelatedInfo Info;
                public SearchVideoPage Page;

                internal async Task QueryFnosVideosAsync()
                {
                    try
                    {
                        // The querying flag is set before the load starts and is not cleared by
                        // this method, even when the load throws.
                        Info._bFnosDataQuerying = true;
                        await Page.LoadFnosPageAsync(Info, Info._FnosCurrentPage, Info._FnosPageSize);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            private sealed class ZspaceClosure
            {
                public SearchZspaceRelatedInfo Info;
                public SearchVideoPage Page;

                /// <summary>
                /// Unlike the Emby, Jellyfin and Fnos contexts, this one catches nothing, so a
                /// failed load faults the returned task after the flag is cleared.
                /// </summary>
                internal async Task QueryZspaceVideosAsync()
                {
                    // The flag stays set while the page loads; the loader itself marks the end of
                    // the results when a page comes back short.
                    Info._bZspaceDataQuerying = true;
                    try
                    {
                        await Page.LoadZspacePageAsync(Info, Info._ZspaceCurrentPage, Info._ZspacePageSize);
                    }
                    finally
                    {
                        // This flag is cleared whether the load returns normally or throws.
                        Info._bZspaceDataQuerying = false;
                    }
                }
            }

            private sealed class EmbyImageLoadClosure
            {
                public SearchEmbyInfo SearchInfo;
                public Emby_credentials Credentials;
                public SearchVideoPage Page;
                public string ServerAddress;
                public string SearchKeyword;
                public SearchEmbyRelatedInfo RelatedInfo;

                /// <summary>
                /// Contains no await, so as an async void method it runs to the end synchronously
                /// on the caller's thread. A null SearchInfo or Items gives an empty loop, but the
                /// flag is still cleared and the source still updated.
                /// </summary>
                internal async void LoadEmbyImages()
                {
                    foreach (Item item in SearchInfo?.Items ?? Enumerable.Empty<Item>())
                    {
                        string picUrl = EmbyNetDisk.GetEmbyPicUrl(Credentials, item, ImageType.Primary, EmbyNetDisk.ImageCoverMaxWidth, null);
                        if (string.IsNullOrEmpty(picUrl))
                        {
                            // Items with no primary image URL fall back to the page's placeholder
                            // image URI, so every entry has a picture source.
                            picUrl = Page.mediaPlaceholderImage.UriSource.ToString();
                        }
                        string subTitle = EmbyNetDisk.GetEmbySubTitle(item);
                        // Watched and total durations are taken from the item and stored on the
                        // base file info along with its Id.
                        EmbyNetDisk.GetEmbyVideoDuration(in item, out uint watchedDuration, out uint totalDuration);
                        Base_File_Info baseFileInfo = new Base_File_Info
                        {
                            drive_path_info = new Drive_Path_Info { drive_type = SV() },
                            watched_duration = watchedDuration,
                            total_duration = totalDuration,
                            id = item.Id
                        };
                        string name = item.Name;
                        EmMediaType mediaType = EmbyNetDisk.ToEmMediaType(item.Type);
                        // SeriesId is used when present, otherwise the item's own Id.
                        EmbyImageFileInfo imageFileInfo = new EmbyImageFileInfo(name, picUrl, baseFileInfo, item.SeriesId ?? item.Id, mediaType, subTitle, name, ServerAddress,
                            new EmbyRelatedInfo(Credentials, item, ServerAddress, GetString5(), GetString5()), null, null);
                        string originCountry = agk();
                        // With one or more production locations they are joined with the
                        // GetString3 separator. A null or empty list keeps the value from agk().
                        if (item.ProductionLocations != null && item.ProductionLocations.Count != 0)
                        {
                            originCountry = string.Join(GetString3(), (IEnumerable<string>)item.ProductionLocations);
                        }
                        imageFileInfo.OriginCountryForSearch = originCountry;
                        // The default logo is mediaErrorImage, which films keep. TV episodes
                        // switch to othersErrorImage, and any other media type keeps the default.
                        imageFileInfo.VideoTypeLogoImageForSearch = Page.mediaErrorImage;
                        if (EmMediaType.EmMediaType_FILM == mediaType)
                        {
                            imageFileInfo.VideoTypeLogoImageForSearch = Page.mediaErrorImage;
                        }
                        else if (EmMediaType.EmMediaType_TVEPISODE == mediaType)
                        {
                            imageFileInfo.VideoTypeLogoImageForSearch = Page.othersErrorImage;
                        }
                        imageFileInfo.HighlightKeywordsForSearch = new List<string> { SearchKeyword };
                        // A new entry copies its size from the last entry already in the list when
                        // that width is above 20. For example, a last width of 180 gives the new
                        // item 180 and the matching height, while a width of 0 leaves the
                        // defaults.
                        if (RelatedInfo.ImagesOfEmby.Count > 0)
                        {
                            if (RelatedInfo.ImagesOfEmby[RelatedInfo.ImagesOfEmby.Count - 1] is EmbyImageFileInfo lastImage && lastImage.ItemSizeWidth > 20d)
                            {
                                imageFileInfo.ItemSizeWidth = lastImage.ItemSizeWidth;
                                imageFileInfo.ItemSizeHeight = lastImage.ItemSizeHeight;
                            }
                        }
                        RelatedInfo.ImagesOfEmby.Add(imageFileInfo);
                    }
                    // The querying flag is cleared only after every item has been appended, and
                    // the selected source is refreshed afterwards.
                    RelatedInfo._bEmbyDataQuerying = false;
                    Page.UpdateSelectedSource();
                }
            }

            private sealed partial class JellyfinSearchContext
            {
                /// <summary>
                /// Jellyfin search results are held in the same SearchEmbyInfo shape, paired with
                /// Jellyfin credentials and the Jellyfin related info that receives the entries.
                /// </summary>
                public SearchEmbyInfo SearchInfo;
                public Jellyfin_credentials Credentials;
                public SearchVideoPage Page;
                public string ServerAddress;
                public string SearchKeyword;
                public SearchJellyfinRelatedInfo RelatedInfo;
            }
    }
}
