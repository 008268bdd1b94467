/*
 * Turns keyword search results into image items on the search page's lists, and loads paged
 * results from an Emby credential. SearchVideosByMediaTypeAsync queries the backend and queues
 * ItemProcessing.AddSearchResultsAsync on the UI dispatcher. That method picks a poster and
 * country label for each hit, builds an item by media type or by source, appends it to
 * ImagesOfOthers or ImagesOfMedia, and then calls UpdateSelectedSource. LoadEmbyPageAsync fills an
 * EmbyImageLoadClosure and queues its image loading on the dispatcher. ImageSetter and
 * EmbyVisibilityState carry state into UI callbacks that check it before acting.
 */
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;
using static Evtavo.Helpers.NtHelperRecord.Search_Video_RES;
using Evtavo.Services;
using Evtavo.ViewModels;

using Microsoft.UI.Dispatching;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using StringPool = Resources.StringPool;

namespace Evtavo.Views;
/// <summary>
/// 搜索页面 - 处理基于关键字的视频搜索
/// </summary>
public sealed partial class SearchVideoPage : Page, INotifyPropertyChanged {

    /// <summary>
    /// 将搜索结果中的视频条目转换为各来源的图片项
    /// </summary>
    private sealed partial class ItemProcessing {
        /// <summary>
        /// Runs on the dispatcher thread queued by SearchVideosByMediaTypeAsync. Entries are added
        /// one at a time in result order, because each credential lookup is awaited before the next
        /// entry starts. A null SearchResult, data or list gives an empty loop, and
        /// UpdateSelectedSource still runs.
        /// </summary>
        internal async void AddSearchResultsAsync() {
            foreach (var video in this.SearchResult?.data?.list ?? Enumerable.Empty<SearchVideoInfo>()) {
                string posterUrl = string.Empty;
                // Posters are chosen in this order: poster_image, then poster_image_fallback, then
                // a placeholder. For example, with both URLs empty, media_type 1 gets
                // othersPlaceholderImage's URI and media_type 3 gets mediaPlaceholderImage's URI.
                if (!string.IsNullOrEmpty(video.poster_image)) {
                    posterUrl = video.poster_image;
                } else if (!string.IsNullOrEmpty(video.poster_image_fallback)) {
                    posterUrl = video.poster_image_fallback;
                } else if (1 == video.media_type) {
                    posterUrl = this.Page.othersPlaceholderImage.UriSource.ToString();
                } else {
                    posterUrl = this.Page.mediaPlaceholderImage.UriSource.ToString();
                }

                // The default label holds unless origin_country has entries. A non-empty list is
                // joined with the StringPool.GetString3 separator into one string.
                string originCountry = StringPool.DefaultOriginCountry();
                if (video.origin_country is not null && video.origin_country.Count != 0) {
                    originCountry = string.Join(StringPool.GetString3(), video.origin_country);
                }

                // Entries without credentials_id are routed by media_type: 1 goes to
                // ImagesOfOthers, 2 and 3 go to ImagesOfMedia, and any other value is logged and
                // dropped.
                if (video.credentials_id is null) {
                    if (1 == video.media_type) {
                        // video.id is passed in two argument positions. A missing file becomes an
                        // empty Base_File_Info, so the constructor never receives null.
                        var otherInfo = new OtherVideosFileInfo(video.name, posterUrl, video.id, video.file ?? new Base_File_Info(), video.id);
                        otherInfo.HighlightKeywordsForSearch = video.highlight_tags ?? new List<string>();
                        this.Page.ImagesOfOthers.Add(otherInfo);
                    } else if (2 == video.media_type) {
                        var filmInfo = new FilmImageFileInfo(video.name, posterUrl, video.id, video.release_year ?? StringPool.GetString5(), video.vote ?? StringPool.GetString5(), video.file ?? new Base_File_Info());
                        filmInfo.OriginCountryForSearch = originCountry;
                        // Films get mediaErrorImage as the type logo and series get
                        // othersErrorImage. Sourced entries below use the same split, where only
                        // media_type 3 gets othersErrorImage.
                        filmInfo.VideoTypeLogoImageForSearch = this.Page.mediaErrorImage;
                        filmInfo.HighlightKeywordsForSearch = video.highlight_tags ?? new List<string>();
                        this.Page.ImagesOfMedia.Add(filmInfo);
                    } else if (3 == video.media_type) {
                        var seriesInfo = new TVSeriesImageFileInfo(video.name, posterUrl, video.id, video.release_year ?? StringPool.GetString5(), video.vote ?? StringPool.GetString5(), video.file ?? new Base_File_Info());
                        seriesInfo.OriginCountryForSearch = originCountry;
                        seriesInfo.VideoTypeLogoImageForSearch = this.Page.othersErrorImage;
                        seriesInfo.HighlightKeywordsForSearch = video.highlight_tags ?? new List<string>();
                        this.Page.ImagesOfMedia.Add(seriesInfo);
                    } else {
                        LogService.Log($"{StringPool.UnknownMediaTypeLogPrefix()}{this.Page.keyword}{StringPool.UnknownMediaTypeLogLabel()}{video.media_type}");
                    }

                    // Skips the source dispatch, so an entry without credentials is never looked
                    // at by source.
                    continue;
                }

                // Entries with credentials are dispatched by source 1 to 4, each tied to one
                // DriveType. The four branches differ only in the credential lookup and the info
                // types they build. Each branch silently skips an entry that lacks item_id or
                // name, or whose credentials_id has no stored credential.
                if (1 == video.source) {
                    if (string.IsNullOrEmpty(video.item_id) || string.IsNullOrEmpty(video.name)) {
                        continue;
                    }

                    var embyCredential = await NetDiskHelper.GetEmbyCredentialAsync(video.credentials_id);
                    if (embyCredential is null) {
                        continue;
                    }

                    // The name looked up from the credential's user_id is used as the user name in
                    // both the related info and the image info.
                    var userName = await NetDiskHelper.GetNetDiskUserName(DriveType.Emby, embyCredential.user_id);
                    // The drive type and item_id are stored on the file info, so later code can
                    // tell which drive the item belongs to.
                    var baseFileInfo = new Base_File_Info { drive_path_info = new Drive_Path_Info { drive_type = DriveType.Emby }, id = video.item_id };
                    var item = new Item { Name = video.name ?? string.Empty, Id = video.item_id };
                    var relatedInfo = new EmbyRelatedInfo(embyCredential, item, userName, StringPool.GetString5(), StringPool.GetString5());
                    // media_type is cast straight to EmMediaType, and video.name fills all three
                    // name parameters.
                    var imageInfo = new EmbyImageFileInfo(video.name, posterUrl, baseFileInfo, video.item_id, (EmMediaType)video.media_type, video.name, video.name, userName, relatedInfo, null, null);
                    // Score and release time fall back to an empty string here. The
                    // credential-less film and series branches use StringPool.GetString5 instead.
                    imageInfo.ImageScore = video.vote ?? string.Empty;
                    imageInfo.ImageReleaseTime = video.release_year ?? string.Empty;
                    imageInfo.OriginCountryForSearch = originCountry;
                    imageInfo.HighlightKeywordsForSearch = video.highlight_tags ?? new List<string>();
                    imageInfo.VideoTypeLogoImageForSearch = 3 == video.media_type ? this.Page.othersErrorImage : this.Page.mediaErrorImage;
                    this.Page.ImagesOfMedia.Add(imageInfo);
                } else if (2 == video.source) {
                    if (string.IsNullOrEmpty(video.item_id) || string.IsNullOrEmpty(video.name)) {
                        continue;
                    }

                    var jellyfinCredential = await NetDiskHelper.GetJellyfinCredentialAsync(video.credentials_id);
                    if (jellyfinCredential is null) {
                        continue;
                    }

                    var userName = await NetDiskHelper.GetNetDiskUserName(DriveType.Jellyfin, jellyfinCredential.user_id);
                    var baseFileInfo = new Base_File_Info { drive_path_info = new Drive_Path_Info { drive_type = DriveType.Jellyfin }, id = video.item_id };
                    var item = new Item { Name = video.name ?? string.Empty, Id = video.item_id };
                    var relatedInfo = new JellyfinRelatedInfo(jellyfinCredential, item, userName, StringPool.GetString5(), StringPool.GetString5());
                    var imageInfo = new JellyfinImageFileInfo(video.name, posterUrl, baseFileInfo, video.item_id, (EmMediaType)video.media_type, video.name, video.name, userName, relatedInfo, null, null);
                    imageInfo.ImageScore = video.vote ?? string.Empty;
                    imageInfo.ImageReleaseTime = video.release_year ?? string.Empty;
                    imageInfo.OriginCountryForSearch = originCountry;
                    imageInfo.HighlightKeywordsForSearch = video.highlight_tags ?? new List<string>();
                    imageInfo.VideoTypeLogoImageForSearch = 3 == video.media_type ? this.Page.othersErrorImage : this.Page.mediaErrorImage;
                    this.Page.ImagesOfMedia.Add(imageInfo);
                } else if (3 == video.source) {
                    if (string.IsNullOrEmpty(video.item_id) || string.IsNullOrEmpty(video.name)) {
                        continue;
                    }

                    var fnosCredential = await NetDiskHelper.GetFnosCredentialAsync(video.credentials_id);
                    if (fnosCredential is null) {
                        continue;
                    }

                    var userName = await NetDiskHelper.GetNetDiskUserName(DriveType.Fnos, fnosCredential.user_id);
                    var baseFileInfo = new Base_File_Info { drive_path_info = new Drive_Path_Info { drive_type = DriveType.Fnos }, id = video.item_id };
                    var item = new Item { Name = video.name ?? string.Empty, Id = video.item_id };
                    var relatedInfo = new FnosRelatedInfo(fnosCredential, item, userName, StringPool.GetString5(), StringPool.GetString5());
                    var imageInfo = new FnosImageFileInfo(video.name, posterUrl, baseFileInfo, video.item_id, (EmMediaType)video.media_type, video.name, video.name, userName, relatedInfo, null, null);
                    imageInfo.ImageScore = video.vote ?? string.Empty;
                    imageInfo.ImageReleaseTime = video.release_year ?? string.Empty;
                    imageInfo.OriginCountryForSearch = originCountry;
                    imageInfo.HighlightKeywordsForSearch = video.highlight_tags ?? new List<string>();
                    imageInfo.VideoTypeLogoImageForSearch = 3 == video.media_type ? this.Page.othersErrorImage : this.Page.mediaErrorImage;
                    this.Page.ImagesOfMedia.Add(imageInfo);
                } else if (4 == video.source) {
                    if (string.IsNullOrEmpty(video.item_id) || string.IsNullOrEmpty(video.name)) {
                        continue;
                    }

                    var zspaceCredential = await NetDiskHelper.GetZspaceCredentialAsync(video.credentials_id);
                    if (zspaceCredential is null) {
                        continue;
                    }

                    var userName = await NetDiskHelper.GetNetDiskUserName(DriveType.Zspace, zspaceCredential.user_id);
                    var baseFileInfo = new Base_File_Info { drive_path_info = new Drive_Path_Info { drive_type = DriveType.Zspace }, id = video.item_id };
                    var item = new Item { Name = video.name ?? string.Empty, Id = video.item_id };
                    var relatedInfo = new ZspaceRelatedInfo(zspaceCredential, item, userName, StringPool.GetString5(), StringPool.GetString5());
                    var imageInfo = new ZspaceImageFileInfo(video.name, posterUrl, baseFileInfo, video.item_id, (EmMediaType)video.media_type, video.name, video.name, userName, relatedInfo, null, null);
                    imageInfo.ImageScore = video.vote ?? string.Empty;
                    imageInfo.ImageReleaseTime = video.release_year ?? string.Empty;
                    imageInfo.OriginCountryForSearch = originCountry;
                    imageInfo.HighlightKeywordsForSearch = video.highlight_tags ?? new List<string>();
                    imageInfo.VideoTypeLogoImageForSearch = 3 == video.media_type ? this.Page.othersErrorImage : this.Page.mediaErrorImage;
                    this.Page.ImagesOfMedia.Add(imageInfo);
                } else {
                    // Entries with an unknown source value are logged with the keyword and the
                    // value, then dropped.
                    LogService.Log($"{StringPool.UnknownSourceLogPrefix()}{this.Page.keyword}{StringPool.UnknownSourceLogLabel()}{video.source}");
                }
            }

            // Runs once after the loop, even when no entry was added.
            this.Page.UpdateSelectedSource();
        }
    }

    /// <summary>
    /// 在图片控件仍对应同一图片项时设置其图片源
    /// </summary>
    private sealed class ImageSetter {
        /// <summary>
        /// The image item whose control may have been reused by the time the bitmap arrives.
        /// </summary>
        public ImageFileInfo ImageInfo;

        /// <summary>
        /// Discards a bitmap whose control now shows another item. A null Tag, or a Tag that
        /// differs from ImageName, returns without setting anything; for example, Tag "A" against
        /// ImageName "B" is ignored. Tag is cast to string, so a non-string Tag throws.
        /// </summary>
        internal void ApplyImage(BitmapImage image) {
            if (this.ImageInfo.ImageObj.Tag is null) {
                return;
            }

            if ((string)this.ImageInfo.ImageObj.Tag != this.ImageInfo.ImageName) {
                return;
            }

            this.ImageInfo.ImageObj.Source = image;
        }
    }

    /// <summary>
    /// 滚动条折叠时刷新Emby列表
    /// </summary>
    private sealed class EmbyVisibilityState {
        /// <summary>
        /// Page, sender and visibility are captured when the callback is built and read later by
        /// RefreshIfVisible.
        /// </summary>
        public SearchVideoPage Page;
        public DependencyObject Sender;
        public Visibility Visibility;

        /// <summary>
        /// Only Collapsed triggers the refresh. It passes null as the event args to
        /// OnEmbyScrollViewerViewChanged.
        /// </summary>
        internal void RefreshIfVisible() {
            if (this.Visibility == Visibility.Collapsed) {
                this.Page.OnEmbyScrollViewerViewChanged(this.Sender, null);
            }
        }
    }

    #region Emby数据查询

    /// <summary>
    /// 查询Emby数据
    /// </summary>
    public async Task<bool> LoadEmbyPageAsync(SearchEmbyRelatedInfo searchEmbyRelatedInfo, int StartIndex, int PageSizeCount) {
        // The closure carries the credential, keyword and results to LoadEmbyImages, which runs
        // later on the UI thread.
        var closure = new EmbyImageLoadClosure();
        closure.Page = this;
        closure.RelatedInfo = searchEmbyRelatedInfo;
        // Marks the related info as querying before the awaits below. This method does not clear
        // the flag.
        closure.RelatedInfo._bEmbyDataQuerying = true;
        closure.Credentials = closure.RelatedInfo.EmbyCredential;
        closure.SearchKeyword = this.keyword;
        // Fetches one page using StartIndex and PageSizeCount. The result may be null, which the
        // check below handles.
        closure.SearchInfo = await NetDiskHelper.EmbyNetDisk.SearchEmbyVideo(closure.Credentials, closure.SearchKeyword, StartIndex, PageSizeCount);
        // ServerAddress is filled with the name returned by GetNetDiskUserName for the
        // credential's user_id.
        closure.ServerAddress = await NetDiskHelper.GetNetDiskUserName(DriveType.Emby, closure.Credentials.user_id);
        // Image loading is queued even when SearchInfo is null, and the TryEnqueue result is
        // discarded.
        _ = UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, closure.LoadEmbyImages);
        if (closure.SearchInfo is not null && closure.SearchInfo.Items is not null) {
            // A short page marks the end. For example, PageSizeCount 50 with 37 items sets the end
            // flag, while exactly 50 leaves it unset so another page can be asked for. Any
            // non-null Items list, even an empty one, returns true; a null response or null Items
            // returns false and leaves the flag untouched.
            if (PageSizeCount > closure.SearchInfo.Items.Count) {
                closure.RelatedInfo._bQueryEmbyDataHaveReachEnd = true;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Searches the backend library for one page of the given media types and queues the hits onto
    /// the page's lists. Returns whether the search succeeded and the total number of hits.
    /// </summary>
    private async Task<(bool, int)> SearchVideosByMediaTypeAsync(int[] mediaTypes, int page, int pageSize) {
        // Sends the page's current keyword along with the paging values and the media type filter.
        var result = await NtHelper.Query_SearchVideo(this.keyword, page, pageSize, mediaTypes);
        // A null result makes result?.code null, which is not 0, so the check short-circuits
        // before result.data is touched. A nonzero code or null data also returns (false, 0).
        if (result?.code != 0 || result.data is null) {
            return (false, 0);
        }

        // The items are built later on the UI thread, so this method returns before any are added.
        // total_count is the server's total, not the number added, because entries can be skipped
        // during processing.
        UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, new ItemProcessing { SearchResult = result, Page = this }.AddSearchResultsAsync);
        return (true, result.data.total_count);
    }

    #endregion
}
