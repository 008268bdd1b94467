/*
 * Lists a media server's TV series seasons, episodes and next-up items, builds image and
 * external-subtitle URLs, and screens item types, all from one set of per-user server credentials.
 * Every URL begins with BuildBaseUrl, which joins the credential's scheme, server and port. HTTP
 * calls go through CreateHttpClient, which hands the credential's TLS verification flag to the
 * shared client factory. The three series requests send the credential's token plus a header built
 * from the user id, deserialize JSON on success, and on any non-success status log the body and
 * return a result whose Items list is empty. The image helpers choose from one ordered,
 * de-duplicated list of candidate URLs.
 */
using XamlBindings;
using Resources;
using System;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Services;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Net;
using System.Net.WebSockets;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Evtavo.ViewModels;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {

        public partial class ZspaceNetDisk : NetDiskBase
        {
            /// <summary>
            /// Item types that IsUnsupportTypeInItemList rejects; the same list is matched against
            /// both an item's Type and its CollectionType.
            /// </summary>
            private static readonly List<string> UnsupportedItemTypes = new List<string>
            {
                StringPool.aJN(),
                StringPool.aJn(),
                StringPool.aJO(),
                StringPool.aJo(),
                StringPool.aJP(),
                StringPool.aJp()
            };
            /// <summary>
            /// Collection types that IsUnsupportTypeInMediaItemList rejects; only an item's
            /// CollectionType is matched against this list.
            /// </summary>
            private static readonly List<string> UnsupportedCollectionTypes = new List<string>
            {
                StringPool.aJQ(),
                StringPool.aJq(),
                StringPool.aJR(),
                StringPool.wE(),
                StringPool.aJr(),
                StringPool.aJS(),
                StringPool.aJs(),
                StringPool.aJT(),
                StringPool.aJt(),
            };
            private static readonly int DefaultTimeoutSeconds = 15;
            private static readonly string ServiceToken = AppInfo.A();

            /// <summary>
            /// Only two item types get a subtitle; any other type returns an empty string. For the
            /// first type a real premiere date is used, else the production year. The second type
            /// tries the child count first, then the date, then the year.
            /// </summary>
            public static string GetZspaceSubtitle(EmbyRecord.Item item)
            {
                string subTitle = string.Empty;
                if (StringPool.VO() == item.Type)
                {
                    // Both a null date and default(DateTime) count as no date, so an unset value
                    // that was deserialized as 0001-01-01 falls through to the year.
                    if (item.PremiereDate != null && item.PremiereDate != default(DateTime))
                    {
                        subTitle = item.PremiereDate?.ToString(StringPool.Vk()) ?? StringPool.GetString5();
                    }
                    else if (item.ProductionYear != 0)
                    {
                        // When ProductionYear is null, the check `null != 0` is true, so this
                        // branch still runs and the pooled fallback string is used.
                        subTitle = item.ProductionYear?.ToString() ?? StringPool.GetString5();
                    }
                }
                else if (StringPool.Rd() == item.Type)
                {
                    if (item.ChildCount != null)
                    {
                        // The count is clamped to at least 1. A ChildCount of 0 shows as 1, and 5
                        // stays 5. The `?? 1` never applies here, because the branch requires
                        // ChildCount to be non-null.
                        subTitle = $"{StringPool.vI()}{Math.Max(item.ChildCount ?? 1, 1)}{StringPool.aJb()}";
                    }
                    else if (item.PremiereDate != null && item.PremiereDate != default(DateTime))
                    {
                        subTitle = item.PremiereDate?.ToString(StringPool.Vk()) ?? StringPool.GetString5();
                    }
                    else if (item.ProductionYear != 0)
                    {
                        subTitle = item.ProductionYear?.ToString() ?? StringPool.GetString5();
                    }
                }
                return subTitle;
            }

            /// <summary>
            /// Builds one (display name, file name, URL) tuple for each external subtitle stream
            /// that has a codec. The codec is also used as the file extension in the download URL.
            /// Streams that are embedded or have no codec are skipped.
            /// </summary>
            private static List<(string, string, string)> GetExternalSubtitleTuples(
                  NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential,
                  EmbyRecord.Item mediaSourceItem,
                  EmbyRecord.MediaSource mediaSource)
            {
                List<(string language, string name, string url)> subtitleLanguageList = new List<(string language, string name, string url)>();
                // A null MediaStreams is treated as an empty sequence, so the method returns an
                // empty list and does not throw.
                foreach (var subtitleInfo in mediaSource.MediaStreams ?? Enumerable.Empty<EmbyRecord.MediaStream>())
                {
                    if (subtitleInfo.Type == StringPool.Hr() && subtitleInfo.IsExternal && !string.IsNullOrEmpty(subtitleInfo.Codec))
                    {
                        // The media source's own ItemId is preferred, and the parent item's Id is
                        // used when it is null or empty.
                        string itemId = string.IsNullOrEmpty(mediaSource.ItemId) ? mediaSourceItem.Id : mediaSource.ItemId;
                        string mediaSourceId = mediaSource.Id ?? string.Empty;
                        string extension = subtitleInfo.Codec;
                        // A missing stream index becomes 0, so two index-less streams on one
                        // source would produce the same URL.
                        long subtitleIndex = subtitleInfo.Index ?? 0L;
                        string url = $"{BuildBaseUrl(credential)}{StringPool.aJC()}{itemId}{StringPool.Qe()}{mediaSourceId}{StringPool.aJc()}{subtitleIndex}{StringPool.ajf()}{extension}";
                        // When there is no DisplayTitle, the name is Title, Language and
                        // DisplayLanguage joined with no separator. Null parts add nothing.
                        string displayName = !string.IsNullOrEmpty(subtitleInfo.DisplayTitle) ? subtitleInfo.DisplayTitle : subtitleInfo.Title + subtitleInfo.Language + subtitleInfo.DisplayLanguage;
                        string path = subtitleInfo.Path ?? StringPool.GetString5();
                        // Keeps only the last path segment and handles both separator styles in
                        // turn. For example, "a/b\\c.srt" becomes "b\\c.srt" after the '/' step
                        // and "c.srt" after the '\\' step.
                        string fileName = path;
                        int lastSlash = fileName.LastIndexOf('/');
                        if (lastSlash >= 0) fileName = fileName.Substring(lastSlash + 1);
                        int lastBackslash = fileName.LastIndexOf('\\');
                        if (lastBackslash >= 0) fileName = fileName.Substring(lastBackslash + 1);
                        if (string.IsNullOrEmpty(fileName))
                        {
                            // When the path yields no file name, Title is used. When Title is also
                            // null, a name is built from the item id, media source id and stream
                            // index.
                            fileName = subtitleInfo.Title ?? $"{itemId}{StringPool.GetString1()}{mediaSourceId}{StringPool.GetString1()}{subtitleIndex}";
                        }
                        subtitleLanguageList.Add(
                            (
                                displayName,
                                fileName,
                                url
                            ));
                        // The two constructor numbers are only the literal length and hole count
                        // used to size the buffer. They do not limit what is appended.
                        DefaultInterpolatedStringHandler subtitleMatchLog = new DefaultInterpolatedStringHandler(72, 5);
                        subtitleMatchLog.AppendLiteral(StringPool.ajG());
                        subtitleMatchLog.AppendFormatted(displayName);
                        subtitleMatchLog.AppendLiteral(StringPool.ajg());
                        subtitleMatchLog.AppendFormatted(fileName);
                        subtitleMatchLog.AppendLiteral(StringPool.ajH());
                        subtitleMatchLog.AppendFormatted(subtitleIndex);
                        subtitleMatchLog.AppendLiteral(StringPool.ajh());
                        subtitleMatchLog.AppendFormatted(extension);
                        subtitleMatchLog.AppendLiteral(StringPool.ajI());
                        subtitleMatchLog.AppendFormatted(subtitleInfo.IsExternal);
                        LogService.Log(subtitleMatchLog.ToStringAndClear(), StringPool.aji(), StringPool.Sq(), 10294);

                    }
                }
                // The summary logs how many subtitles matched and how many streams there were in
                // total. A null stream list logs as 0.
                DefaultInterpolatedStringHandler subtitleSummaryLog = new DefaultInterpolatedStringHandler(51, 2);
                subtitleSummaryLog.AppendLiteral(StringPool.ajJ());
                subtitleSummaryLog.AppendFormatted(subtitleLanguageList.Count);
                subtitleSummaryLog.AppendLiteral(StringPool.ajj());
                subtitleSummaryLog.AppendFormatted(mediaSource.MediaStreams?.Count ?? 0);
                LogService.Log(subtitleSummaryLog.ToStringAndClear(), StringPool.aji(), StringPool.Sq(), 10297);
                return subtitleLanguageList;
            }

            /// <summary>
            /// Despite the Url in its name, this returns the MD5 hash of the response body, or an
            /// empty string on a non-success status. Exceptions thrown by the request itself are
            /// not caught.
            /// </summary>
            private static async Task<string> ResolveZspaceUrlAsync(string url, string bearerToken, NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential)
            {
                using (EvtavoHttpClient client = CreateHttpClient(credential))
                {
                    client.DefaultRequestHeaders.Add(StringPool.VI(), bearerToken);
                    // The Range header value is a pooled prefix followed by 32768, so only the
                    // leading part of the resource is fetched and hashed.
                    client.DefaultRequestHeaders.Add(StringPool.RANGE, $"{StringPool.bPM}32768");
                    HttpResponseMessage response = await client.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                    {
                        byte[] data = await response.Content.ReadAsByteArrayAsync();
                        return EncryptionHelper.GetMd5Hash(data);
                    }
                    return string.Empty;
                }
            }

            public static async Task<EmbyRecord.EmbyUserConfigInfo> GetUserConfigInfoById(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential)
            {
                // No request is made. Every caller gets a new config with next-episode auto-play
                // turned off, whatever the credential.
                return new EmbyRecord.EmbyUserConfigInfo
                {
                    EnableNextEpisodeAutoPlay = false
                };
            }

            /// <summary>
            /// Only the Items of the library result are returned, so any paging totals in that
            /// result are discarded here.
            /// </summary>
            public static async Task<List<EmbyRecord.Item>> GetMediaLibraryLatestItemList(
                NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential,
                string parentId,
                int? limit,
                int? startIndex = default,
                bool cacheOnly = false)
            {
                // Latest items reuse the library list call with only the library's Id set. Note the
                // argument order here is startIndex then limit, matching the callee.
                return (await GetMediaLibraryList(credential, new EmbyRecord.Item()
                {
                    Id = parentId
                }, startIndex, limit, cacheOnly)).Items;
            }

            /// <summary>
            /// Maps three server type strings to the app's own type strings. Any other value,
            /// including null, maps to one pooled default.
            /// </summary>
            private static string NormalizeItemType(string type)
            {
                if (StringPool.aiz() == type)
                {
                    return StringPool.uw();
                }
                else if (StringPool.aJA() == type)
                {
                    return StringPool.VO();
                }
                else if (StringPool.aJa() == type)
                {
                    return StringPool.Rd();
                }
                return StringPool.aJB();
            }

            public static async Task<EmbyRecord.EmbyTVSeriesSeasonInfo> GetTVSeriesSeasonsInfo(
                NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential,
                string seriesId)
            {
                // The user id and series id go straight into the path without URL-escaping, so ids
                // containing reserved characters would change the path.
                string url = $"{BuildBaseUrl(credential)}{StringPool.bQc}{credential.zspace_user_id}{StringPool.bQd}{seriesId}{StringPool.bQe}";
                LogService.Log($"{StringPool.bQf}{url}", StringPool.norrabex_api_client, StringPool.seriesSeasonInfoUrl, 10381);

                EvtavoHttpClient client = CreateHttpClient(credential);
                // The token goes into one header, and a second header is built from the user id
                // between two pooled fragments. The episode and next-up requests set the same two
                // headers.
                client.DefaultRequestHeaders.Add(StringPool.VI(), credential.token);
                client.DefaultRequestHeaders.Add(StringPool.Vi(), StringPool.Sj() + credential.zspace_user_id + StringPool.Sm());

                HttpResponseMessage response = await client.GetAsync(url);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    // The full JSON body is logged after deserialization. A body of literal `null`
                    // deserializes to a null result that is returned as-is.
                    var item0 = JsonConvert.DeserializeObject<EmbyRecord.EmbyTVSeriesSeasonInfo>(content);

                    DefaultInterpolatedStringHandler logHandler = new DefaultInterpolatedStringHandler(11, 1);
                    logHandler.AppendLiteral(StringPool.eVrBlsdQ);
                    logHandler.AppendFormatted(content);
                    string logContent = logHandler.ToStringAndClear();
                    LogService.Log(logContent, StringPool.seriesSeasonInfoUrl, StringPool.enJFAEleC, 10391);

                    return item0;
                }
                else
                {
                    // Only a non-success status falls back to the empty-list result. Network
                    // failures from GetAsync and malformed JSON on a success status still throw to
                    // the caller.
                    string? str = await response.Content.ReadAsStringAsync();
                    LogService.LogWarning(str, StringPool.seriesSeasonInfoByMockDataUrl, StringPool.ProcessMOfficeDiskActionAsync, 10395);
                    return GetMockSeriesSeasonInfoResponseModel();
                }
            }
            public static async Task<EmbyRecord.EmbyTVSeriesEpisodeInfo> GetTVSeriesEpisodesInfo(
                NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential,
                string seriesId,
                string seasonId)
            {
                // The season id is placed in the same path as the series id, so both must belong
                // to the same series for the server to find episodes.
                string url = $"{BuildBaseUrl(credential)}{StringPool.bQh}{credential.zspace_user_id}{StringPool.bQd}{seriesId}{StringPool.bQi}{seasonId}{StringPool.bQj}";
                LogService.Log($"{StringPool.bQk}{url}", StringPool.norrabex_api_client, StringPool.eVrBlsdA, 10406);

                EvtavoHttpClient client = CreateHttpClient(credential);
                client.DefaultRequestHeaders.Add(StringPool.VI(), credential.token);
                client.DefaultRequestHeaders.Add(StringPool.Vi(), StringPool.Sj() + credential.zspace_user_id + StringPool.Sm());

                HttpResponseMessage response = await client.GetAsync(url);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    var item0 = JsonConvert.DeserializeObject<EmbyRecord.EmbyTVSeriesEpisodeInfo>(content);

                    DefaultInterpolatedStringHandler logHandler = new DefaultInterpolatedStringHandler(11, 1);
                    logHandler.AppendLiteral(StringPool.eVrBlsdQ);
                    logHandler.AppendFormatted(content);
                    string logContent = logHandler.ToStringAndClear();
                    LogService.Log(logContent, StringPool.eVrBlsdA, StringPool.enJFAEleC, 10416);

                    return item0;
                }
                else
                {
                    string? str = await response.Content.ReadAsStringAsync();
                    LogService.LogWarning(str, StringPool.seriesEpisodeInfoByMockDataUrl, StringPool.ProcessMOfficeDiskActionAsync, 10420);
                    // Callers cannot tell an empty season from a failed request, because both come
                    // back as an empty Items list.
                    return GetMockSeriesEpisodeInfoResponseModel();
                }
            }

            public static async Task<EmbyRecord.EmbyTVSeriesNextUpInfo> GetTVSeriesNextUpInfo(
                NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential,
                string seriesId)
            {
                // Next-up uses its own path fragments but follows the same header, logging and
                // fallback pattern as the season and episode requests.
                string url = $"{BuildBaseUrl(credential)}{StringPool.bQm}{credential.zspace_user_id}{StringPool.bQn}{seriesId}{StringPool.bQo}";
                LogService.Log($"{StringPool.bQp}{url}", StringPool.norrabex_api_client, StringPool.nextUpInfoUrl, 10431);

                EvtavoHttpClient client = CreateHttpClient(credential);
                client.DefaultRequestHeaders.Add(StringPool.VI(), credential.token);
                client.DefaultRequestHeaders.Add(StringPool.Vi(), StringPool.Sj() + credential.zspace_user_id + StringPool.Sm());

                HttpResponseMessage response = await client.GetAsync(url);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    var item0 = JsonConvert.DeserializeObject<EmbyRecord.EmbyTVSeriesNextUpInfo>(content);

                    DefaultInterpolatedStringHandler logHandler = new DefaultInterpolatedStringHandler(11, 1);
                    logHandler.AppendLiteral(StringPool.bQr);
                    logHandler.AppendFormatted(content);
                    string logContent = logHandler.ToStringAndClear();
                    LogService.Log(logContent, StringPool.nextUpInfoUrl, StringPool.enJFAEleC, 10440);

                    return item0;
                }
                else
                {
                    string? str = await response.Content.ReadAsStringAsync();
                    LogService.LogWarning(str, StringPool.ProcessMOfficeDiskActionAsync, StringPool.ProcessMOfficeDiskActionAsync, 10444);

                    return GetMockNextUpInfoResponseModel();
                }
            }

            /// <summary>
            /// Builds an image URL from the item id and the image type's enum name, such as
            /// "Primary". A fixed query pair is always included, and the tag and size limits are
            /// added only when given.
            /// </summary>
            public static string GetZspacePicUrl(
                NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential,
                string itemId,
                EmbyRecord.ImageType style = EmbyRecord.ImageType.Primary,
                string tag = null,
                uint? maxWidth = default,
                uint? maxHeight = default)
            {
                var extraQuery = new Dictionary<string, string>
                {
                    [StringPool.aJd()] = StringPool.aJE(),
                };
                if (!string.IsNullOrEmpty(tag)) extraQuery[StringPool.aJe()] = tag;
                // A non-null uint? prints as plain digits, so a maxWidth of 300 adds the value
                // "300". The `?? string.Empty` never changes the result here.
                if (maxWidth != null) extraQuery[StringPool.aJF()] = maxWidth.ToString() ?? string.Empty;
                if (maxHeight != null) extraQuery[StringPool.aJf()] = maxHeight.ToString() ?? string.Empty;
                // Each key and value is escaped with Uri.EscapeDataString before joining, so tags
                // containing reserved characters stay inside their parameter.
                var extraQueryStr = string.Join(StringPool.QB(), extraQuery.Select(kv => Uri.EscapeDataString(kv.Key) + StringPool.qk() + Uri.EscapeDataString(kv.Value)));

                return $"{BuildBaseUrl(credential)}{StringPool.aJG()}{itemId}{StringPool.aJg()}{style.ToString()}{StringPool.Qa()}{extraQueryStr}";
            }

            public static string GetZspacePicUrl(
                NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential,
                string itemId,
                EmbyRecord.MediaLibraryInfo.ImageTags imageTags,
                EmbyRecord.ImageType imageType = EmbyRecord.ImageType.Primary,
                uint? maxWidth = default,
                uint? maxHeight = default)
            {
                // A Backdrop request takes the backdrop tag, and every other image type takes the
                // primary tag. A null imageTags gives a null tag, which leaves the tag out of the
                // query.
                string tag = EmbyRecord.ImageType.Backdrop == imageType ? imageTags?.Backdrop : imageTags?.Primary;
                return GetZspacePicUrl(credential, itemId, imageType, tag, maxWidth, maxHeight);
            }

            /// <summary>
            /// Returns candidate image URLs in priority order for the requested type. Missing ids
            /// are skipped and exact duplicate URLs are dropped, so the list can hold zero to four
            /// entries.
            /// </summary>
            private static List<string> CollectImageUrls(
                NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential,
                EmbyRecord.Item item,
                EmbyRecord.ImageType imageType = EmbyRecord.ImageType.Primary,
                uint? maxWidth = default,
                uint? maxHeight = default)
            {
                var picUrlList = new List<string>();

                var tagId = item.ImageTags?.Primary;
                // The first entry of BackdropImageTags wins. An empty or null list falls back to
                // ImageTags.Backdrop.
                var backdropTagId = item.BackdropImageTags?.FirstOrDefault() ?? item.ImageTags?.Backdrop;

                var parentBackdropTagId = item.ParentBackdropImageTags?.FirstOrDefault();

                void AddImageUrlIfPresent(string? itemId, EmbyRecord.ImageType imageType, string? tag)
                {
                    if (string.IsNullOrEmpty(itemId)) return;

                    var newPic = GetZspacePicUrl(credential, itemId, imageType, tag, maxWidth, maxHeight);
                    // Deduplication compares whole URLs. If ParentBackdropItemId equals Id and
                    // both tags are null, the second backdrop URL is identical and is skipped.
                    if (!picUrlList.Contains(newPic)) picUrlList.Add(newPic);
                }


                // Backdrop order is the item's backdrop, the parent's backdrop, the series
                // backdrop with no tag, and finally the item's primary image as a last resort.
                if (EmbyRecord.ImageType.Backdrop == imageType)
                {
                    AddImageUrlIfPresent(item.Id,
                        EmbyRecord.ImageType.Backdrop, backdropTagId);

                    AddImageUrlIfPresent(item.ParentBackdropItemId,
                        EmbyRecord.ImageType.Backdrop, parentBackdropTagId);

                    AddImageUrlIfPresent(item.SeriesId,
                        EmbyRecord.ImageType.Backdrop, null);

                    AddImageUrlIfPresent(item.Id,
                        EmbyRecord.ImageType.Primary, tagId);
                }
                else
                {
                    // For every other type the order is the item's primary, the series primary,
                    // the item's backdrop, then the parent's backdrop.
                    AddImageUrlIfPresent(item.Id,
                       EmbyRecord.ImageType.Primary, tagId);

                    AddImageUrlIfPresent(item.SeriesId,
                        EmbyRecord.ImageType.Primary, item.SeriesPrimaryImageTag);

                    AddImageUrlIfPresent(item.Id,
                        EmbyRecord.ImageType.Backdrop, backdropTagId);

                    AddImageUrlIfPresent(item.ParentBackdropItemId,
                        EmbyRecord.ImageType.Backdrop, parentBackdropTagId);
                }
                return picUrlList;
            }

            public static string GetZspacePicUrl(
                NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential,
                EmbyRecord.Item item,
                EmbyRecord.ImageType imageType = EmbyRecord.ImageType.Primary,
                uint? maxWidth = default,
                uint? maxHeight = default)
            {
                // Returns the highest-priority candidate, or an empty string when the item has no
                // Id, ParentBackdropItemId or SeriesId.
                var picUrlList = CollectImageUrls(credential, item, imageType, maxWidth, maxHeight);

                if (picUrlList.Count > 0)
                {
                    return picUrlList[0];
                }
                return string.Empty;
            }

            public static (string PrimaryPicUrl, string BackdropPicUrl) GetZspacePicUrlWithFallback(
                NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential,
                EmbyRecord.Item item,
                EmbyRecord.ImageType imageType = EmbyRecord.ImageType.Primary,
                uint? maxWidth = default,
                uint? maxHeight = default)
            {
                // The tuple is positional: the first and second candidates, whatever their image
                // types. For a Primary request on an item with Id and SeriesId, the second element
                // is the series primary URL.
                var picUrlList = CollectImageUrls(credential, item, imageType, maxWidth, maxHeight);
                return (picUrlList.Count > 0 ? picUrlList[0] : string.Empty, picUrlList.Count > 1 ? picUrlList[1] : string.Empty);
            }

            private static string BuildBaseUrl(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential)
            {
                // The port is always written out, even when it is the scheme's default. The result
                // ends with a fixed pooled suffix that the path fragments are appended to.
                return $"{credential.scheme}{StringPool.aJM()}{credential.server}{StringPool.qp()}{credential.port}{StringPool.aJm()}";
            }

            private static EvtavoHttpClient CreateHttpClient(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential)
            {
                // Each call creates a new client, and only ResolveZspaceUrlAsync disposes the one
                // it gets.
                return NetDiskHelper.CreateHttpClient(credential.verify_tls_cert);
            }

            public static bool IsUnsupportTypeInItemList(EmbyRecord.Item item)
            {
                // An item is rejected if either its Type or its CollectionType is in the list. A
                // null CollectionType is looked up as an empty string.
                return UnsupportedItemTypes.Contains(item.Type) || UnsupportedItemTypes.Contains(item.CollectionType ?? string.Empty);
            }

            public static bool IsUnsupportTypeInMediaItemList(EmbyRecord.Item item)
            {
                // Unlike the item-list check, this one ignores Type and tests only CollectionType,
                // against the other list.
                return UnsupportedCollectionTypes.Contains(item.CollectionType ?? string.Empty);
            }

            // The stand-in answers of a failed season, episode or next-up request: empty lists.
            private static EmbyRecord.EmbyTVSeriesSeasonInfo GetMockSeriesSeasonInfoResponseModel() => new() { Items = new List<EmbyRecord.Item>() };

            /// <summary>
            /// Each fallback call builds a new object with its own list, so a caller can add to the
            /// returned Items without affecting later fallbacks.
            /// </summary>
            private static EmbyRecord.EmbyTVSeriesEpisodeInfo GetMockSeriesEpisodeInfoResponseModel() => new() { Items = new List<EmbyRecord.Item>() };

            private static EmbyRecord.EmbyTVSeriesNextUpInfo GetMockNextUpInfoResponseModel() => new() { Items = new List<EmbyRecord.Item>() };
        }
    }
}
