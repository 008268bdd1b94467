/*
 * Turns search responses from three media-server back ends into image-card models for the search
 * results page. Each context's method walks the response items and builds one card per item. A
 * card gets a thumbnail URL (or a placeholder), a Base_File_Info holding watch progress and drive
 * type, a country string, a type logo, keyword highlights and the size of the previous card. The
 * method appends each card to that back end's collection, clears its querying flag, then calls
 * Page.UpdateSelectedSource so the page reads the finished list.
 */
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NetDiskHelper;
using static Evtavo.Helpers.NtHelperRecord;
using Microsoft.UI.Xaml.Controls;
using Resources;
using System;
using System.ComponentModel;
using System.Linq;

namespace Evtavo.Views
{
    /// <summary>
    /// 搜索的结果资源页面
    /// </summary>
    public sealed partial class SearchVideoPage : Page, INotifyPropertyChanged
    {
        #region Get JellyFin items
        private sealed partial class JellyfinSearchContext
        {
            /// <summary>
            /// The body contains no await, so despite async void it runs to completion on the
            /// calling thread before returning.
            /// </summary>
            internal async void LoadJellyfinImages()
            {
                // A null SearchInfo or null Items gives an empty loop, so the querying flag is
                // still cleared and the page still refreshed.
                foreach (var item in SearchInfo?.Items ?? Enumerable.Empty<Item>())
                {
                    // Requests the primary image capped at ImageCoverMaxWidth for a cover-sized
                    // thumbnail.
                    var thumbnailImgUrl = JellyfinNetDisk.GetJellyfinPicUrl(Credentials, item, ImageType.Primary, JellyfinNetDisk.ImageCoverMaxWidth, null);
                    // An empty or null URL falls back to the page's placeholder image URI, so
                    // every card has an image source.
                    if (string.IsNullOrEmpty(thumbnailImgUrl))
                    {
                        thumbnailImgUrl = Page.mediaPlaceholderImage.UriSource.ToString();
                    }

                    var subtitle = JellyfinNetDisk.GetJellyfinSubTitle(item);

                    // Reads watched and total duration from the item; both go into Base_File_Info
                    // for progress display.
                    EmbyNetDisk.GetEmbyVideoDuration(in item, out uint watchedDuration, out uint totalDuration);
                    // Only the drive type, durations and item id are filled; the Jellyfin drive
                    // type marks which back end the record belongs to.
                    Base_File_Info baseFileInfo = new Base_File_Info()
                    {
                        drive_path_info = new Drive_Path_Info()
                        {
                            drive_type = StringPool.DriveJellyFin(),
                        },
                        watched_duration = watchedDuration,
                        total_duration = totalDuration,
                        id = item.Id
                    };

                    var videoName = item.Name;
                    var mediatype = EmbyNetDisk.ToEmMediaType(item.Type);
                    // SeriesId ?? Id groups episodes under their series; an item with SeriesId
                    // null and Id "abc" uses "abc". The name is passed twice, once as title and
                    // once as video name.
                    var imageModel = new JellyfinImageFileInfo(videoName,
                        thumbnailImgUrl,
                        baseFileInfo,
                        item.SeriesId ?? item.Id,
                        mediatype,
                        subtitle,
                        videoName,
                        ServerAddress,
                        new JellyfinRelatedInfo(Credentials, item, ServerAddress, StringPool.GetString5(), StringPool.GetString5()), null, null);

                    // Stays the unknown text unless ProductionLocations is non-null and non-empty;
                    // two locations become one string joined with the GetString3 separator.
                    string countryText = StringPool.M_UNKNOWN_TEXT();

                    if (item.ProductionLocations != null)
                    {
                        if (item.ProductionLocations?.Count != 0)
                        {
                            countryText = string.Join(StringPool.GetString3(), item.ProductionLocations);
                        }
                    }

                    imageModel.OriginCountryForSearch = countryText;

                    // The default logo is mediaErrorImage, which films keep; TV episodes switch to
                    // othersErrorImage and any other type keeps the default.
                    imageModel.VideoTypeLogoImageForSearch = Page.mediaErrorImage;
                    if (EmMediaType.EmMediaType_FILM == mediatype)
                    {
                        imageModel.VideoTypeLogoImageForSearch = Page.mediaErrorImage;
                    }
                    else if (EmMediaType.EmMediaType_TVEPISODE == mediatype)
                    {
                        imageModel.VideoTypeLogoImageForSearch = Page.othersErrorImage;
                    }

                    // Single-element collection so the card highlights the searched keyword in its
                    // text.
                    imageModel.HighlightKeywordsForSearch = [SearchKeyword];
                    // Copies the last card's size when its width exceeds 20, so new cards match a
                    // size already applied; for example, a width of 180 carries over with its
                    // height, while the first card or a width of 20 or less keeps the size set at
                    // construction.
                    if (RelatedInfo.ImagesOfJellyfin.Count > 0)
                    {
                        if (RelatedInfo.ImagesOfJellyfin[^1] is JellyfinImageFileInfo imageOfJellyFin)
                        {
                            if (imageOfJellyFin.ItemSizeWidth > 20)
                            {
                                imageModel.ItemSizeWidth = imageOfJellyFin.ItemSizeWidth;
                                imageModel.ItemSizeHeight = imageOfJellyFin.ItemSizeHeight;
                            }
                        }
                    }

                    // Cards are appended in response order, after their size has been copied from
                    // the card before them.
                    RelatedInfo.ImagesOfJellyfin.Add(imageModel);
                }

                // Cleared only after every card is added, so the flag stays set while the list is
                // still growing.
                RelatedInfo._bJellyfinDataQuerying = false;

                // Refresh runs last, once the collection and flag are final.
                Page.UpdateSelectedSource();
            }
        }
        #endregion

        #region Get FNOS items
        /// <summary>
        /// Holds what one FNOS conversion needs: the response, credentials, page, root path,
        /// keyword and target collection; the method reads these fields and does not set them.
        /// </summary>
        private sealed class FnosSearchContext
        {
            public SearchEmbyInfo EmbySearchInfo;
            public GetDriveAllTokens_RES.Fnos_credentials FnosCredentials;
            public SearchVideoPage Page;
            public string FnosRootPath;
            public string Keyword;
            public SearchFnosRelatedInfo FnosRelated;

            /// <summary>
            /// Same steps as the Jellyfin conversion, but uses FNOS helpers, the FNOS drive type
            /// and FnosRelated.ImagesOfFnos.
            /// </summary>
            internal async void RunFnosSearchAsync()
            {
                // A null response or item list skips the loop and still clears the flag and
                // refreshes the page.
                foreach (var item in EmbySearchInfo?.Items ?? Enumerable.Empty<Item>())
                {
                    var thumbnailImgUrl = FnosNetDisk.GetFnosPicUrl(FnosCredentials, item, ImageType.Primary, FnosNetDisk.ImageCoverMaxWidth, null);
                    if (string.IsNullOrEmpty(thumbnailImgUrl))
                    {
                        thumbnailImgUrl = Page.mediaPlaceholderImage.UriSource.ToString();
                    }

                    var subtitle = FnosNetDisk.GetFnosSubTitle(item);

                    // Duration extraction is shared with Emby, so the FNOS items go through the
                    // same Item shape.
                    EmbyNetDisk.GetEmbyVideoDuration(in item, out uint watchedDuration, out uint totalDuration);

                    Base_File_Info baseFileInfo = new Base_File_Info()
                    {
                        drive_path_info = new Drive_Path_Info()
                        {
                            drive_type = StringPool.DriveFnos(),
                        },
                        watched_duration = watchedDuration,
                        total_duration = totalDuration,
                        id = item.Id
                    };

                    var videoName = item.Name;
                    var mediatype = EmbyNetDisk.ToEmMediaType(item.Type);
                    // FnosRootPath takes the place the Jellyfin card gives to the server address,
                    // both on the card and in FnosRelatedInfo.
                    var imageModel = new FnosImageFileInfo(videoName,
                        thumbnailImgUrl,
                        baseFileInfo,
                        item.SeriesId ?? item.Id,
                        mediatype,
                        subtitle,
                        videoName,
                        FnosRootPath,
                        new FnosRelatedInfo(FnosCredentials, item, FnosRootPath, StringPool.GetString5(), StringPool.GetString5()), null, null);

                    // The unknown text is kept unless at least one production location exists.
                    string countryText = StringPool.M_UNKNOWN_TEXT();

                    if (item.ProductionLocations != null)
                    {
                        if (item.ProductionLocations?.Count != 0)
                        {
                            countryText = string.Join(StringPool.GetString3(), item.ProductionLocations);
                        }
                    }

                    imageModel.OriginCountryForSearch = countryText;

                    // Films keep mediaErrorImage; TV episodes use othersErrorImage.
                    imageModel.VideoTypeLogoImageForSearch = Page.mediaErrorImage;
                    if (EmMediaType.EmMediaType_FILM == mediatype)
                    {
                        imageModel.VideoTypeLogoImageForSearch = Page.mediaErrorImage;
                    }
                    else if (EmMediaType.EmMediaType_TVEPISODE == mediatype)
                    {
                        imageModel.VideoTypeLogoImageForSearch = Page.othersErrorImage;
                    }

                    imageModel.HighlightKeywordsForSearch = [Keyword];
                    // Size is inherited from the last FNOS card only when its width exceeds 20.
                    if (FnosRelated.ImagesOfFnos.Count > 0)
                    {
                        if (FnosRelated.ImagesOfFnos[^1] is FnosImageFileInfo imageOfJellyFin)
                        {
                            if (imageOfJellyFin.ItemSizeWidth > 20)
                            {
                                imageModel.ItemSizeWidth = imageOfJellyFin.ItemSizeWidth;
                                imageModel.ItemSizeHeight = imageOfJellyFin.ItemSizeHeight;
                            }
                        }
                    }

                    FnosRelated.ImagesOfFnos.Add(imageModel);
                }

                // Clearing the flag before the refresh lets the page see this FNOS search as
                // finished.
                FnosRelated._bFnosDataQuerying = false;

                Page.UpdateSelectedSource();
            }
        }
        #endregion


        #region Get ZSPACE items
        /// <summary>
        /// Zspace counterpart of the FNOS context, with identical fields typed for Zspace
        /// credentials and collection.
        /// </summary>
        private sealed class ZspaceSearchContext
        {
            public SearchEmbyInfo EmbySearchInfo;
            public GetDriveAllTokens_RES.Zspace_credentials ZspaceCredentials;
            public SearchVideoPage Page;
            public string ZspaceRootPath;
            public string Keyword;
            public SearchZspaceRelatedInfo ZspaceRelated;

            /// <summary>
            /// Same per-item conversion as the other back ends, using Zspace helpers, DriveZspace
            /// and ImagesOfZspace.
            /// </summary>
            internal async void RunZspaceSearchAsync()
            {
                foreach (var item in EmbySearchInfo?.Items ?? Enumerable.Empty<Item>())
                {
                    // Empty results fall back to the placeholder below, as in the other back ends.
                    var thumbnailImgUrl = ZspaceNetDisk.GetZspacePicUrl(ZspaceCredentials, item, ImageType.Primary, ZspaceNetDisk.ImageCoverMaxWidth, null);
                    if (string.IsNullOrEmpty(thumbnailImgUrl))
                    {
                        thumbnailImgUrl = Page.mediaPlaceholderImage.UriSource.ToString();
                    }

                    var subtitle = ZspaceNetDisk.GetZspaceSubtitle(item);

                    // Watched and total durations come from the item's own data, read through the
                    // shared Emby helper.
                    EmbyNetDisk.GetEmbyVideoDuration(in item, out uint watchedDuration, out uint totalDuration);

                    Base_File_Info baseFileInfo = new Base_File_Info()
                    {
                        drive_path_info = new Drive_Path_Info()
                        {
                            drive_type = StringPool.DriveZspace(),
                        },
                        watched_duration = watchedDuration,
                        total_duration = totalDuration,
                        id = item.Id
                    };

                    var videoName = item.Name;
                    var mediatype = EmbyNetDisk.ToEmMediaType(item.Type);
                    // ZspaceRootPath is stored on the card and in ZspaceRelatedInfo alongside the
                    // credentials and item.
                    var imageModel = new ZspaceImageFileInfo(videoName,
                        thumbnailImgUrl,
                        baseFileInfo,
                        item.SeriesId ?? item.Id,
                        mediatype,
                        subtitle,
                        videoName,
                        ZspaceRootPath,
                        new ZspaceRelatedInfo(ZspaceCredentials, item, ZspaceRootPath, StringPool.GetString5(), StringPool.GetString5()), null, null);

                    string countryText = StringPool.M_UNKNOWN_TEXT();

                    if (item.ProductionLocations != null)
                    {
                        if (item.ProductionLocations?.Count != 0)
                        {
                            countryText = string.Join(StringPool.GetString3(), item.ProductionLocations);
                        }
                    }

                    imageModel.OriginCountryForSearch = countryText;

                    imageModel.VideoTypeLogoImageForSearch = Page.mediaErrorImage;
                    if (EmMediaType.EmMediaType_FILM == mediatype)
                    {
                        imageModel.VideoTypeLogoImageForSearch = Page.mediaErrorImage;
                    }
                    else if (EmMediaType.EmMediaType_TVEPISODE == mediatype)
                    {
                        imageModel.VideoTypeLogoImageForSearch = Page.othersErrorImage;
                    }

                    imageModel.HighlightKeywordsForSearch = [Keyword];
                    // As with the other back ends, the previous card's size carries over when its
                    // width exceeds 20.
                    if (ZspaceRelated.ImagesOfZspace.Count > 0)
                    {
                        if (ZspaceRelated.ImagesOfZspace[^1] is ZspaceImageFileInfo imageOfJellyFin)
                        {
                            if (imageOfJellyFin.ItemSizeWidth > 20)
                            {
                                imageModel.ItemSizeWidth = imageOfJellyFin.ItemSizeWidth;
                                imageModel.ItemSizeHeight = imageOfJellyFin.ItemSizeHeight;
                            }
                        }
                    }

                    ZspaceRelated.ImagesOfZspace.Add(imageModel);
                }

                // Marks the Zspace query finished; UpdateSelectedSource follows so the page
                // redraws with the new list.
                ZspaceRelated._bZspaceDataQuerying = false;

                Page.UpdateSelectedSource();
            }
        }
        #endregion

        #region on Inter Navigate From Other Page
        private sealed partial class ItemProcessing
        {
            /// <summary>
            /// Pairs a search response with the page that will display it.
            /// </summary>
            public Search_Video_RES SearchResult;
            public SearchVideoPage Page;
        }
        #endregion
    }
}
