/*
 * Queries an Emby server for a stored account: resume lists, hiding items from resume, one item's
 * detail, the children of a parent, and a library's contents, plus a display name for an account.
 * Each private fetch builds a query dictionary and appends it to the server base URL and the
 * account's emby_user_id path. It then hands a RequestContext's SendAsync to
 * ValidateDriveWithFlagAsync, together with a token-based cache key and the caller's key flag. A
 * failed request, an empty body or a body that parses to null is logged and returned as null, so
 * callers must check for null. A library listing may first fetch a stored sort rule before its
 * query is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Evtavo.Services;
using Newtonsoft.Json;
using Resources;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        public partial class EmbyNetDisk : NetDiskBase
        {
            /// <summary>
            /// Delegates wholly to LoadResumeVideos, passing startIndex and limit through
            /// unchanged, null included.
            /// </summary>
            public async Task<EmbyRecord.GetResume_RES> GetResume(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials Emby_credentials, int? startIndex, int? limit)
            {
                return await LoadResumeVideos(Emby_credentials, startIndex, limit);
            }

            /// <summary>
            /// Passes the credentials and item id straight to LoadHideFromResume and returns its
            /// result.
            /// </summary>
            public async Task<EmbyRecord.GetHideFromResume_RES> GetHideFromResume(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials Emby_credentials, string itemId)
            {
                return await LoadHideFromResume(Emby_credentials, itemId);
            }

            private async Task<EmbyRecord.EmbyVideoDetailInfo?> GetVideoDetail(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials Emby_credentials, string Id, bool key)
            {
                // SendAsync reads Credentials and Url when it runs, so both are set before the
                // method is handed to the validator.
                RequestContext requestContext = new RequestContext();
                requestContext.Credentials = Emby_credentials;
                Dictionary<string, string> query = new Dictionary<string, string>
                {
                    [StringPool.ImagesQueryKey()] = StringPool.DetailImagesValue()
                };
                // When BuildBaseUrl yields null, the GetString5 value is used as the base instead,
                // the same value GetNetDiskUserName starts from.
                string serverUrl = BuildBaseUrl(requestContext.Credentials) ?? StringPool.GetString5();
                IEnumerable<string> pairs = query.Select((KeyValuePair<string, string> pair) => $"{pair.Key}={pair.Value}");
                // The item id goes into the path rather than the query, so the only query pair
                // here is the images setting.
                requestContext.Url = $"{serverUrl}{StringPool.UsersPathSegment()}{requestContext.Credentials.emby_user_id}{StringPool.ItemsPathSegment()}{Id}{StringPool.QueryStart()}{string.Join(StringPool.QueryJoiner(), pairs)}";
                // This key appends the baseUrl field after a separator, so it differs from the
                // token-only key that GetItems and GetMediaLibrary use for the same token.
                string cacheKey = StringPool.TokenCacheKeyPrefix() + requestContext.Credentials.token + StringPool.CacheKeySeparator() + baseUrl;
                (bool success, string response) datas = await ValidateDriveWithFlagAsync(requestContext.Url, cacheKey, requestContext.SendAsync, key);
                // A failed request and an empty body are handled alike: the URL is logged and null
                // is returned.
                if (!datas.success || string.IsNullOrEmpty(datas.response))
                {
                    LogService.Log(StringPool.DetailRequestFailedMessage() + requestContext.Url, StringPool.DetailLogTag(), StringPool.LogSource(), 3397);
                    return null;
                }

                // ToObjectAsync is not awaited here and returns the parsed object itself; when it
                // yields null, the raw response is logged next to the URL.
                EmbyRecord.EmbyVideoDetailInfo? data = Json.ToObjectAsync<EmbyRecord.EmbyVideoDetailInfo>(datas.response);
                if (data == null)
                {
                    LogService.Log(StringPool.DetailParseFailedMessage() + requestContext.Url + StringPool.ResponseSeparator() + datas.response, StringPool.DetailLogTag(), StringPool.LogSource(), 3404);
                    return null;
                }

                return data;
            }

            /// <summary>
            /// Lists items for the account's Emby user with two fixed query pairs. Optional
            /// arguments add a pair only when present: with parentId "p1", startIndex 20 and limit
            /// null, the query has four pairs, the two fixed ones plus ParentId and StartIndex, and
            /// no Limit. Returns null if the request or the parse fails.
            /// </summary>
            private async Task<List<EmbyRecord.Item>?> GetItems(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials Emby_credentials, string parentId, int? startIndex, int? limit, bool key)
            {
                RequestContext requestContext = new RequestContext();
                requestContext.Credentials = Emby_credentials;
                Dictionary<string, string> query = new Dictionary<string, string>
                {
                    [StringPool.ImagesQueryKey()] = StringPool.ItemsImagesValue(),
                    [StringPool.ItemTypesQueryKey()] = StringPool.ItemsItemTypesValue()
                };
                if (parentId != null)
                {
                    query[StringPool.ParentIdQueryKey()] = parentId;
                }

                if (startIndex.HasValue)
                {
                    // ToString on the nullable int gives its plain digits, for example "20".
                    query[StringPool.StartIndexQueryKey()] = startIndex.ToString();
                }

                if (limit.HasValue)
                {
                    query[StringPool.LimitQueryKey()] = limit.ToString();
                }

                string serverUrl = BuildBaseUrl(requestContext.Credentials) ?? StringPool.GetString5();
                IEnumerable<string> pairs = query.Select((KeyValuePair<string, string> pair) => $"{pair.Key}={pair.Value}");
                requestContext.Url = $"{serverUrl}{StringPool.UsersPathSegment()}{requestContext.Credentials.emby_user_id}{StringPool.ItemsQueryPath()}{string.Join(StringPool.QueryJoiner(), pairs)}";
                // The key depends only on the token, so every item and library listing for one
                // token shares it.
                string cacheKey = StringPool.TokenCacheKeyPrefix() + requestContext.Credentials.token;
                (bool success, string response) datas = await ValidateDriveWithFlagAsync(requestContext.Url, cacheKey, requestContext.SendAsync, key);
                if (!datas.success || string.IsNullOrEmpty(datas.response))
                {
                    LogService.Log(StringPool.ItemsRequestFailedMessage() + requestContext.Url, StringPool.ItemsLogTag(), StringPool.LogSource(), 3358);
                    return null;
                }

                // The body must parse as a list of items; a null result is logged with the raw
                // response.
                List<EmbyRecord.Item>? data = Json.ToObjectAsync<List<EmbyRecord.Item>>(datas.response);
                if (data == null)
                {
                    LogService.Log(StringPool.ItemsParseFailedMessage() + requestContext.Url + StringPool.ResponseSeparator() + datas.response, StringPool.ItemsLogTag(), StringPool.LogSource(), 3365);
                    return null;
                }

                return data;
            }

            /// <summary>
            /// Lists the children of a library, folder or playlist, optionally applying a stored
            /// per-user sort rule. With Item null, no ParentId, type filter or sort rule is added;
            /// only the default pair, any paging values and the images pair are sent.
            /// </summary>
            private async Task<EmbyRecord.MediaLibraryInfo?> GetMediaLibrary(NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials Emby_credentials, bool key, EmbyRecord.Item? Item, int? limit, int? startIndex)
            {
                RequestContext requestContext = new RequestContext();
                requestContext.Credentials = Emby_credentials;
                string sortOrder = null;
                string orderBy = null;
                // The stored sort rule is consulted only when key is false and the item has a
                // non-empty id; otherwise sortOrder and orderBy stay null.
                if (!key && Item != null && !string.IsNullOrEmpty(Item.Id))
                {
                    // A null CollectionType is passed as an empty string; if the resolved name is
                    // empty, the lookup is skipped and the collection type is logged.
                    string item = ResolveProviderName(Item.CollectionType ?? string.Empty);
                    if (!string.IsNullOrEmpty(item))
                    {
                        // The lookup uses the app account's user_id, not emby_user_id, together
                        // with the library's id and the resolved name.
                        NtHelperRecord.Query_EmbySortRule_RES? sortRuleResponse = await NtHelper.Query_EmbySortRule(requestContext.Credentials.user_id, Item.Id, item);
                        if (sortRuleResponse != null)
                        {
                            // Only code 0 counts as success; data may still be null, which leaves
                            // both sort values null.
                            if (sortRuleResponse.code == 0)
                            {
                                sortOrder = sortRuleResponse.data?.sort_order;
                                orderBy = sortRuleResponse.data?.order_by;
                            }
                            else
                            {
                                // A non-zero code is logged with the whole response, the
                                // credentials and the item, and listing continues without a stored
                                // sort.
                                LogService.Log($"{StringPool.SortRuleFailedMessage()}{sortRuleResponse}{StringPool.CredentialsLabel()}{requestContext.Credentials}{StringPool.ItemLabel()}{Item}", StringPool.LibraryLogTag(), StringPool.LogSource(), 3231);
                            }
                        }
                        else
                        {
                            LogService.Log($"{StringPool.SortRuleEmptyMessage()}{requestContext.Credentials}{StringPool.ItemLabel()}{Item}", StringPool.LibraryLogTag(), StringPool.LogSource(), 3236);
                        }
                    }
                    else
                    {
                        LogService.Log(StringPool.SortTypeFailedMessage() + Item.CollectionType, StringPool.LibraryLogTag(), StringPool.LogSource(), 3241);
                    }
                }

                Dictionary<string, string> query = new Dictionary<string, string>
                {
                    [StringPool.LibraryDefaultQueryKey()] = StringPool.LibraryDefaultQueryValue()
                };
                if (limit.HasValue)
                {
                    query[StringPool.LimitQueryKey()] = limit.ToString();
                }

                if (startIndex.HasValue)
                {
                    query[StringPool.StartIndexQueryKey()] = startIndex.ToString();
                }

                if (Item != null)
                {
                    // ParentId is set even when Item.Id is empty, because this block checks only
                    // that Item is non-null.
                    query[StringPool.ParentIdQueryKey()] = Item.Id;
                    // Movie and TV show collections each get their own item type and the same
                    // secondary pair. A playlist is recognised by a null CollectionType plus its
                    // Type, and it gets a fixed SortBy value.
                    if (Item.CollectionType == StringPool.MoviesCollectionType())
                    {
                        query[StringPool.ItemTypesQueryKey()] = StringPool.MovieItemType();
                        query[StringPool.LibrarySecondaryQueryKey()] = StringPool.GetString9();
                    }
                    else if (Item.CollectionType == StringPool.TvShowsCollectionType())
                    {
                        query[StringPool.ItemTypesQueryKey()] = StringPool.SeriesItemType();
                        query[StringPool.LibrarySecondaryQueryKey()] = StringPool.GetString9();
                    }
                    else if (Item.CollectionType == null && Item.Type == StringPool.PlaylistItemType())
                    {
                        query[StringPool.SortByQueryKey()] = StringPool.PlaylistSortByValue();
                    }

                    // Stored sort values are applied last and overwrite earlier ones: for a
                    // playlist whose rule has an order_by, SortBy first gets the playlist value
                    // and is then replaced by order_by.
                    if (sortOrder != null)
                    {
                        query[StringPool.SortOrderQueryKey()] = sortOrder;
                    }

                    if (orderBy != null)
                    {
                        query[StringPool.SortByQueryKey()] = orderBy;
                    }
                }

                // Images are enabled only for a photos collection; any other case sends the
                // disabled value.
                if (Item?.CollectionType == StringPool.PhotosCollectionType())
                {
                    query[StringPool.ImagesQueryKey()] = StringPool.ImagesEnabledValue();
                }
                else
                {
                    query[StringPool.ImagesQueryKey()] = StringPool.ImagesDisabledValue();
                }

                string serverUrl = BuildBaseUrl(requestContext.Credentials) ?? StringPool.GetString5();
                IEnumerable<string> pairs = query.Select((KeyValuePair<string, string> pair) => $"{pair.Key}={pair.Value}");
                requestContext.Url = $"{serverUrl}{StringPool.UsersPathSegment()}{requestContext.Credentials.emby_user_id}{StringPool.LibraryItemsQueryPath()}{string.Join(StringPool.QueryJoiner(), pairs)}";
                // This is the same token-only key that GetItems uses.
                string cacheKey = StringPool.TokenCacheKeyPrefix() + requestContext.Credentials.token;
                (bool success, string response) datas = await ValidateDriveWithFlagAsync(requestContext.Url, cacheKey, requestContext.SendAsync, key);
                if (!datas.success || string.IsNullOrEmpty(datas.response))
                {
                    LogService.Log(StringPool.LibraryRequestFailedMessage() + requestContext.Url, StringPool.LibraryLogTag(), StringPool.LogSource(), 3307);
                    return null;
                }

                // If the body parses to null, it is logged along with the URL.
                EmbyRecord.MediaLibraryInfo? data = Json.ToObjectAsync<EmbyRecord.MediaLibraryInfo>(datas.response);
                if (data == null)
                {
                    LogService.Log(StringPool.LibraryParseFailedMessage() + requestContext.Url + StringPool.ResponseSeparator() + datas.response, StringPool.LibraryLogTag(), StringPool.LogSource(), 3314);
                    return null;
                }
                return data;
            }

            /// <summary>
            /// Returns the display name of the first stored Emby account whose user_id equals the
            /// argument: its nick_name, else its username, else its user_id, else the argument. If
            /// there is no match, or the token fetch yields no credentials, the GetString5 default
            /// is returned.
            /// </summary>
            public override async Task<string> GetNetDiskUserName(string user_id)
            {
                string name = StringPool.GetString5();
                // A null response, null data or a null list becomes an empty sequence, so the loop
                // simply does not run.
                IEnumerable<NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials> credentialsList = (await GetDriveTokensAsync())?.data?.emby_credentials ?? Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials>();
                foreach (NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials emby_credentials in credentialsList)
                {
                    if (emby_credentials.user_id == user_id)
                    {
                        name = (!string.IsNullOrEmpty(emby_credentials?.nick_name)) ? emby_credentials.nick_name : ((!string.IsNullOrEmpty(emby_credentials?.username)) ? emby_credentials.username : ((!string.IsNullOrEmpty(emby_credentials?.user_id)) ? emby_credentials.user_id : user_id));
                        // break keeps the first match when several accounts share the same
                        // user_id.
                        break;
                    }
                }

                return name;
            }

            /// <summary>One GET to the account's server, sent by the request validator.</summary>
            private sealed class RequestContext
            {
                /// <summary>
                /// Both fields are set by the fetch methods before SendAsync is handed over;
                /// Credentials also selects the HTTP client.
                /// </summary>
                public NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials Credentials;
                public string Url;

                /// <summary>
                /// Each invocation builds a client through CreateHttpClient and sends a GET to
                /// whatever Url holds at that moment.
                /// </summary>
                public Task<HttpResponseMessage> SendAsync() => CreateHttpClient(Credentials).GetAsync(Url);
            }
        }
    }
}
