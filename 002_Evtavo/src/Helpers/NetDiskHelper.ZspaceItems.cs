/*
 * Fetches media data from a Zspace server for a set of credentials: one item's detail record, a
 * list of child items, and a library listing. Each request follows the same path. It builds a base
 * URL (or uses a fallback from the string pool), appends the user id and a path, and encodes query
 * parameters from a dictionary. It also builds a separate target address from the token and user
 * id. Both addresses and a request object's Execute delegate go to a shared connection helper,
 * whose text result is parsed from JSON; failures are logged and come back as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord;
using Resources;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        public partial class ZspaceNetDisk : NetDiskBase
        {
            /// <summary>
            /// Returns only the parsed detail from GetMediaItemDetailInfoWithStatus and drops the
            /// status code, so any failure shows up simply as null.
            /// </summary>
            public static async Task<EmbyVideoDetailInfo?> GetMediaItemDetailInfo(Zspace_credentials credentials,
                string itemid, bool refresh = false)
            {
                var result = await GetMediaItemDetailInfoWithStatus(credentials, itemid, refresh);
                return result.Item1;
            }

            /// <summary>
            /// The status code reported by the connection helper is returned whatever the outcome,
            /// including when the body fails to parse, so callers can react to it even when the
            /// detail is null.
            /// </summary>
            public static async Task<(EmbyVideoDetailInfo?, HttpStatusCode?)> GetMediaItemDetailInfoWithStatus(
                Zspace_credentials credentials,
                string itemid, bool refresh = false)
            {
                // These pairs become the query string below: each key and value is URL-encoded and
                // the pairs are joined with a pool separator, so reserved characters in a value
                // cannot break the URL.
                var headers = new Dictionary<string, string>()
                {
                    [StringPool.amx()] = StringPool.aQl(),
                };

                // When BuildBaseUrl yields null, a fixed address from the string pool is used
                // instead, so the request URL is never built on a null base.
                var baseAddress = NetDiskHelper.ZspaceNetDisk.BuildBaseUrl(credentials) ??
                                  StringPool.GetString5();
                var paramStringReq =
                    $"{baseAddress}{StringPool.amy()}{credentials.zspace_user_id}{StringPool.aJG()}{itemid}{StringPool.Qa()}{string.Join(StringPool.QB(), headers.Select(kv => $"{WebUtility.UrlEncode(kv.Key)}={WebUtility.UrlEncode(kv.Value)}"))}";

                // The target address carries the token, the user id and the service token; it is
                // kept apart from the request URL and passed to the helper as a separate argument.
                var targetAddress =
                    $"{StringPool.amZ()}{credentials.token}{StringPool.aOY()}{credentials.zspace_user_id}{StringPool.aob()}{NetDiskHelper.ZspaceNetDisk.ServiceToken}";

                // The Execute method of a new DetailRequest is handed over as a delegate, so the
                // helper decides when the request actually runs; refresh is forwarded unchanged.
                var (isSuccess, result, statusCode) = await TestConnectionAsync(paramStringReq, targetAddress,
                    new DetailRequest { Credentials = credentials, RequestPath = paramStringReq }.Execute, refresh);
                // An empty body counts as failure even when isSuccess is true, because there is
                // nothing to parse; a pool placeholder stands in for the status when the helper
                // gave none.
                if (!isSuccess || string.IsNullOrEmpty(result))
                {
                    Services
                        .LogService
                        .Log(
                            $"{StringPool.aQM()}{paramStringReq}{StringPool.YV()}{statusCode?.ToString() ?? StringPool.Yn()}");
                    return (null, statusCode);
                }

                // When parsing yields null, the raw body is logged with the request URL so the
                // unreadable response can be inspected.
                var data = Json.ToObjectAsync<EmbyVideoDetailInfo>(result);
                if (data == null)
                {
                    Services
                        .LogService
                        .Log(
                            $"{StringPool.aNB()}{paramStringReq}{StringPool.aNb()}{result}");
                    return (null, statusCode);
                }

                return (data, statusCode);
            }

            /// <summary>
            /// Lists the children of a parent without a status code, because
            /// ValidateDriveWithFlagAsync returns only a success flag and a body.
            /// </summary>
            public static async Task<List<Item>?> GetMediaItemListNoResume(Zspace_credentials credentials,
                string? parentId, int? startIndex = null, int? limit = null,
                bool refresh = false)
            {
                var headers = new Dictionary<string, string>()
                {
                    [StringPool.amx()] = StringPool.aNC(),
                    [StringPool.aNc()] = StringPool.aND()
                };
                // Optional filters are added only when supplied; a null argument leaves its key
                // out of the query rather than sending an empty value. Example: parentId "42" with
                // null startIndex and limit gives the two fixed pairs plus one pair for the
                // parent.
                if (parentId is not null)
                {
                    headers[StringPool.aNd()] = parentId;
                }

                if (startIndex is not null)
                {
                    headers[StringPool.aNE()] = startIndex.ToString();
                }

                if (limit is not null)
                {
                    headers[StringPool.aNe()] = limit.ToString();
                }

                var baseAddress = NetDiskHelper.ZspaceNetDisk.BuildBaseUrl(credentials) ??
                                  StringPool.GetString5();
                var paramStringReq =
                    $"{baseAddress}{StringPool.amy()}{credentials.zspace_user_id}{StringPool.aNF()}{string.Join(StringPool.QB(), headers.Select(kv => $"{WebUtility.UrlEncode(kv.Key)}={WebUtility.UrlEncode(kv.Value)}"))}";
                var targetAddress =
                    $"{StringPool.amZ()}{credentials.token}{StringPool.aOY()}{credentials.zspace_user_id}{StringPool.Sm()}";

                var (isSuccess, result) = await ValidateDriveWithFlagAsync(paramStringReq, targetAddress,
                    new AuthenticatedListRequest { Credentials = credentials, RequestPath = paramStringReq }.Execute, refresh);
                if (!isSuccess || string.IsNullOrEmpty(result))
                {
                    Services
                        .LogService
                        .Log(
                            $"{StringPool.aQN()}{paramStringReq}");
                    return null;
                }

                // A parse failure returns null just like a failed request, so callers of this
                // method cannot tell the two cases apart.
                var data = Json.ToObjectAsync<List<Item>>(result);
                if (data == null)
                {
                    Services
                        .LogService
                        .Log(
                            $"{StringPool.aNg()}{paramStringReq}{StringPool.aNb()}{result}");
                    return null;
                }

                return data;
            }

            /// <summary>
            /// Returns only the library info from GetMediaLibraryListWithStatus and drops the
            /// status code.
            /// </summary>
            public static async Task<MediaLibraryInfo?> GetMediaLibraryList(Zspace_credentials credentials, Item? item,
                int? startIndex = null, int? limit = null, bool refresh = false)
            {
                var result =
                    await GetMediaLibraryListWithStatus(credentials, item, startIndex, limit, refresh);
                return result.Item1;
            }

            public static async Task<(MediaLibraryInfo?, HttpStatusCode?)> GetMediaLibraryListWithStatus(
                Zspace_credentials credentials, Item? item = null,
                int? startIndex = null, int? limit = null, bool refresh = false)
            {
                var baseAddress = NetDiskHelper.ZspaceNetDisk.BuildBaseUrl(credentials) ??
                                  StringPool.GetString5();
                var paramStringReq =
                    baseAddress + StringPool.amy() + credentials.zspace_user_id + StringPool.aOc();
                // Logs the base address, both user ids, the length of the token rather than the
                // token itself, the item id and the initial URL before any request is made.
                Services
                    .LogService
                    .Log(
                        $"{StringPool.aQn()}{baseAddress}{StringPool.aQO()}{credentials.zspace_user_id}{StringPool.aQo()}{credentials.user_id}{StringPool.aQP()}{credentials.token?.Length}{StringPool.aQp()}{item?.Id}{StringPool.aQQ()}{paramStringReq}");

                // Only a call with an item builds a query string. With no item, the bare library
                // URL from above is sent, and the saved sort rule is never looked up.
                if (item != null)
                {
                    string? sortOrder = null;
                    string? orderBy = null;
                    // The saved sort rule is looked up only for a non-empty item id and a
                    // collection type that NormalizeItemType maps to a non-empty value; otherwise
                    // sortOrder and orderBy stay null and only the defaults below apply.
                    if (!string.IsNullOrEmpty(item.Id))
                    {
                        var itemType =
                            NetDiskHelper.ZspaceNetDisk.NormalizeItemType(item.CollectionType ?? string.Empty);
                        if (!string.IsNullOrEmpty(itemType))
                        {
                            var sortRule = await NtHelper.Query_ZspaceSortRule(credentials.user_id, item.Id, itemType);
                            if (sortRule != null)
                            {
                                // Only a rule with code 0 supplies values; any other code, or no
                                // rule at all, is logged and the listing goes ahead without saved
                                // sorting.
                                if (sortRule.code == 0)
                                {
                                    sortOrder = sortRule.data?.sort_order;
                                    orderBy = sortRule.data?.order_by;
                                }
                                else
                                {
                                    Services
                                        .LogService
                                        .Log(
                                            $"{StringPool.aNH()}{sortRule}{StringPool.aNh()}{credentials.user_id}{StringPool.aNI()}{item}");
                                }
                            }
                            else
                            {
                                Services
                                    .LogService
                                    .Log(
                                        $"{StringPool.aNJ()}{credentials.user_id}{StringPool.aNI()}{item}");
                            }
                        }
                        else
                        {
                            Services
                                .LogService
                                .Log(
                                    StringPool.aNj() + item.CollectionType);
                        }
                    }

                    // This one pair is present in every item query; paging values are added next
                    // only when given.
                    var headers = new Dictionary<string, string>()
                    {
                        [StringPool.aNK()] = StringPool.aNk()
                    };
                    if (startIndex is not null)
                    {
                        headers[StringPool.aNe()] = startIndex.ToString();
                    }

                    if (limit is not null)
                    {
                        headers[StringPool.aNE()] = limit.ToString();
                    }

                    if (item != null)
                    {
                        headers[StringPool.aNd()] = item.Id;
                        // The collection type chooses the filter pairs: two known types each set
                        // their own type value plus a shared pool value, and an item with no
                        // collection type but a matching Type gets a default value under the
                        // ordering key.
                        if (item.CollectionType == StringPool.aJa())
                        {
                            headers[StringPool.aNc()] = StringPool.Rd();
                            headers[StringPool.aNL()] = StringPool.GetString9();
                        }
                        else if (item.CollectionType == StringPool.aJA())
                        {
                            headers[StringPool.aNc()] = StringPool.VO();
                            headers[StringPool.aNL()] = StringPool.GetString9();
                        }
                        else if (item.CollectionType == null && item.Type == StringPool.agh())
                        {
                            headers[StringPool.aNl()] = StringPool.aNM();
                        }

                        // The saved rule is applied after the collection-type defaults, so it
                        // wins. Example: an item with a null CollectionType and the matching Type
                        // first gets the default ordering value, then a saved order_by overwrites
                        // that same key.
                        if (sortOrder != null)
                        {
                            headers[StringPool.aNm()] = sortOrder;
                        }

                        if (orderBy != null)
                        {
                            headers[StringPool.aNl()] = orderBy;
                        }
                    }

                    // This key is set on every path: one collection type gets its own value and
                    // all others, a null collection type included, get the other.
                    if (item?.CollectionType == StringPool.aiz())
                    {
                        headers[StringPool.amx()] = StringPool.aNN();
                    }
                    else
                    {
                        headers[StringPool.amx()] = StringPool.aNn();
                    }

                    // The query-bearing URL replaces the bare one built earlier and uses a
                    // different path segment from the pool.
                    paramStringReq =
                        $"{baseAddress}{StringPool.amy()}{credentials.zspace_user_id}{StringPool.aNO()}{string.Join(StringPool.QB(), headers.Select(kv => $"{WebUtility.UrlEncode(kv.Key)}={WebUtility.UrlEncode(kv.Value)}"))}";
                }

                // Uses the same target address form as the child-list call, without the service
                // token.
                var targetAddress =
                    $"{StringPool.amZ()}{credentials.token}{StringPool.aOY()}{credentials.zspace_user_id}{StringPool.Sm()}";

                var (isSuccess, result, statusCode) = await TestConnectionAsync(paramStringReq, targetAddress,
                    new AuthenticatedFetchRequest { Credentials = credentials, RequestPath = paramStringReq }.Execute, refresh);
                // Logs the outcome, body length and status before the checks, so a failed call
                // still leaves a record of what came back.
                Services
                    .LogService
                    .Log(
                        $"{StringPool.aQR()}{isSuccess}{StringPool.aQr()}{result?.Length}{StringPool.aak()}{paramStringReq}{StringPool.aQS()}{statusCode?.ToString() ?? StringPool.Yn()}");
                // An empty body is treated as failure here too; the status is still returned so
                // the caller sees what the server answered.
                if (!isSuccess || string.IsNullOrEmpty(result))
                {
                    Services
                        .LogService
                        .Log(
                            $"{StringPool.aQs()}{paramStringReq}{StringPool.YV()}{statusCode?.ToString() ?? StringPool.Yn()}");
                    return (null, statusCode);
                }

                // A body that does not parse is logged in full with the request URL, and null is
                // returned together with the status.
                var data = Json.ToObjectAsync<MediaLibraryInfo>(result);
                if (data == null)
                {
                    Services
                        .LogService
                        .Log(
                            $"{StringPool.aNP()}{paramStringReq}{StringPool.aNb()}{result}");
                    return (null, statusCode);
                }

                // On success both the parsed library info and the status code reach the caller;
                // GetMediaLibraryList keeps only the first.
                return (data, statusCode);
            }
        }
    }
}
