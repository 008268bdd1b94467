/*
 * Sends the JellyfinNetDisk requests for a resume list, single-item play info, search, and
 * playback start and progress reports. Each method assembles key/value pairs into a query string
 * and appends it to the address from BuildBaseUrl plus the user id. It then hands the URL, a
 * header key and a request-building callback to ValidateDriveAsync. The three reading methods
 * deserialize the body into EmbyRecord types and log and return null when the call fails, the body
 * is empty or parsing yields null. The two reporting methods post a serialized
 * PlaybackProgressInfo and do not inspect the outcome.
 */
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Newtonsoft.Json;
using SharpCompress;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using StringPool = Resources.StringPool;
using ClientTagBuilder = App.Callbacks.ClientTagBuilder;
using AppInfo = XamlBindings.AppInfo;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{

    #region Jellyfin

    /// <summary>
    /// Jellyfin 网盘
    /// </summary>
    public partial class JellyfinNetDisk : NetDiskBase
    {
        /// <summary>
        /// Requests one page of the user's resume list. startIndex and limit are optional paging
        /// bounds that are sent only when given. Callers must check for null, which stands for any
        /// failure.
        /// </summary>
        private static async Task<EmbyRecord.GetResume_RES?> GetVideoListPage(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, int? startIndex = null, int? limit = null)
        {
            #region 获取继续观看
            // 构建参数
            Dictionary<string, string> queryPairs = new()
            {
                { StringPool.VI(), credential.token},
                { StringPool.anj(), StringPool.Wz()},
                { StringPool.amx(), StringPool.anK()},
                { StringPool.ank(), StringPool.GetString168()},
                { StringPool.anL(), StringPool.anl()}
            };

            // Uses indexer assignment rather than Add, so a key already present is overwritten
            // instead of throwing. For startIndex 20 and limit 10, the pairs gain the values "20"
            // and "10".
            if (startIndex != null)
            {
                queryPairs[StringPool.aNe()] = startIndex.Value.ToString();
            }

            if (limit != null)
            {
                queryPairs[StringPool.aNE()] = limit.Value.ToString();
            }
            // 拼接参数
            IEnumerable<string> queryStrings = queryPairs.Select(p => $"{p.Key}={p.Value}");

            // 拼接完整查询参数
            string url = $"{BuildBaseUrl(credential)}{StringPool.amy()}{credential.jellyfin_user_id}{StringPool.anM()}";
            // Values are joined unescaped, so the token and the fixed values go into the URL
            // exactly as stored.
            string requestUrl = url + StringPool.Qa() + string.Join(StringPool.QB(), queryStrings);

            string headerKey = StringPool.anm();

            // 使用封装好的请求方法
            (bool isSuccess, string? resultContent) = await ValidateDriveAsync(requestUrl, headerKey, () =>
            {
                // Building the message inside the callback gives each invocation a fresh
                // HttpRequestMessage, since one message instance cannot be sent twice.
                var request = new HttpRequestMessage(HttpMethod.Get, requestUrl);
                return CreateHttpClient(credential).SendAsync(request);
            });

            // A failed call and an empty body are handled alike: both are logged with the request
            // URL and produce null.
            if (!isSuccess || string.IsNullOrEmpty(resultContent))
            {
                LogService.Log(StringPool.aOn() + requestUrl, StringPool.aOO(), StringPool.Sq());
                return null;
            }

            // A body that deserializes to null is logged together with the raw content, so the
            // unexpected payload can be read in the log.
            var getResumeData = Json.ToObjectAsync<EmbyRecord.GetResume_RES>(resultContent);
            if (getResumeData == null)
            {
                LogService.Log(StringPool.aOa() + requestUrl + StringPool.amw() + resultContent, StringPool.aOO(), StringPool.Sq());
                return null;
            }
            return getResumeData;
            #endregion
        }

        /// <summary>
        /// Fetches the record for one item, placing ItemId in the path between the user segment and
        /// a fixed suffix. Unlike GetVideoListPage it takes no paging arguments. It returns null on
        /// failure.
        /// </summary>
        private static async Task<EmbyRecord.GetHideFromResume_RES?> FetchPlayInfo(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, string ItemId)
        {
            #region 获取视频信息
            // 构建参数
            Dictionary<string, string> queryPairs = new()
            {
                { StringPool.anO(), StringPool.GetString41()},
                { StringPool.VI(), credential.token},
                { StringPool.ank(), StringPool.GetString168()}
            };

            // 拼接参数
            IEnumerable<string> queryStrings = queryPairs.Select(p => $"{p.Key}={p.Value}");

            // 拼接完整查询参数
            string requestUrl = $"{BuildBaseUrl(credential)}{StringPool.amy()}{credential.jellyfin_user_id}{StringPool.aJG()}{ItemId}{StringPool.ano()}{StringPool.Qa()}" + string.Join(StringPool.QB(), queryStrings);

            // Uses the same fixed header key as GetVideoListPage, independent of the credential.
            string headerKey = StringPool.anm();

            // 使用封装好的请求方法
            (bool isSuccess, string? resultContent) = await ValidateDriveAsync(requestUrl, headerKey, () =>
            {
                var request = new HttpRequestMessage(HttpMethod.Get, requestUrl);
                return CreateHttpClient(credential).SendAsync(request);
            });

            if (!isSuccess || string.IsNullOrEmpty(resultContent))
            {
                LogService.Log(StringPool.aOo() + requestUrl, StringPool.aOP(), StringPool.Sq());
                return null;
            }

            // Logs under the same category string as the failure branch above, with the raw body
            // appended after the URL.
            var getHideFromResumeData = Json.ToObjectAsync<EmbyRecord.GetHideFromResume_RES>(resultContent);
            if (getHideFromResumeData == null)
            {
                LogService.Log(StringPool.aOa() + requestUrl + StringPool.amw() + resultContent, StringPool.aOP(), StringPool.Sq());
                return null;
            }
            return getHideFromResumeData;
            #endregion
        }

        /// <summary>
        /// searchText is URL-escaped before it goes into the query, so spaces, '&amp;' or non-ASCII
        /// characters in it reach the server as part of the search term.
        /// </summary>
        public static async Task<EmbyRecord.SearchEmbyInfo?> Jellyfin_Search(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, int startIndex, int limit, string searchText)
        {
            // 构建参数
            Dictionary<string, string> queryPairs = new()
            {
                { StringPool.aNe(), startIndex.ToString()},
                { StringPool.aNE(), limit.ToString()},
                { StringPool.aNc(), StringPool.aND()},
                { StringPool.amx(), StringPool.anQ()},
                { StringPool.aNL(), StringPool.GetString9()},
                { StringPool.anq(), Uri.EscapeDataString(searchText)}
            };

            // 拼接参数
            IEnumerable<string> queryStrings = queryPairs.Select(p => $"{p.Key}={p.Value}");

            // 拼接完整查询参数
            string url = BuildBaseUrl(credential) ?? StringPool.GetString5();

            // No StringPool.Qa() is inserted here: aNO() comes directly before the joined pairs.
            // Because searchText was escaped above, "tom & jerry" arrives as "tom%20%26%20jerry"
            // and cannot split the query.
            string requestUrl = $"{url}{StringPool.amy()}{credential.jellyfin_user_id}{StringPool.aNO()}{string.Join(StringPool.QB(), queryStrings)}";

            // Unlike the other readers, this header key embeds credential.token, so it differs per
            // account.
            string headerKey = $"{StringPool.amZ()}{credential.token}";

            // 使用封装好的请求方法
            (bool isSuccess, string? resultContent) = await ValidateDriveAsync(requestUrl, headerKey, () =>
            {
                var request = new HttpRequestMessage(HttpMethod.Get, requestUrl);
                return CreateHttpClient(credential).SendAsync(request);
            });

            if (!isSuccess || string.IsNullOrEmpty(resultContent))
            {
                LogService.Log(StringPool.aOp() + requestUrl, StringPool.aOQ(), StringPool.Sq());
                return null;
            }


            // Parse failures here use aNb() as the separator between URL and body, where the other
            // readers use amw().
            var SearchEmbyInfo = Json.ToObjectAsync<EmbyRecord.SearchEmbyInfo>(resultContent);
            if (SearchEmbyInfo == null)
            {
                LogService.Log(StringPool.aOF() + requestUrl + StringPool.aNb() + resultContent, StringPool.aOQ(), StringPool.Sq());
                return null;
            }
            return SearchEmbyInfo;
        }

        /// <summary>
        /// Reports that playback of itemId has begun at position ticks out of runTimeTicks, with
        /// the token carried in the query string. The result of ValidateDriveAsync is discarded, so
        /// callers get no signal of failure.
        /// </summary>
        public static async Task Jellyfin_StartPlaying(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, BigInteger ticks, BigInteger runTimeTicks, string playSessionId, string mediaSourceId, string itemId)
        {
            // 拼接完整查询参数
            string Url = $"{BuildBaseUrl(credential)}{StringPool.anS()}";

            // 构建参数
            Dictionary<string, string> queryPairs = new()
            {
                { StringPool.VI(), credential.token}
            };

            // 拼接参数
            IEnumerable<string> queryStrings = queryPairs.Select(p => $"{p.Key}={p.Value}");

            string requestUrl = Url + StringPool.Qa() + string.Join(StringPool.QB(), queryStrings);

            // The credential's session id wins whenever it is non-empty. playSessionId is used
            // only when credential.jellyfin_session_id is null or empty.
            EmbyRecord.PlaybackProgressInfo playbackProgressInfo = new()
            {
                PositionTicks = ticks,
                RunTimeTicks = runTimeTicks,
                PlaySessionId = !string.IsNullOrEmpty(credential.jellyfin_session_id) ? credential.jellyfin_session_id : playSessionId,
                MediaSourceId = mediaSourceId,
                ItemId = itemId,
                EventName = StringPool.ans()
            };

            var jsonBodyRawData = JsonConvert.SerializeObject(playbackProgressInfo);
            // digest depends only on the user id, but headerKey also carries the serialized body.
            // Two reports with different positions therefore get different header keys.
            string digest = ClientTagBuilder.Build(credential.jellyfin_user_id);

            string headerKey = StringPool.anT() + digest + StringPool.amu() + jsonBodyRawData;

            // 使用封装好的请求方法
            await ValidateDriveAsync(requestUrl, headerKey, () =>
            {
                // The StringContent is also created inside the callback, so each invocation gets
                // its own content object along with its own message.
                var StringContent = new StringContent(jsonBodyRawData, Encoding.UTF8, StringPool.anr());
                var request = new HttpRequestMessage(HttpMethod.Post, requestUrl);
                request.Content = StringContent;
                return CreateHttpClient(credential).SendAsync(request);
            });
        }

        /// <summary>
        /// Posts the same kind of PlaybackProgressInfo as Jellyfin_StartPlaying, with the same
        /// EventName, but to the ant() path and without any query string. The token travels in
        /// headerKey instead.
        /// </summary>
        public static async Task Jellyfin_UploadPlayingProgress(NtHelperRecord.GetDriveAllTokens_RES.Jellyfin_credentials credential, BigInteger ticks, BigInteger runTimeTicks, string playSessionId, string mediaSourceId, string itemId)
        {
            // 拼接完整查询参数
            string requestUrl = BuildBaseUrl(credential) + StringPool.ant();

            // With jellyfin_session_id "" and playSessionId "abc", "abc" is sent. With
            // jellyfin_session_id "xyz", "xyz" is sent whatever playSessionId holds.
            string playSessionIdtouse = !string.IsNullOrEmpty(credential.jellyfin_session_id) ? credential.jellyfin_session_id : playSessionId;

            EmbyRecord.PlaybackProgressInfo playbackProgressInfo = new()
            {
                PositionTicks = ticks,
                RunTimeTicks = runTimeTicks,
                PlaySessionId = playSessionIdtouse,
                MediaSourceId = mediaSourceId,
                ItemId = itemId,
                EventName = StringPool.ans()
            };

            var jsonBodyRawData = JsonConvert.SerializeObject(playbackProgressInfo);
            string digest = ClientTagBuilder.Build(credential.jellyfin_user_id);

            // Concatenates token, user-id digest, AppInfo.A() and the JSON body in that order,
            // each joined by a fixed StringPool separator.
            string headerKey = StringPool.amt() + credential.token + StringPool.amU() + digest + StringPool.amz() + AppInfo.A() + StringPool.amu() + jsonBodyRawData;


            // 使用封装好的请求方法
            await ValidateDriveAsync(requestUrl, headerKey, () =>
            {
                // The body is sent as UTF-8 with the media type from anr(), as in
                // Jellyfin_StartPlaying, and the outcome is again not inspected.
                var StringContent = new StringContent(jsonBodyRawData, Encoding.UTF8, StringPool.anr());
                var request = new HttpRequestMessage(HttpMethod.Post, requestUrl);
                request.Content = StringContent;
                return CreateHttpClient(credential).SendAsync(request);
            });
        }
    }
    #endregion
}
