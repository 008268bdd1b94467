/*
 * Builds Jellyfin image URLs for media items and flags items whose type or collection type the
 * browser will not open. CollectPicUrls builds an ordered list of distinct candidate image URLs
 * from the item's own images, its parent-backdrop item and its series. GetJellyfinPicUrl returns
 * the first candidate, and GetJellyfinPicUrlWithFallback returns the first two. BuildBaseUrl joins
 * the credential's scheme, server, port and base path, and CreateHttpClient passes the
 * credential's TLS-verification flag to the shared client factory. The two IsUnsupport checks look
 * up an item's type fields in the static lists.
 */
using System.Collections.Generic;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Services;
using System.Net.Http;
using System.Web;
using System.Text.Json;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;
using System.Linq;
using Evtavo.ViewModels;
using XamlBindings;

namespace Evtavo.Helpers
{
    using static Evtavo.Helpers.EmbyRecord;

    public partial class NetDiskHelper
    {
        public partial class JellyfinNetDisk : NetDiskBase
        {
            /// <summary>
            /// The item-list check matches this list against both Type and CollectionType, so it
            /// holds collection-type constants as well as item-type constants.
            /// </summary>
            private static readonly List<string> UnsupportedItemTypes = new()
            {
                EmbyCollectionType.Movies,
                EmbyCollectionType.TvShows,
                EmbyItemType.Movie,
                EmbyItemType.Series,
                EmbyItemType.Season,
                EmbyItemType.Episode,
            };

            /// <summary>
            /// 不支持进入的媒体分类类型
            /// </summary>
            private static readonly List<string> UnsupportedCollectionTypes = new()
            {
                EmbyCollectionType.BoxSets,
                EmbyCollectionType.Books,
                EmbyCollectionType.HomeVideos,
                EmbyCollectionType.Music,
                EmbyCollectionType.MusicVideos,
                EmbyCollectionType.Photos
            };
            private static readonly int ItemLimit = 15;

            private static readonly string UserAgent = AppInfo.GetUserAgent();

            /// <summary>
            /// List order is preference order: callers take index 0 as the image to show and index
            /// 1 as the fallback.
            /// </summary>
            private static List<string> CollectPicUrls(
                Jellyfin_credentials credential,
                Item item,
                ImageType imageType,
                uint? maxWidth,
                uint? maxHeight)
            {
                var urls = new List<string>();
                var parentPrimaryImageTag = item.ImageTags?.Primary;
                // FirstOrDefault gives null for a missing or empty BackdropImageTags list, so the
                // single ImageTags.Backdrop tag is used in either case.
                var parentBackdropImageTag = item.BackdropImageTags?.FirstOrDefault()
                    ?? item.ImageTags?.Backdrop;
                var parentBackdropItemImageTag = item.ParentBackdropImageTags?.FirstOrDefault();
                var parentBackdropImageItemId = item.ParentBackdropItemId;

                // For backdrops the order is the item's own backdrop, the parent backdrop item,
                // the series backdrop without a tag, and finally the item's primary image as a
                // last resort. Otherwise the primary images come first and the backdrops follow.
                if (imageType == ImageType.Backdrop)
                {
                    AddPicUrl(item.Id, ImageType.Backdrop, parentBackdropImageTag);
                    AddPicUrl(parentBackdropImageItemId, ImageType.Backdrop, parentBackdropItemImageTag);
                    AddPicUrl(item.SeriesId, ImageType.Backdrop, tag: null);
                    AddPicUrl(item.Id, ImageType.Primary, parentPrimaryImageTag);
                }
                else
                {
                    AddPicUrl(item.Id, ImageType.Primary, parentPrimaryImageTag);
                    AddPicUrl(item.SeriesId, ImageType.Primary, item.SeriesPrimaryImageTag);
                    AddPicUrl(item.Id, ImageType.Backdrop, parentBackdropImageTag);
                    AddPicUrl(parentBackdropImageItemId, ImageType.Backdrop, parentBackdropItemImageTag);
                }

                return urls;

                // A candidate is added whenever its id is non-empty, even if its tag is null, so a
                // missing tag does not remove a candidate.
                void AddPicUrl(string id, ImageType candidateImageType, string tag)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        return;
                    }

                    var url = GetJellyfinPicUrl(
                        credential,
                        id,
                        candidateImageType,
                        tag,
                        maxWidth,
                        maxHeight);
                    // Skipping identical URLs keeps a repeated id, type and tag combination from
                    // filling the fallback slot with the same image.
                    if (!urls.Contains(url))
                    {
                        urls.Add(url);
                    }
                }
            }

            public static string GetJellyfinPicUrl(Jellyfin_credentials credential,
                                              Item item,
                                              ImageType imageType = ImageType.Primary,
                                              uint? maxWidth = null,
                                              uint? maxHeight = null)
            {
                var urls = CollectPicUrls(credential, item, imageType, maxWidth, maxHeight);
                // Gives an empty string when no candidate had an id.
                return urls.Count > 0 ? urls[0] : string.Empty;
            }

            /// <summary>
            /// 返回首选图片地址和备用图片地址。
            /// </summary>
            public static (string primaryImageUrl, string fallbackImageUrl) GetJellyfinPicUrlWithFallback(
                Jellyfin_credentials credential,
                Item item,
                ImageType imageType = ImageType.Primary,
                uint? maxWidth = null,
                uint? maxHeight = null)
            {
                var urls = CollectPicUrls(credential, item, imageType, maxWidth, maxHeight);
                var primaryImageUrl = urls.Count > 0 ? urls[0] : string.Empty;
                // Stays empty when only one distinct URL was collected, so callers get no second
                // choice.
                var fallbackImageUrl = urls.Count > 1 ? urls[1] : string.Empty;
                return (primaryImageUrl, fallbackImageUrl);
            }
            private static string BuildBaseUrl(Jellyfin_credentials ca_info)
            {
                var basePath = ca_info.base_url?.Trim().Trim('/');
                if (string.IsNullOrEmpty(basePath))
                {
                    basePath = string.Empty;
                }

                return $"{ca_info.scheme}://{ca_info.server}:{ca_info.port}/{basePath}";
            }
            private static EvtavoHttpClient CreateHttpClient(Jellyfin_credentials credential)
            {
                return NetDiskHelper.CreateHttpClient(credential.verify_tls_cert);
            }

            public static bool IsUnsupportTypeInItemList(EmbyRecord.Item item)
            {
                if (!UnsupportedItemTypes.Contains(item.Type))
                {
                    // A null CollectionType is replaced by an empty string for the lookup. The
                    // item is rejected if either its Type or its CollectionType is in the list.
                    return UnsupportedItemTypes.Contains(item.CollectionType ?? string.Empty);
                }
                return true;
            }

            /// <summary>
            /// 不支持进入的媒体分类类型
            /// </summary>
            /// <param name="item"></param>
            /// <returns></returns>
            public static bool IsUnsupportTypeInMediaItemList(EmbyRecord.Item item)
            {
                // Only CollectionType is checked here. Item types such as Movie or Episode are not
                // checked, unlike in the item-list check.
                if (UnsupportedCollectionTypes.Contains(item.CollectionType ?? string.Empty))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
