/*
 * Wraps five calls to a media server reached through a credentials object: a resume list, a
 * per-item record, a keyword search, and start and progress playback reports. LoadVideoList,
 * LoadVideoPlayInfo and SearchEmbyVideo each build query pairs, append them to a URL made from
 * BuildBaseUrl plus the user id, and hand the URL, a debug string and a request factory to
 * NetDiskHelper.ValidateDriveAsync. Each returns null after logging when that call fails, yields
 * an empty body, or the body does not deserialize. StartPlaying and UpdatePlayingProgress POST a
 * serialized PlaybackProgressInfo with the token in the Authorization header. All members are
 * static; the credentials argument is the only state they share.
 */
#nullable enable
using App.Callbacks;
using Evtavo.Services;
using Newtonsoft.Json;
using Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Numerics;
using System.Text;
using System.Threading.Tasks;
using XamlBindings;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        public partial class FnosNetDisk : NetDiskBase
        {
            #region public async Task<EmbyRecord.GetResume_RES?> LoadVideoList(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, int? offset = null, int? limit = null)
            /// <summary>
            /// 继续观看
            /// </summary>
            /// <param name="credentials"></param>
            /// <param name="offset"></param>
            /// <param name="limit"></param>
            /// <returns></returns>
            public static async Task<EmbyRecord.GetResume_RES?> LoadVideoList(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, int? offset = null, int? limit = null)
            {
                // Five fixed pairs start the query and the paging pairs below are optional, so
                // offset 20 with limit 10 sends seven pairs, and neither sends five.
                var queryParamsDic = new Dictionary<string, string>
                {
                    [StringPool.amx()] = StringPool.aon(),
                    [StringPool.aoO()] = StringPool.aoo(),
                    [StringPool.anj()] = StringPool.Wz(),
                    [StringPool.aNl()] = StringPool.aoP(),
                    [StringPool.aNL()] = StringPool.GetString9()
                };
                // HasValue means an offset of 0 is still sent; only null leaves the pair out.
                if (offset.HasValue == true)
                {
                    queryParamsDic[StringPool.aNe()] = offset.Value.ToString();
                }

                if (limit.HasValue == true)
                {
                    queryParamsDic[StringPool.aNE()] = limit.Value.ToString();
                }

                // Pairs are rendered as key=value without escaping, then joined with the QB()
                // separator after the Qa() prefix.
                var queryParams = queryParamsDic.Select(x => $"{x.Key}={x.Value}").ToList();
                // The user id sits between two pool fragments in the path and is inserted as
                // given.
                var getHistoryUrl =
                        BuildBaseUrl(credentials)
                        + StringPool.amy()
                        + credentials.fnos_user_id
                        + StringPool.anM()
                        ;
                var realGetHistoryUrl = getHistoryUrl + StringPool.Qa()
                                        + string.Join(StringPool.QB(), queryParams);
                // debugUrl is only passed to ValidateDriveAsync with the real URL; it embeds the
                // token and user id instead of the query pairs.
                var debugUrl = $"{StringPool.amZ()}{credentials.token}{StringPool.aOY()}{credentials.fnos_user_id}{StringPool.Sm()}";

                // The request is created inside the factory, so each invocation gets a fresh
                // HttpRequestMessage, which cannot be sent twice.
                var result = await NetDiskHelper.ValidateDriveAsync(realGetHistoryUrl, debugUrl, () =>
                {
                    var httpReq = new HttpRequestMessage(HttpMethod.Get, realGetHistoryUrl);
                    return CreateHttpClient(credentials).SendAsync(httpReq);
                });
                // The tuple is read as a success flag plus response text; a failure or empty body
                // is logged with the full URL and gives null instead of an exception.
                if (!result.Item1 || string.IsNullOrEmpty(result.Item2))
                {
                    LogService.Log(StringPool.aop() + realGetHistoryUrl, StringPool.aoQ(), StringPool.Sq(), 6086);
                    return null;
                }
                var result_res = Json.ToObjectAsync<EmbyRecord.GetResume_RES>(result.Item2);
                // A failed deserialization is a second null path; its log carries both the URL and
                // the raw body.
                if (result_res == null)
                {
                    LogService.Log(StringPool.aoA() + realGetHistoryUrl + StringPool.amw() + result.Item2, StringPool.aoQ(), StringPool.Sq(), 6093);
                    return null;
                }
                return result_res;
            }
            #endregion

            #region public async Task<EmbyRecord.GetHideFromResume_RES?> LoadVideoPlayInfo(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, string itemKey)
            public static async Task<EmbyRecord.GetHideFromResume_RES?> LoadVideoPlayInfo(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, string itemKey)
            {
                // This query carries the token and a value built from the user id, which
                // LoadVideoList's query does not.
                var queryParams = new Dictionary<string, string>
                {
                    [StringPool.anO()] = StringPool.GetString41(),
                    [StringPool.VI()] = credentials.token,
                    [StringPool.Vi()] = StringPool.Sj() + credentials.fnos_user_id + StringPool.Sm(),
                    [StringPool.ank()] = StringPool.GetString168()
                }.Select(x => $"{x.Key}={x.Value}").ToList();
                // itemKey goes into the path as given, so a '/' or '?' in it would change the path
                // or start the query early.
                var getHideRecordUrl = $"{BuildBaseUrl(credentials)}{StringPool.amy()}{credentials.fnos_user_id}{StringPool.aJG()}{itemKey}{StringPool.ano()}";
                var realGetHideRecordUrl = getHideRecordUrl + StringPool.Qa()
                                        + string.Join(StringPool.QB(), queryParams);
                // The debug argument here is a fixed pool string, not one built from the token.
                var result = await NetDiskHelper.ValidateDriveAsync(realGetHideRecordUrl, StringPool.anm(), () =>
                {
                    var httpReq = new HttpRequestMessage(HttpMethod.Get, realGetHideRecordUrl);
                    return CreateHttpClient(credentials).SendAsync(httpReq);
                });
                if (!result.Item1 || string.IsNullOrEmpty(result.Item2))
                {
                    // The log uses getHideRecordUrl, the URL without its query string, so the
                    // token in the query is not written to the log.
                    LogService.Log(StringPool.aoq() + getHideRecordUrl, StringPool.aoR(), StringPool.Sq(), 6134);
                    return null;
                }
                var result_res = Json.ToObjectAsync<EmbyRecord.GetHideFromResume_RES>(result.Item2);
                if (result_res == null)
                {
                    LogService.Log(StringPool.aoA() + getHideRecordUrl + StringPool.amw() + result.Item2, StringPool.aoR(), StringPool.Sq(), 6141);
                    return null;
                }
                return result_res;
            }
            #endregion

            #region public async Task<EmbyRecord.SearchEmbyInfo?> SearchEmbyVideo(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, int pageIndex, int pageSize, string keyword)
            /// <summary>
            /// 搜索媒体信息
            /// </summary>
            /// <param name="credentials"></param>
            /// <param name="pageIndex"></param>
            /// <param name="pageSize"></param>
            /// <param name="keyword"></param>
            /// <returns></returns>
            public static async Task<EmbyRecord.SearchEmbyInfo?> SearchEmbyVideo(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, int pageIndex, int pageSize, string keyword)
            {
                // pageIndex and pageSize are sent as given, including zero or negative values.
                var queryParamsDic = new Dictionary<string, string>();
                queryParamsDic[StringPool.aNe()] = pageIndex.ToString();
                queryParamsDic[StringPool.aNE()] = pageSize.ToString();
                queryParamsDic[StringPool.aNc()] = StringPool.aND();
                queryParamsDic[StringPool.amx()] = StringPool.anQ();
                queryParamsDic[StringPool.aNL()] = StringPool.GetString9();
                // The keyword is escaped before it goes into the query string, so its characters
                // cannot change the query shape.
                queryParamsDic[StringPool.anq()] = Uri.EscapeDataString(keyword ?? string.Empty);

                // A null result from BuildBaseUrl falls back to GetString5(), so the URL is never
                // built on a null base.
                var getSearchUrl = BuildBaseUrl(credentials) ?? StringPool.GetString5();
                var queryParams = queryParamsDic.Select(x => $"{x.Key}={x.Value}").ToList();
                // No Qa() is appended here; the aNO() fragment directly precedes the joined pairs.
                var realGetSearchUrl = $"{getSearchUrl}{StringPool.amy()}{credentials.fnos_user_id}{StringPool.aNO()}{string.Join(StringPool.QB(), queryParams)}";
                var debugUrl = $"{StringPool.amZ()}{credentials.token}{StringPool.aOY()}{credentials.fnos_user_id}{StringPool.Sm()}";

                var result = await NetDiskHelper.ValidateDriveAsync(realGetSearchUrl, debugUrl, () =>
                {
                    var httpReq = new HttpRequestMessage(HttpMethod.Get, realGetSearchUrl);
                    return CreateHttpClient(credentials).SendAsync(httpReq);
                });
                if (!result.Item1 || string.IsNullOrEmpty(result.Item2))
                {
                    // On transport failure only the URL is logged; the deserialization failure
                    // below also logs the body, with aNb() as separator.
                    LogService.Log(StringPool.aor() + realGetSearchUrl, StringPool.aoS(), StringPool.Sq(), 5943);
                    return null;
                }
                var result_res = Json.ToObjectAsync<EmbyRecord.SearchEmbyInfo>(result.Item2);
                if (result_res == null)
                {
                    LogService.Log(StringPool.aoF() + realGetSearchUrl + StringPool.aNb() + result.Item2, StringPool.aoS(), StringPool.Sq(), 5950);
                    return null;
                }
                return result_res;
            }
            #endregion

            #region public async Task StartPlaying(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, string play_session_id, BigInteger position_ticks, BigInteger run_time_ticks, string media_source_id, string item_id)
            /// <summary>
            /// 将开始播放上报给飞牛服务器
            /// </summary>
            /// <param name="credentials"></param>
            /// <param name="play_session_id">凭据中没有会话ID时使用</param>
            /// <param name="position_ticks"></param>
            /// <param name="run_time_ticks"></param>
            /// <param name="media_source_id"></param>
            /// <param name="item_id"></param>
            /// <returns></returns>
            public static async Task StartPlaying(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, string play_session_id,
               BigInteger position_ticks, BigInteger run_time_ticks, string media_source_id, string item_id)
            {
                // uid is computed once and reused for the query, the debug string and the header,
                // so all three carry the same value.
                var uid = ClientTagBuilder.Build(credentials.fnos_user_id);

                var queryParams = new Dictionary<string, string>
                {
                    [StringPool.VI()] = credentials.token,
                    [StringPool.Vi()] = uid
                }.Select(x => $"{x.Key}={x.Value}").ToList();

                // Token and uid travel twice: in this query string and in the headers set inside
                // the factory.
                var url =
                        BuildBaseUrl(credentials)
                        + StringPool.anS()
                        + (StringPool.Qa() + string.Join(StringPool.QB(), queryParams)
                        );
                // A non-empty fnos_session_id wins; for example, fnos_session_id "" with
                // play_session_id "abc" sends "abc".
                var sessionId = !string.IsNullOrEmpty(credentials.fnos_session_id) ? credentials.fnos_session_id : play_session_id;
                var progressInfo = new EmbyRecord.PlaybackProgressInfo()
                {
                    PositionTicks = position_ticks,
                    RunTimeTicks = run_time_ticks,
                    PlaySessionId = sessionId,
                    MediaSourceId = media_source_id,
                    ItemId = item_id,
                    EventName = StringPool.ans()
                };

                // Serializing once outside the factory gives the debug string and every request
                // the same JSON.
                var post_string = JsonConvert.SerializeObject(progressInfo);
                var debugUrl = StringPool.aos() + uid + StringPool.amu() + post_string;
                // The returned tuple is not read, so callers get no value telling whether the
                // report was accepted.
                await NetDiskHelper.ValidateDriveAsync(url, debugUrl, () =>
                {
                    var httpReq = new HttpRequestMessage(HttpMethod.Post, url);
                    // Leading and trailing U+FEFF and U+200B characters are trimmed from the JSON
                    // before sending; occurrences inside it stay.
                    var content = new StringContent(post_string.Trim('\uFEFF', '\u200B'), Encoding.UTF8, "application/json");
                    httpReq.Content = content;
                    // The VI() entry serves both as the query key above and as the Authorization
                    // scheme here, with the token as its parameter.
                    httpReq.Headers.Authorization = new AuthenticationHeaderValue(StringPool.VI(), credentials.token);
                    // TryAddWithoutValidation adds the uid header without the framework's
                    // header-format checks.
                    httpReq.Headers.TryAddWithoutValidation(StringPool.Vi(), uid);
                    return CreateHttpClient(credentials).SendAsync(httpReq);
                });
            }
            #endregion

            #region public async Task UpdatePlayingProgress(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, string play_session_id, BigInteger position_ticks, BigInteger run_time_ticks, string media_source_id, string item_id)
            /// <summary>
            /// 将播放进度上报给飞牛服务器
            /// </summary>
            /// <param name="credentials"></param>
            /// <param name="play_session_id">凭据中没有会话ID时使用</param>
            /// <param name="position_ticks"></param>
            /// <param name="run_time_ticks"></param>
            /// <param name="media_source_id"></param>
            /// <param name="item_id"></param>
            /// <returns></returns>
            public static async Task UpdatePlayingProgress(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, string play_session_id,
               BigInteger position_ticks, BigInteger run_time_ticks, string media_source_id, string item_id)
            {
                // This endpoint gets no query string; token and uid reach the server only through
                // the headers set in the factory.
                var url = BuildBaseUrl(credentials) + StringPool.ant();
                var sessionId = !string.IsNullOrEmpty(credentials.fnos_session_id) ? credentials.fnos_session_id : play_session_id;
                var progressInfo = new EmbyRecord.PlaybackProgressInfo()
                {
                    PositionTicks = position_ticks,
                    RunTimeTicks = run_time_ticks,
                    PlaySessionId = sessionId,
                    MediaSourceId = media_source_id,
                    ItemId = item_id,
                    EventName = StringPool.ans()
                };
                var post_string = JsonConvert.SerializeObject(progressInfo);
                var uid = ClientTagBuilder.Build(credentials.fnos_user_id);
                // This debug string also includes the token and AppInfo.A(), along with uid and
                // the body.
                string debugUrl = StringPool.amt() + credentials.token + StringPool.amU() + uid + StringPool.amz() + AppInfo.A() + StringPool.amu() + post_string;
                await NetDiskHelper.ValidateDriveAsync(url, debugUrl, () =>
                {
                    var httpReq = new HttpRequestMessage(HttpMethod.Post, url);
                    // The body is sent exactly as serialized, without the trimming StartPlaying
                    // applies.
                    var content = new StringContent(post_string, Encoding.UTF8, "application/json");
                    httpReq.Content = content;
                    httpReq.Headers.Authorization = new AuthenticationHeaderValue(StringPool.VI(), credentials.token);
                    httpReq.Headers.TryAddWithoutValidation(StringPool.Vi(), uid);
                    return CreateHttpClient(credentials).SendAsync(httpReq);
                });
            }
            #endregion
        }
    }
}
