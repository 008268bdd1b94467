/*
 * Fetches item data from an Fnos media server for one stored credential: item details, latest
 * items, library children, series episodes and similar items, plus a display-name lookup. Each
 * request method builds the host from the credential, joins a query dictionary into key=value
 * pairs, and appends them after user-specific path segments. It also builds a cache key from the
 * token and Fnos user id, then passes the URL, key and a deferred send delegate to
 * ValidateDriveWithFlagAsync or ValidateDriveAsync. The returned text is deserialized into a
 * model; a failed call, empty body or null model logs the URL and yields null.
 */
using Evtavo.Services;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using static Evtavo.Helpers.NetDiskHelper;
using Math = System.Math;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        public partial class FnosNetDisk : NetDiskBase
        {
            /// <summary>
            /// The cache key here ends with a provider segment, while the other request methods
            /// share a key ending in FnosCacheKeySuffix. ToItemDetail is handed to the validator as
            /// its flag.
            /// </summary>
            public async Task<EmbyVideoDetailInfo?> GetFnosDoubanDetailAsync(
                GetDriveAllTokens_RES.Fnos_credentials user,
                string ItemId,
                bool ToItemDetail = false)
            {
                // Only one query entry is sent, so the joined string has no separator, e.g.
                // "key=value".
                var query = new Dictionary<string, string>
                {
                    [FnosCollectionTypeAllUrlKey] = FnosApiNetWork.apiItemsID
                };
                var host = BuildBaseUrl(user) ?? string.Empty;
                var qs = string.Join(UrlJoinAnd, query.Select(kv => $"{kv.Key}={kv.Value}")) ?? string.Empty;
                var url = $"{host}{ApiFnosUsers}{user.fnos_user_id}{ApiFnosItemsSegment}{ItemId}{UrlJoinQuestion}{qs}";
                var cacheKey = $"{FnosCacheKeyTokenPrefix}{user.token}{FnosCacheKeyUserSegment}{user.fnos_user_id}{FnosCacheKeyProviderSegment}{ProviderKey}";

                // The send call is wrapped in a lambda so the validator decides whether and when
                // the referer-style GET actually runs.
                var (success, result) = await ValidateDriveWithFlagAsync(url, cacheKey, () => SendRefererGet(user, url), ToItemDetail);
                if (!success || string.IsNullOrEmpty(result))
                {
                    LogService.Log($"{DetailGetFailedPrefix}{url}");
                    return null;
                }
                // The result is used without awaiting, so info is either the model or null, and
                // the null check below covers malformed JSON.
                var info = Json.ToObjectAsync<EmbyVideoDetailInfo>(result);
                if (info == null)
                {
                    LogService.Log($"{DetailDeserializeFailedPrefix}{url}{JsonResponsePrefix}{result}");
                    return null;
                }
                return info;
            }

            /// <summary>
            /// ParentId, Limit and StartIndex only reach the query when supplied. For example,
            /// Limit=20 with StartIndex=null adds the limit pair and no start index pair.
            /// </summary>
            public async Task<List<Item>?> GetLatestItemsAsync(
                GetDriveAllTokens_RES.Fnos_credentials user,
                string? ParentId,
                int? Limit,
                int? StartIndex,
                bool ForceRefresh)
            {
                var query = new Dictionary<string, string>
                {
                    [FnosCollectionTypeAllUrlKey] = FnosLatestFieldsValue,
                    [FnosTypeKey] = FnosLatestTypeValue
                };
                if (ParentId != null)
                    query[FnosParentIdKey] = ParentId;
                if (Limit.HasValue)
                    query[FnosLimitKey] = Limit.ToString();
                if (StartIndex.HasValue)
                    query[FnosStartIndexKey] = StartIndex.ToString();
                var host = BuildBaseUrl(user) ?? string.Empty;
                var qs = string.Join(UrlJoinAnd, query.Select(kv => $"{kv.Key}={kv.Value}")) ?? string.Empty;
                var url = $"{host}{ApiFnosUsers}{user.fnos_user_id}{ApiFnosItemsLatest}{qs}";
                // The same key string is built in the library, episode and similar methods, so all
                // of them use one key per token and Fnos user.
                var cacheKey = $"{FnosCacheKeyTokenPrefix}{user.token}{FnosCacheKeyUserSegment}{user.fnos_user_id}{FnosCacheKeySuffix}";

                // ForceRefresh is passed as the validator flag; this call sends with
                // SendFetchWithAuth instead of the other helpers.
                var (success, result) = await ValidateDriveWithFlagAsync(url, cacheKey, () => SendFetchWithAuth(user, url), ForceRefresh);
                if (!success || string.IsNullOrEmpty(result))
                {
                    LogService.Log($"{LatestGetFailedPrefix}{url}");
                    return null;
                }
                var info = Json.ToObjectAsync<List<Item>>(result);
                if (info == null)
                {
                    LogService.Log($"{LatestDeserializeFailedPrefix}{url}{JsonResponsePrefix}{result}");
                    return null;
                }
                return info;
            }

            /// <summary>
            /// When ByPath is true or item is null, the user views URL built below is requested
            /// unchanged. Otherwise it is replaced by an items query under the item.
            /// </summary>
            public async Task<MediaLibraryInfo?> GetLibraryChildItemsAsync(
                GetDriveAllTokens_RES.Fnos_credentials user,
                bool ByPath = false,
                Item? item = null,
                int? StartIndex = null,
                int? Limit = null)
            {
                var host = BuildBaseUrl(user) ?? string.Empty;
                var url = host + ApiFnosUsers + user.fnos_user_id + ApiFnosUserViews;
                if (!ByPath && item != null)
                {
                    string? SortOrder = null;
                    string? OrderBy = null;
                    // A stored sort rule is looked up only when the item has an Id and its
                    // collection type maps to a non-empty value. Otherwise SortOrder and OrderBy
                    // stay null and no sort pairs are added.
                    if (!string.IsNullOrEmpty(item.Id))
                    {
                        var collectionType = MapCollectionType(item.CollectionType ?? string.Empty);
                        if (!string.IsNullOrEmpty(collectionType))
                        {
                            var SortRule = await NtHelper.Query_FnosSortRule(user.user_id, item!.Id, collectionType);
                            if(SortRule != null)
                            {
                                // Code 0 is treated as success. A null data block still leaves
                                // both sort values null.
                                if (SortRule.code == 0)
                                {
                                    SortOrder = SortRule.data?.sort_order;
                                    OrderBy = SortRule.data?.order_by;
                                }
                                else
                                {
                                    LogService.Log($"获取Fnos排序规则失败：{SortRule},用户信息：{user.user_id}，剧集信息：{item}");
                                }
                            }
                            else
                            {
                                LogService.Log($"获取Fnos排序规则失败：用户信息：{user.user_id}，剧集信息：{item}");
                            }
                        }
                        else
                        {
                            LogService.Log($"不支持的Fnos的 CollectionType{item!.CollectionType}");
                        }
                    }
                    var query = new Dictionary<string, string>
                    {
                        [FnosItemsFilterKey] = FnosItemsFilterValue
                    };
                    if (StartIndex.HasValue)
                        query[FnosStartIndexKey] = StartIndex.ToString();
                    if(Limit.HasValue)
                        query[FnosLimitKey] = Limit.ToString();
                    if (item != null)
                    {
                        // ParentId is set even when item.Id is empty, because only the sort-rule
                        // lookup above was gated on the Id.
                        query[FnosParentIdKey] = item.Id;
                        if (item.CollectionType == FnosMediaTypeMovie)
                        {
                            query[FnosTypeKey] = FnosTypeValueMovie;
                            query[FnosUseOriginalTitleKey] = "true";
                        }
                        else if (item.CollectionType == FnosMediaTypeTV)
                        {
                            query[FnosTypeKey] = FnosTypeValueSeriesFolder;
                            query[FnosUseOriginalTitleKey] = "true";
                        }
                        else if (item.CollectionType == null && item.Type == FnosMediaTypeMusicVideo)
                        {
                            // A music video without a collection type gets a default ordering. A
                            // stored OrderBy below overwrites it because it is written to the same
                            // key later.
                            query[FnosOrderByKey] = FnosMusicVideoOrderByValue;
                        }
                        if (SortOrder != null)
                        {
                            // The stored sort_order value goes under the sort-by key, and order_by
                            // goes under the order-by key.
                            query[FnosSortByKey] = SortOrder;
                        }
                        if (OrderBy != null)
                        {
                            query[FnosOrderByKey] = OrderBy;
                        }
                    }
                    // Music libraries send UrlJoinKhz under the fields key, and every other type
                    // sends the sort-all value. Either way, any earlier value for that key is
                    // replaced.
                    if(item?.CollectionType == FnosMediaTypeMusicLibrary)
                    {
                        query[FnosCollectionTypeAllUrlKey] = UrlJoinKhz;//音乐类型视频
                    }
                    else
                    {
                        query[FnosCollectionTypeAllUrlKey] = FnosApiNetWork.apiItemsSortAll;//电视剧、电影、视频|合集
                    }
                    var qs = string.Join(UrlJoinAnd, query.Select(kv => $"{kv.Key}={kv.Value}")) ?? string.Empty;
                    // The views URL is discarded here, and the request goes to the items query
                    // path with the assembled query string.
                    url = $"{host}{ApiFnosUsers}{user.fnos_user_id}{ApiFnosItemsQuery}{qs}";
                }
                var cacheKey = $"{FnosCacheKeyTokenPrefix}{user.token}{FnosCacheKeyUserSegment}{user.fnos_user_id}{FnosCacheKeySuffix}";

                // ByPath doubles as the validator flag, so only path-based view requests pass
                // true. The session-style GET sends the request.
                var (success, result) = await ValidateDriveWithFlagAsync(url, cacheKey, () => SendSessionGet(user, url), ByPath);
                if (!success || string.IsNullOrEmpty(result))
                {
                    LogService.Log($"{MediaGetFailedPrefix}{url}");
                    return null;
                }

                // Deserialize into MediaLibraryInfo
                var info = Json.ToObjectAsync<MediaLibraryInfo>(result);
                if (info == null)
                {
                    LogService.Log($"{MediaDeserializeFailedPrefix}{url}{JsonResponsePrefix}{result}");
                    return null;
                }
                return info;
            }

            /// <summary>
            /// Scans the stored credentials for the entry whose user_id equals UserId and returns
            /// the first non-empty of nick_name, username or user_id. For example, an empty
            /// nick_name with username "admin" returns "admin". If the token fetch yields nothing
            /// or no entry matches, it returns an empty string.
            /// </summary>
            public async Task<string> GetFnosUserName(string UserId)
            {
                string newname = string.Empty;
                var ResultTokens = await GetDriveTokensAsync();
                IEnumerable<GetDriveAllTokens_RES.Fnos_credentials>? user = ResultTokens?.data?.fnos_credentials;
                foreach (var found in user ?? Enumerable.Empty<GetDriveAllTokens_RES.Fnos_credentials>())
                {
                    if (found.user_id == UserId)
                    {
                        newname = !string.IsNullOrEmpty(found?.nick_name) ? found.nick_name :
                                  !string.IsNullOrEmpty(found?.username) ? found.username :
                                  !string.IsNullOrEmpty(found?.user_id) ? found.user_id : UserId;
                        // Stops at the first match, so a duplicate user_id later in the list is
                        // never read.
                        break;
                    }
                }
                return newname;
            }

            /// <summary>
            /// Requests the episodes of SeriesId, sending the Fnos user id as a query value. Unlike
            /// the calls above, ValidateDriveAsync takes no flag here.
            /// </summary>
            public async Task<EmbyTVSeriesEpisodeInfo?> GetTVSeriesEpisodeInfoAsync(
                GetDriveAllTokens_RES.Fnos_credentials user,
                string SeasonId,
                string SeriesId)
            {
                var query = new Dictionary<string, string>
                {
                    [FnosCollectionTypeAllUrlKey] = FnosEpisodeFieldsValue,
                    [NetQuery.UserId] = user.fnos_user_id
                };
                // An empty or null SeasonId omits the season filter, so the request is not
                // narrowed to a single season.
                if (!string.IsNullOrEmpty(SeasonId))
                {
                    query[FnosSeasonIdKey] = SeasonId;
                }
                var host = BuildBaseUrl(user) ?? string.Empty;
                var qs = string.Join(UrlJoinAnd, query.Select(kv => $"{kv.Key}={kv.Value}")) ?? string.Empty;
                var url = $"{host}{ApiFnosShows}{SeriesId}{ApiFnosEpisodesQuery}{qs}";
                var cacheKey = $"{FnosCacheKeyTokenPrefix}{user.token}{FnosCacheKeyUserSegment}{user.fnos_user_id}{FnosCacheKeySuffix}";

                var (success, result) = await ValidateDriveAsync(url, cacheKey, () => SendQueryGet(user, url));
                if (!success || string.IsNullOrEmpty(result))
                {
                    LogService.Log($"{TvInfoGetFailedPrefix}{url}");
                    return null;
                }
                var info = Json.ToObjectAsync<EmbyTVSeriesEpisodeInfo>(result);
                if (info == null)
                {
                    LogService.Log($"{TvInfoDeserializeFailedPrefix}{url}{JsonResponsePrefix}{result}");
                    return null;
                }
                return info;
            }

            public async Task<EmbyTVSeriesNextUpInfo?> GetFnosSimilarAsync(
                GetDriveAllTokens_RES.Fnos_credentials user,
                string Id)
            {
                var host = BuildBaseUrl(user) ?? string.Empty;
                // The similar-items path comes from a template with the item id substituted. The
                // user id is appended after a literal "?", not through the query dictionary.
                var url = $"{host}{FnosApiNetWork.apiItemsSimilar.ReplaceItemId_Id(Id)}?{NetQuery.UserId}={user.fnos_user_id}";
                var cacheKey = $"{FnosCacheKeyTokenPrefix}{user.token}{FnosCacheKeyUserSegment}{user.fnos_user_id}{FnosCacheKeySuffix}";

                var (success, result) = await ValidateDriveAsync(url, cacheKey, () => SendTokenGet(user, url));
                if (!success || string.IsNullOrEmpty(result))
                {
                    LogService.Log($"{FnosSimilarGetFailedPrefix}{url}");
                    return null;
                }
                var info = Json.ToObjectAsync<EmbyTVSeriesNextUpInfo>(result);
                // A null model is logged, but the return statement still hands that null back to
                // the caller.
                if (info == null) LogService.Log($"{FnosSimilarDeserializeFailedPrefix}{url}{JsonResponsePrefix}{result}");
                return info;
            }
        }
    }
}
