/*
 * Builds query URLs against a media server's user-library endpoints and turns the JSON replies
 * into item lists, library pages, episode lists, next-up entries and item details; it also looks
 * up a user's display name from stored drive tokens. Each fetch method follows the same path: it
 * resolves the base URL from the credentials, collects query pairs in a dictionary, joins them
 * into the URL and stores that URL on a per-call context. It then hands the URL, a token header
 * and the context's fetch method to a NetDiskHelper validator. A failed fetch, an empty body or a
 * null parse result is logged with the URL and yields null. GetMediaLibrary alone first reads a
 * saved sort rule through NtHelper and folds it into the query.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using static Evtavo.Helpers.NtHelperRecord;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;
using Evtavo.Services;
using Newtonsoft.Json;
using static Evtavo.Helpers.EmbyRecord;
using System.Linq;
using Jellyfin_credentials = Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials;
using cnDic = Resources.StringPool;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        public partial class JellyfinNetDisk : NetDiskHelper.NetDiskBase
        {
            /// <summary>
            /// jellyfin的getitems,来源user_library
            /// </summary>
            public static async Task<List<Item>?> GetItems(Jellyfin_credentials credentials, string? parentId = null, int? startIndex = 0, int? limit = 20, bool forceRefresh = false)
                {
                    // The context keeps the credentials and later the finished URL, and its
                    // GetWithTokenAsyncB method is what the validator is given to perform the
                    // request.
                    var context = new GetWithTokenRequestB { Credential = credentials };
                    // Despite its name, this dictionary holds every query pair of the request, and
                    // the two pairs set here are present on every call.
                    var excludeItemTypes = new Dictionary<string, string>
                    {
                        [cnDic.amx()] = cnDic.aNC(),
                        [cnDic.aNc()] = cnDic.aND()
                    };
                    // Optional pairs are added only when non-null. With the defaults (parentId
                    // null, startIndex 0, limit 20) the query carries four pairs: the two fixed
                    // ones plus startIndex "0" and limit "20", with no parent pair.
                    if (parentId != null) excludeItemTypes[cnDic.aNd()] = parentId;
                    if (startIndex != null) excludeItemTypes[cnDic.aNE()] = startIndex.ToString();
                    if (limit != null) excludeItemTypes[cnDic.aNe()] = limit.ToString();
                    // When BuildBaseUrl returns null, the URL is built on cnDic.GetString5()
                    // instead, so this line does not throw.
                    string baseUrl = BuildBaseUrl(credentials) ?? cnDic.GetString5();

                    // Each pair becomes key=value, and the pairs are joined with cnDic.QB() after
                    // the path segment built from jellyfin_user_id.
                    var queryString = excludeItemTypes.Select(kv => $"{kv.Key}={kv.Value}");
                    var url = $"{baseUrl}{cnDic.amy()}{credentials.jellyfin_user_id}{cnDic.aNF()}{string.Join(cnDic.QB(), queryString)}";
                    // Url is set before the context's method is handed over, so the context and
                    // the url argument describe the same request.
                    context.Url = url;
                    var headers = cnDic.amZ() + credentials.token;
                    // forceRefresh is passed straight through; Item1 reports success and Item2
                    // holds the response body.
                    var result = await NetDiskHelper.ValidateDriveWithFlagAsync(url, headers, context.GetWithTokenAsyncB, forceRefresh);

                    // A failed check and an empty body are both treated as failure and give null,
                    // logged with the URL only.
                    if (!result.Item1 || string.IsNullOrEmpty(result.Item2))
                    {

                        LogService.Log(cnDic.aOC() + url, cnDic.aNG(), cnDic.Sq());
                        return null;
                    }
                    // A body that parses to null is logged together with the raw body, so the
                    // unexpected payload can be inspected.
                    var list = Json.ToObjectAsync<List<Item>>(result.Item2);
                    if (list == null)
                    {
                        LogService.Log(cnDic.aNg() + url + cnDic.aNb() + result.Item2, cnDic.aNG(), cnDic.Sq());
                        return null;
                    }

                    return list;
                }

            /// <summary>
            /// jellyfin的getitems,来源user_library
            /// </summary>
            public static async Task<MediaLibraryInfo?> GetMediaLibrary(Jellyfin_credentials credentials, bool forceRefresh = false, Item? library = null, int? limit = 20, int? startIndex = 0)
            {
                // Starts from the plain library URL, which is replaced below only when a library
                // is passed.
                var context = new GetWithTokenRequestC { Credential = credentials };
                string baseUrl = BuildBaseUrl(credentials) ?? cnDic.GetString5();
                string url = $"{baseUrl}{cnDic.amy()}{credentials.jellyfin_user_id}{cnDic.aOc()}";

                // The saved sort rule and the library-specific query are applied only when a
                // library is given; otherwise the request falls back to
                // the plain URL built above, with no paging, sort or type filters.
                if (library != null)
                {
                    string? sortOrder = null;
                    string? orderBy = null;
                    // The saved sort needs both an Id and a mapped type; a library without an Id
                    // still gets the paging and type pairs below, just no saved sort.
                    if (!string.IsNullOrEmpty(library.Id))
                    {
                        // A CollectionType that maps to null or empty skips the sort lookup and
                        // logs the raw CollectionType instead.
                        string? type = MapLibraryTypeName(library.CollectionType ?? string.Empty);

                        if (!string.IsNullOrEmpty(type))
                        {
                            // The rule is looked up by credentials.user_id, whereas the URL path
                            // uses credentials.jellyfin_user_id.
                            var jellyfinSortRule = await NtHelper.Query_JellyfinSortRule(credentials.user_id, library.Id, type);
                            if (jellyfinSortRule != null)
                            {
                                // Only code 0 counts as success; any other code leaves sortOrder
                                // and orderBy null and logs the response, credentials and library.
                                if (jellyfinSortRule.code == 0)
                                {
                                    sortOrder = jellyfinSortRule.data?.sort_order;
                                    orderBy = jellyfinSortRule.data?.order_by;
                                }
                                else
                                {
                                    LogService.Log(cnDic.aNH() + jellyfinSortRule + cnDic.aNh() + credentials + cnDic.aNI() + library, cnDic.aNi(), cnDic.Sq());
                                }
                            }
                            else
                            {
                                LogService.Log(cnDic.aNJ() + credentials + cnDic.aNI() + library, cnDic.aNi(), cnDic.Sq());
                            }
                        }
                        else
                        {
                            LogService.Log(cnDic.aNj() + library.CollectionType, cnDic.aNi(), cnDic.Sq());
                        }


                    }
                    // A later assignment to an existing key overwrites the earlier value, and the
                    // sort step below relies on this.
                    var excludeItemTypes = new Dictionary<string, string>
                    {
                        [cnDic.aNK()] = cnDic.aNk()
                    };
                    if (limit != null) excludeItemTypes[cnDic.aNe()] = limit.ToString();
                    if (startIndex != null) excludeItemTypes[cnDic.aNE()] = startIndex.ToString();
                    if (library != null)
                    {
                        excludeItemTypes[cnDic.aNd()] = library.Id;
                        // Two CollectionType values each get a type pair plus the same
                        // cnDic.GetString9() pair; a library with no CollectionType whose Type
                        // equals cnDic.agh() instead gets a default aNl value.
                        if (library.CollectionType == cnDic.aJa())
                        {
                            excludeItemTypes[cnDic.aNc()] = cnDic.Rd();
                            excludeItemTypes[cnDic.aNL()] = cnDic.GetString9();
                        }
                        else if (library.CollectionType == cnDic.aJA())
                        {
                            excludeItemTypes[cnDic.aNc()] = cnDic.VO();
                            excludeItemTypes[cnDic.aNL()] = cnDic.GetString9();
                        }
                        else if (library.CollectionType == null && library.Type == cnDic.agh())
                        {
                            excludeItemTypes[cnDic.aNl()] = cnDic.aNM();
                        }
                        // Saved sort values are applied last. For a library with a null
                        // CollectionType and a matching Type, aNl first holds cnDic.aNM(); if the
                        // rule supplied order_by, that value replaces it, so the saved rule wins
                        // over the default.
                        if (sortOrder != null) excludeItemTypes[cnDic.aNm()] = sortOrder;
                        if (orderBy != null) excludeItemTypes[cnDic.aNl()] = orderBy;
                    }
                    // The amx pair is set on every path: cnDic.aNN() for one CollectionType and
                    // cnDic.aNn() for every other value, including null.
                    if (library?.CollectionType == cnDic.aiz())
                    {
                        excludeItemTypes[cnDic.amx()] = cnDic.aNN();
                    }
                    else
                    {
                        excludeItemTypes[cnDic.amx()] = cnDic.aNn();
                    }

                    var queryString = excludeItemTypes.Select(kv => $"{kv.Key}={kv.Value}");
                    // The URL is rebuilt with cnDic.aNO() instead of cnDic.aOc() after the user
                    // id, followed by the joined query.
                    url = $"{baseUrl}{cnDic.amy()}{credentials.jellyfin_user_id}{cnDic.aNO()}{string.Join(cnDic.QB(), queryString)}";

                }
                context.Url = url;
                var headers = cnDic.amZ() + credentials.token;
                // This follows the same validator path as GetItems, using GetWithTokenAsyncC and
                // passing forceRefresh through.
                var result = await NetDiskHelper.ValidateDriveWithFlagAsync(url, headers, context.GetWithTokenAsyncC, forceRefresh);

                if (!result.Item1 || string.IsNullOrEmpty(result.Item2))
                {

                    LogService.Log(cnDic.aOD() + url, cnDic.aNi(), cnDic.Sq());
                    return null;
                }
                // The body is read as a single MediaLibraryInfo object rather than a list; a null
                // result is logged with the body and returns null.
                var list = Json.ToObjectAsync<MediaLibraryInfo>(result.Item2);
                if (list == null)
                {
                    LogService.Log(cnDic.aNP() + url + cnDic.aNb() + result.Item2, cnDic.aNi(), cnDic.Sq());
                    return null;
                }

                return list;

            }

            /// <summary>
            /// 获取用户昵称
            /// </summary>
            public static async Task<string> GetUserNickName(string userId)
            {
                // This value is returned unchanged when the tokens cannot be fetched, no
                // credentials are present, or no entry matches userId.
                string name = cnDic.GetString5();
                var cans = await NetDiskHelper.GetDriveTokensAsync();
                // A null response or a missing list becomes an empty sequence, so the loop simply
                // does not run.
                var account = cans?.data?.jellyfin_credentials ?? Enumerable.Empty<GetDriveAllTokens_RES.Jellyfin_credentials>();
                foreach (var item in account)
                {
                    if (item.user_id == userId)
                    {
                        // 优先用昵称，其次用户名，最后用用户ID
                        name = !string.IsNullOrEmpty(item?.nick_name) ? item.nick_name :
                               !string.IsNullOrEmpty(item?.username) ? item.username :
                               !string.IsNullOrEmpty(item?.user_id) ? item.user_id :
                               userId;
                        // The loop stops at the first credential whose user_id matches, and later
                        // duplicates are ignored. The user_id fallback equals userId here because
                        // the match has just been checked.
                        break;
                    }
                }
                return name;
            }


            /// <summary>
            /// 剧集列表
            /// </summary>
            public static async Task<EmbyTVSeriesEpisodeInfo?> GetTVSeriesEpisodes(Jellyfin_credentials credentials, string seasonId, string episodeId)
            {
                // Unlike the library calls, this request passes the user id as a query pair
                // instead of in the path.
                var context = new EpisodeContext { Credential = credentials };
                var excludeItemTypes = new Dictionary<string, string>
                {
                    [cnDic.amx()] = cnDic.aNp(),
                    [cnDic.amq()] = credentials.jellyfin_user_id,
                };
                // The season pair is added only for a non-empty seasonId, while episodeId is
                // always placed in the path.
                if (!string.IsNullOrEmpty(seasonId)) excludeItemTypes[cnDic.aNQ()] = seasonId;
                string baseUrl = BuildBaseUrl(credentials) ?? cnDic.GetString5();

                var queryString = excludeItemTypes.Select(kv => $"{kv.Key}={kv.Value}");
                var url = $"{baseUrl}{cnDic.aNq()}{episodeId}{cnDic.aNR()}{string.Join(cnDic.QB(), queryString)}";
                context.Url = url;
                var headers = cnDic.amZ() + credentials.token;
                // ValidateDriveAsync takes no forceRefresh flag, so this method has no way to
                // request a refresh.
                var result = await NetDiskHelper.ValidateDriveAsync(url, headers, context.GetWithTokenAsyncE);

                if (!result.Item1 || string.IsNullOrEmpty(result.Item2))
                {

                    LogService.Log(cnDic.aOd() + url, cnDic.aNS(), cnDic.Sq());
                    return null;
                }
                var list = Json.ToObjectAsync<EmbyTVSeriesEpisodeInfo>(result.Item2);
                if (list == null)
                {
                    LogService.Log(cnDic.aOE() + url + cnDic.aNb() + result.Item2, cnDic.aNS(), cnDic.Sq());
                    return null;
                }

                return list;
            }

            /// <summary>
            /// 获取正在观看
            /// </summary>
            public static async Task<EmbyTVSeriesNextUpInfo?> GetTVSeriesNextUp(Jellyfin_credentials credentials, string itemId)
            {
                var context = new NextUpContext { Credential = credentials };
                string baseUrl = BuildBaseUrl(credentials) ?? cnDic.GetString5();
                // All four pairs are fixed and itemId travels as a query value; the path between
                // the base URL and the query is the constant cnDic.aNq() plus cnDic.aOI().
                var excludeItemTypes = new Dictionary<string, string>
                {
                    [cnDic.amx()] = cnDic.aOF(),
                    [cnDic.amq()] = credentials.jellyfin_user_id,
                    [cnDic.aOG()] = itemId,
                    [cnDic.aOH()] = cnDic.Rd()
                };

                var queryString = excludeItemTypes.Select(kv => $"{kv.Key}={kv.Value}");
                var url = $"{baseUrl}{cnDic.aNq()}{cnDic.aOI()}{string.Join(cnDic.QB(), queryString)}";
                context.Url = url;
                var headers = cnDic.amZ() + credentials.token;
                // Failure and null-parse handling match the episode list and are logged under the
                // same category, cnDic.aNS().
                var result = await NetDiskHelper.ValidateDriveAsync(url, headers, context.GetWithTokenAsyncF);

                if (!result.Item1 || string.IsNullOrEmpty(result.Item2))
                {

                    LogService.Log(cnDic.aOJ() + url, cnDic.aNS(), cnDic.Sq());
                    return null;
                }
                var list = Json.ToObjectAsync<EmbyTVSeriesNextUpInfo>(result.Item2);
                if (list == null)
                {
                    LogService.Log(cnDic.aOK() + url + cnDic.aNb() + result.Item2, cnDic.aNS(), cnDic.Sq());
                    return null;
                }

                return list;
            }

            /// <summary>
            /// jellyfin的getitems,来源user_library
            /// </summary>
            public static async Task<EmbyVideoDetailInfo?> GetItemDetail(Jellyfin_credentials credentials, string itemId, bool forceRefresh = false)
            {
                var context = new DetailContext { Credential = credentials };

                // Only one fixed pair is sent, because the item is addressed through the path with
                // itemId placed between cnDic.aJG() and cnDic.Qa().
                var excludeItemTypes = new Dictionary<string, string>
                   {
                       [cnDic.amx()] = cnDic.amY(),
                   };
                string baseUrl = BuildBaseUrl(credentials) ?? cnDic.GetString5();

                var queryString = excludeItemTypes.Select(kv => $"{kv.Key}={kv.Value}");
                string url = $"{baseUrl}{cnDic.amy()}{credentials.jellyfin_user_id}{cnDic.aJG()}{itemId}{cnDic.Qa()}{string.Join(cnDic.QB(), queryString)}";
                context.Url = url;

                // This header also appends cnDic.amz() and the class's UserAgent, and
                // GetWithTokenUserAgentAsync is the context method that sends it.
                var headers = cnDic.amZ() + credentials.token + cnDic.amz() + UserAgent;
                var result = await NetDiskHelper.ValidateDriveWithFlagAsync(url, headers, context.GetWithTokenUserAgentAsync, forceRefresh);

                if (!result.Item1 || string.IsNullOrEmpty(result.Item2))
                {
                    LogService.Log(cnDic.aOb() + url, cnDic.aNa(), cnDic.Sq());
                    return null;
                }
                // The body is parsed as EmbyVideoDetailInfo; a null result logs the URL and body
                // under cnDic.aNa() and returns null.
                var list = Json.ToObjectAsync<EmbyVideoDetailInfo>(result.Item2);
                if (list == null)
                {
                    LogService.Log(cnDic.aNB() + url + cnDic.aNb() + result.Item2, cnDic.aNa(), cnDic.Sq());
                    return null;
                }

                return list;

            }
        }
    }
}
