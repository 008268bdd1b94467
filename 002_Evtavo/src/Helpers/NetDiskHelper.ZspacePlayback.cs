using CommunityToolkit.WinUI;
using Evtavo.Core;
using Evtavo.Services;
using Evtavo.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using StringPool = global::Resources.StringPool;


namespace Evtavo.Helpers
{
    /// <summary>
    /// Provides helper methods for working with NetDisk video files and streaming.
    /// </summary>
    public partial class NetDiskHelper
    {
        /// <summary>
        /// Zspace NetDisk Helper class, responsible for handling ZSpace NetDisk specific operations.
        /// </summary>
        public partial class ZspaceNetDisk : NetDiskBase
        {
            /// <summary>
            /// Maximum width constraint for character images.
            /// </summary>
            public const uint ImageCrewMaxWidth = 185;

            /// <summary>
            /// Maximum width constraint for category images.
            /// </summary>
            public const uint ImageCategoryMaxWidth = 342;

            /// <summary>
            /// Maximum width constraint for cover images.
            /// </summary>
            public const uint ImageCoverMaxWidth = 342;

            /// <summary>
            /// Maximum width constraint for episode thumbnail images.
            /// </summary>
            public const uint ImageEpisodeMaxWidth = 1280;

            /// <summary>
            /// Retrieves the display name of a ZSpace server from credentials, prioritizing nickname, username, zspace_user_id, then user_id.
            /// </summary>
            public static string GetZspaceServerDisplayName(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential)
            {
                if (credential == null)
                {
                    return string.Empty;
                }

                if (!string.IsNullOrEmpty(credential.nick_name))
                {
                    return credential.nick_name;
                }

                if (!string.IsNullOrEmpty(credential.username))
                {
                    return credential.username;
                }

                if (!string.IsNullOrEmpty(credential.zspace_user_id))
                {
                    return credential.zspace_user_id;
                }

                if (!string.IsNullOrEmpty(credential.user_id))
                {
                    return credential.user_id;
                }

                return string.Empty;
            }

            /// <summary>
            /// Asynchronously retrieves the username associated with a specific ZSpace user ID from local configuration.
            /// </summary>
            public async Task<string> GetNetDiskUserNameAsync(string userId)
            {
                var tokenResult = await GetDriveTokensAsync();
                if (tokenResult?.data?.zspace_credentials != null)
                {
                    foreach (var credential in tokenResult.data.zspace_credentials)
                    {
                        if (credential?.user_id == userId)
                        {
                            var displayName = GetZspaceServerDisplayName(credential);
                            return !string.IsNullOrEmpty(displayName) ? displayName : userId;
                        }
                    }
                }
                return userId;
            }

            /// <summary>
            /// Gets the display name of the NetDisk type. (ZSpace)
            /// </summary>
            public override string GetNetDiskShowName()
            {
                return ApiConstants.NetDiskNameZspace;
            }

            /// <summary>
            /// Determines whether the specified PlayRelatedInfo represents a STRM playback URL.
            /// </summary>
            public override bool IsStrmPlayback(PlayRelatedInfo playRelatedInfo)
            {
                return false;
            }

            /// <summary>
            /// Gets the original platform string used for data reporting for this helper.
            /// </summary>
            public override string GetVideoOriginalPlatformForDataReport()
            {
                return ApiConstants.AppNetDiskTypeZspace;
            }

            /// <summary>
            /// Searches the server-side library for videos based on keywords, pagination parameters.
            /// </summary>
            /// <param name="credential">Credential containing access session.</param>
            /// <param name="searchText">The search keyword.</param>
            /// <param name="startIndex">Zero-based start index.</param>
            /// <param name="limit">Maximum number of results to retrieve.</param>
            /// <returns>The SearchEmbyInfo result.</returns>
            public static async Task<EmbyRecord.SearchEmbyInfo> SearchZspaceVideo(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential,
                string searchText, int startIndex, int limit)
            {
                return await SearchAsync(credential, startIndex, limit, searchText);
            }

            /// <summary>
            /// Start playing with ZSpace
            /// </summary>
            public static async Task StartPlaying(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential, BigInteger positionTicks, BigInteger runtimeTicks, string playSessionId, string mediaSourceId, string itemId)
            {
                await ReportPlaybackProgressAsync(credential, playSessionId, positionTicks, runtimeTicks, mediaSourceId, itemId);
            }

            /// <summary>
            /// Updates user's current playback position in ZSpace NetDisk video player.
            /// </summary>
            /// <param name="credential">Credential containing access session.</param>
            /// <param name="positionTicks">Current playback position in Ticks.</param>
            /// <param name="runtimeTicks">Total playback duration in Ticks.</param>
            /// <param name="playSessionId">Playback session ID, obtained from GetPlaybackInfo interface result.</param>
            /// <param name="mediaSourceId">Media resource ID.</param>
            /// <param name="itemId">Playback item ID.</param>
            /// <returns>Asynchronous task.</returns>
            public static async Task UpdatePlayingProgress(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential, BigInteger positionTicks, BigInteger runtimeTicks, string playSessionId, string mediaSourceId, string itemId)
            {
                await ReportPlaybackProgressAsync(credential, playSessionId, positionTicks, runtimeTicks, mediaSourceId, itemId);
            }

            /// <summary>
            /// Retrieves the video list from ZSpace server, sorted by creation time descending.
            /// </summary>
            public static async Task<EmbyRecord.GetResume_RES> GetZspaceVideoList(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential, int? startIndex = null, int? limit = null)
            {
                var response = await GetResumeAsync(credential, startIndex: startIndex, limit: limit);
                response.Data.Items = response.Data.Items.OrderByDescending(item => item.XCreationTime).ToList();
                return response;
            }

            /// <summary>
            /// Retrieves playback information for a specific ZSpace item.
            /// </summary>
            public static async Task<EmbyRecord.GetHideFromResume_RES> GetZspaceVideoPlayInfo(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential, string itemId)
            {
                return await GetHideFromResumeAsync(credential, itemId);
            }

            /// <summary>
            /// Retrieves direct play URL, play session ID, and media source ID for an Emby/Zspace item.
            /// </summary>
            public static async Task<(string, string, string, List<(string, string, string)>, string)> GetZspacePlayUrl(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential, EmbyRecord.Item item)
            {
                // Get the media source
                var mediaSource = item.MediaSources.First();
                var playbackInfoResponse = await GetPlaybackInfoAsync(credential, mediaSource, item);
                if (!string.IsNullOrEmpty(playbackInfoResponse.ErrorCode))
                {
                    Evtavo.Services.LogService.Log(playbackInfoResponse.ErrorCode, "NetDiskHelper.GetZspacePlayUrl", Constants.ProductIdentity, 11008);
                    return (playbackInfoResponse.ErrorCode switch
                            {
                                ApiConstants.PlaybackErrorNoCompatibleStream => ResourceExtensions.GetLocalized("ApiService_Emby_GetPlaybackInfoAsync_No_Compatible_Stream"),
                                ApiConstants.PlaybackErrorRateLimitExceeded => ResourceExtensions.GetLocalized("ApiService_Emby_GetPlaybackInfoAsync_Rate_Limit_Exceeded"),
                                _ => ResourceExtensions.GetLocalized("ApiService_Emby_GetPlaybackInfoAsync_Generic_Playback_Error")
                            },
                        string.Empty,
                        string.Empty,
                        [],
                        string.Empty);
                }

                if (string.Equals(mediaSource.Container, Constants.VideoContainerListMkv, StringComparison.CurrentCultureIgnoreCase))
                {
                    mediaSource.Container = "mp4";
                }

                // Check if it is an M3U8 URL
                bool isM3u8Url = mediaSource!.DirectStreamUrl!.StartsWith(Constants.VideoContainerListM3U8, StringComparison.OrdinalIgnoreCase);

                if (isM3u8Url)
                {
                    return (string.Empty, mediaSource.DirectStreamUrl, playbackInfoResponse.PlaySessionId!, [("Video", mediaSource.Bitrate.ToString(), mediaSource.Width + "*" + mediaSource.Height)], mediaSource.Id);
                }

                return (string.Empty,
                    BuildPlaybackUrl(credential, mediaSource, item),
                    playbackInfoResponse.PlaySessionId!,
                        mediaSource.MediaStreams
                            .Where(stream => stream.Type == Constants.TypeVideo && stream.IsExternal == false)
                            .GroupBy(stream => stream.BitRate.ToString() + "_" + stream.Width.ToString() + "*" + stream.Height.ToString())
                            .Select(group => group.First())
                            .Select(stream => (stream.Type, stream.BitRate.ToString(), stream.Width.ToString() + "*" + stream.Height.ToString()))
                            .ToList(),
                        mediaSource.Id);
            }

            /// <summary>
            /// Picks the first direct stream URL of the playback information and combines it with the server address.
            /// </summary>
            /// <param name="credential">Credentials containing the server address.</param>
            /// <param name="playbackInfo">Playback information returned by the media server.</param>
            /// <returns>The full stream URL, or an empty string when none is available.</returns>
            private static string SelectDirectStreamUrl(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential, EmbyRecord.GetPlaybackInfo_RES playbackInfo)
            {
                var directStreamUrl = string.Empty;
                foreach (var mediaSource in playbackInfo.MediaSources)
                {
                    directStreamUrl = string.IsNullOrEmpty(mediaSource.xOriginDirectStreamUrl) ? mediaSource.DirectStreamUrl : mediaSource.xOriginDirectStreamUrl;
                    if (!string.IsNullOrEmpty(directStreamUrl))
                    {
                        break;
                    }
                }

                if (string.IsNullOrEmpty(directStreamUrl))
                {
                    var remotePath = GetRemotePlaybackPath(playbackInfo);
                    if (!string.IsNullOrEmpty(remotePath))
                    {
                        LogService.Log(StringPool.GetString3700() + remotePath, StringPool.GetString3701(), Constants.ProductIdentity, 10127);
                        return remotePath;
                    }

                    LogService.Log(StringPool.GetString3702() + Json.StringifyAsync(playbackInfo), StringPool.GetString3701(), Constants.ProductIdentity, 10130);
                    return string.Empty;
                }

                return CombinePath(BuildBaseUrl(credential), directStreamUrl);
            }

            /// <summary>
            /// Builds the direct playback URL of a media source.
            /// </summary>
            /// <param name="credential">Credentials containing access parameters for authentication.</param>
            /// <param name="mediaSource">Media source information containing URL and identifiers.</param>
            /// <param name="item">Item object containing episode information.</param>
            /// <returns>The playback URL including its query parameters.</returns>
            private static string BuildPlaybackUrl(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential, EmbyRecord.MediaSource mediaSource, EmbyRecord.Item item)
            {
                var queryParams = new Dictionary<string, string>
                {
                    {"PlaySessionId", StringPool.GetString9()},
                };
                queryParams["MediaSourceId"] = mediaSource.Id ?? string.Empty;

                var itemId = string.IsNullOrEmpty(mediaSource.ItemId) ? item.Id : mediaSource.ItemId;

                // Begin
                var orderParams = queryParams.Select(p => p.Key + "=" + p.Value);

                var extension = string.Empty;
                if (!string.IsNullOrEmpty(mediaSource.Container) && !string.Equals(mediaSource.Container, StringPool.GetString3659(), StringComparison.OrdinalIgnoreCase))
                {
                    extension = StringPool.GetString2() + mediaSource.Container;
                }
                else if (string.IsNullOrEmpty(mediaSource.Container) && !string.IsNullOrEmpty(mediaSource.Path))
                {
                    extension = StringPool.GetString2() + Path.GetExtension(mediaSource.Path);
                }

                return $"{BuildBaseUrl(credential)}{StringPool.GetString3662()}{itemId}{StringPool.GetString3660()}{extension}{StringPool.GetString1665()}{string.Join("&", orderParams)}";
            }

            /// <summary>
            /// Builds a stream URL of a media source for the given file path value.
            /// </summary>
            /// <param name="credential">User's access token credentials for the ZSpace server.</param>
            /// <param name="mediaSource">Media source information containing its ID.</param>
            /// <param name="secret">Value passed as the file path parameter.</param>
            /// <param name="item">Item object containing episode information for retrieving item ID.</param>
            /// <returns>The stream URL including its query parameters.</returns>
            private static string BuildStreamUrl(NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials credential, EmbyRecord.MediaSource mediaSource, string secret, EmbyRecord.Item item)
            {
                var queryParams = new Dictionary<string, string>();
                queryParams["MediaSourceId"] = mediaSource.Id ?? string.Empty;
                queryParams["file_path"] = secret;

                var itemId = string.IsNullOrEmpty(mediaSource.ItemId) ? item.Id : mediaSource.ItemId;

                // Begin
                var orderParams = queryParams.Select(p => p.Key + "=" + p.Value);

                return $"{BuildBaseUrl(credential)}{StringPool.GetString3662()}{itemId}{StringPool.GetString3663()}{string.Join("&", orderParams)}";
            }
        }
    }
}
