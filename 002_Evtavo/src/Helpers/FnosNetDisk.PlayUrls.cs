/*
 * Resolves playable stream addresses for media items using stored drive credentials, and downloads
 * files into a local cache. GetPlayUrlAsync walks an item's media sources until one yields a URL,
 * then gathers external subtitle tracks for that source. GetDirectStreamUrlAsync gets playback
 * info from GetPlaybackInfoAsync, which posts a direct-play device profile, and turns the first
 * non-empty stream URL into an absolute address, with a remote path as fallback.
 * DownloadCachedFileAsync fetches a file with authenticated headers, re-encodes it as UTF-8 and
 * reuses the copy on later calls. The two resume methods forward unchanged to list loaders.
 */
using Evtavo.Core.Helpers;
using Evtavo.Services;
using Newtonsoft.Json;
using Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Numerics;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {

        public partial class FnosNetDisk : NetDiskBase
        {
            /// <summary>
            /// Returns the cached file path on success and an empty string on any failure, so
            /// callers must check for empty rather than catch exceptions.
            /// </summary>
            private static async Task<string> DownloadCachedFileAsync(string fileName, string url, NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials)
            {
                string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string cacheFolderPath = Path.Combine(localAppData, StringPool.aOu());
                Directory.CreateDirectory(cacheFolderPath);
                // Folder and file name are joined by concatenation rather than Path.Combine, so
                // any separator between them must already be part of one of the strings.
                string cacheFilePath = cacheFolderPath + fileName;
                // The raw download goes to this separate path, and the UTF-8 converted copy is
                // written to cacheFilePath, so a half-written download never passes for a cached
                // file.
                string downloadPath = cacheFolderPath + StringPool.akN() + fileName;
                // Files of 200 bytes or less count as invalid, for example a 150-byte file is
                // fetched again while a 201-byte file is reused without any request.
                if (File.Exists(cacheFilePath) && new FileInfo(cacheFilePath).Length > 200L)
                {
                    return cacheFilePath;
                }

                try
                {
                    using (var request = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        var client = CreateHttpClient(credentials);
                        // Default headers are cleared first so that only the headers set below are
                        // sent with this request.
                        client.DefaultRequestHeaders.Clear();
                        client.DefaultRequestHeaders.Add(StringPool.Qv(), StringPool.QW());
                        client.DefaultRequestHeaders.Add(StringPool.Qw(), StringPool.QX());
                        client.DefaultRequestHeaders.Add(StringPool.Qx(), StringPool.QY());
                        client.DefaultRequestHeaders.Add(StringPool.Qy(), StringPool.QZ());
                        client.DefaultRequestHeaders.Add(StringPool.Qz(), StringPool.qA());
                        client.DefaultRequestHeaders.Add(StringPool.qa(), StringPool.qB());
                        client.DefaultRequestHeaders.Add(StringPool.qc(), StringPool.qD());
                        client.DefaultRequestHeaders.Add(StringPool.qd(), StringPool.qE());
                        // The credential token and a header built around the user id authorize the
                        // request.
                        client.DefaultRequestHeaders.Add(StringPool.VI(), credentials.token);
                        client.DefaultRequestHeaders.Add(StringPool.Vi(), StringPool.Sj() + credentials.fnos_user_id + StringPool.Sm());
                        client.DefaultRequestHeaders.Add(StringPool.aOV(), StringPool.aOv());
                        // A request running past 10 seconds throws, which lands in the catch block
                        // below.
                        client.Timeout = TimeSpan.FromSeconds(10d);

                        var response = await client.SendAsync(request);
                        // A non-success status throws here and is logged by the catch block rather
                        // than returned.
                        response.EnsureSuccessStatusCode();
                        byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                        if (bytes == null)
                        {
                            LogService.Log(StringPool.aOW() + url + StringPool.amo());
                            return string.Empty;
                        }

                        // The same 200-byte floor applies to the response, for example a 120-byte
                        // body is logged with its length and nothing is written to disk.
                        if (bytes.Length <= 200)
                        {
                            LogService.Log($"{StringPool.aOW()}{url}{StringPool.amP()}{bytes.Length}");
                            return string.Empty;
                        }

                        await File.WriteAllBytesAsync(downloadPath, bytes, default(CancellationToken));
                        if (File.Exists(downloadPath))
                        {
                            // The converted output is checked against the 200-byte floor again,
                            // and a result that fails the check falls through to the failure log
                            // and an empty return.
                            FileCharsetConvertHelper.Convert(downloadPath, cacheFilePath, Encoding.UTF8);
                            if (new FileInfo(cacheFilePath).Length > 200L)
                            {
                                return cacheFilePath;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception log carries the URL, download path, thread id and message, and
                    // control then reaches the general failure log too, so a failed call writes
                    // two lines.
                    LogService.Log($"{StringPool.aOw()}{url}{StringPool.akO()}{downloadPath}{StringPool.ako()}{Thread.CurrentThread.ManagedThreadId}{StringPool.aAF()}{ex.Message}");
                }

                LogService.Log($"{StringPool.aOw()}{url}{StringPool.akO()}{downloadPath}{StringPool.akQ()}");
                return string.Empty;
            }

            /// <summary>
            /// The tuple holds the stream URL, a secondary URL, the source id, subtitle tracks and
            /// extra info, and every part stays empty when the item has no media sources.
            /// </summary>
            public static async Task<(string, string, string, List<(string, string, string)>, string)> GetPlayUrlAsync(EmbyRecord.Item item, NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials)
            {
                string url = string.Empty;
                string secondaryUrl = string.Empty;
                string sourceId = string.Empty;
                var subtitles = new List<(string, string, string)>();
                string extraInfo = string.Empty;
                foreach (var source in item.MediaSources)
                {
                    // The id is set before each attempt, so after the loop it names the source
                    // that worked, or the last one tried when none did.
                    sourceId = source.Id ?? string.Empty;
                    (url, secondaryUrl, extraInfo) = await GetPlaybackInfo(credentials, source, item);
                    if (!string.IsNullOrEmpty(url))
                    {
                        // Subtitles are gathered only for the source that produced a URL.
                        subtitles = GetExternalSubtitleTracks(credentials, item, source);
                        break;
                    }
                }

                return (url, secondaryUrl, sourceId, subtitles, extraInfo);
            }

            public static async Task<string> GetDirectStreamUrlAsync(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, EmbyRecord.MediaSource source, EmbyRecord.Item item)
            {
                var playbackInfo = await GetPlaybackInfoAsync(credentials, source, item);
                // A null result means the request failed or its response could not be parsed, and
                // GetPlaybackInfoAsync has already logged which.
                if (playbackInfo == null)
                {
                    LogService.Log(StringPool.aOX());
                    return string.Empty;
                }

                string streamUrl = string.Empty;
                foreach (var mediaSource in playbackInfo.MediaSources)
                {
                    // Each source prefers xOriginDirectStreamUrl over DirectStreamUrl, and the
                    // first non-empty value ends the loop.
                    streamUrl = string.IsNullOrEmpty(mediaSource.xOriginDirectStreamUrl) ? mediaSource.DirectStreamUrl : mediaSource.xOriginDirectStreamUrl;
                    if (!string.IsNullOrEmpty(streamUrl))
                    {
                        break;
                    }
                }

                if (string.IsNullOrEmpty(streamUrl))
                {
                    // The remote path is returned as it is, without the base URL that a relative
                    // stream URL gets joined to.
                    string remotePath = NetDiskHelper.GetRemotePlaybackPath(playbackInfo);
                    if (!string.IsNullOrEmpty(remotePath))
                    {
                        LogService.Log(StringPool.aJW() + remotePath);
                        return remotePath;
                    }

                    LogService.Log(StringPool.aJX() + Json.StringifyAsync(playbackInfo));
                    return string.Empty;
                }

                return NetDiskHelper.CombinePath(BuildBaseUrl(credentials), streamUrl);
            }

            private static async Task<EmbyRecord.GetPlaybackInfo_RES> GetPlaybackInfoAsync(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, EmbyRecord.MediaSource source, EmbyRecord.Item item)
            {
                // The context holds credentials, path and body, and its SendAuthorizedPost is the
                // sender handed to ValidateDriveAsync.
                var context = new PlaybackRequestContext();
                context.Credentials = credentials;
                // The 50,000,000 ceiling goes into the query string and into every bitrate field
                // of the device profile.
                uint maxBitrate = 50000000u;
                // The fnos user id is used when present, otherwise the general user id.
                string userId = string.IsNullOrEmpty(context.Credentials.fnos_user_id) ? context.Credentials.user_id : context.Credentials.fnos_user_id;
                var query = new Dictionary<string, string>
                {
                    [StringPool.amq()] = userId,
                    [StringPool.amR()] = maxBitrate.ToString()
                };
                query[StringPool.aJJ()] = source.Id ?? string.Empty;
                query[StringPool.aOx()] = StringPool.GetString9();
                // The source's own item id wins, and the item's id is used when the source has
                // none.
                string itemId = string.IsNullOrEmpty(source.ItemId) ? item.Id : source.ItemId;
                // Each query entry is encoded by a cached delegate, and the parts are joined after
                // the endpoint path built from the base URL and item id.
                IEnumerable<string> queryParts = query.Select<KeyValuePair<string, string>, string>(DelegateCache.Instance.EncodeQueryEntry);
                string baseUrl = BuildBaseUrl(context.Credentials) + StringPool.aJG() + itemId + StringPool.amr();
                context.Path = baseUrl + StringPool.Qa() + string.Join(StringPool.QB(), queryParts);

                // Transcoding is disabled and the profile lists exactly one direct-play profile,
                // so the request seeks only streams that need no conversion.
                var playbackRequest = new EmbyRecord.PlaybackInfo_RES
                {
                    MaxStreamingBitrate = maxBitrate,
                    EnableTranscoding = false,
                    DeviceProfile = new EmbyRecord.PlaybackInfo_RES.DeviceProfileInfo
                    {
                        MaxStreamingBitrate = maxBitrate,
                        MaxStaticBitrate = maxBitrate,
                        MusicStreamingTranscodingBitrate = maxBitrate,
                        DirectPlayProfiles = new List<EmbyRecord.PlaybackInfo_RES.DirectPlayProfiles>
                        {
                            new EmbyRecord.PlaybackInfo_RES.DirectPlayProfiles
                            {
                                Container = StringPool.amS(),
                                Type = StringPool.Wz(),
                                VideoCodec = StringPool.ams(),
                                AudioCodec = StringPool.amT()
                            }
                        }
                    }
                };
                context.Body = JsonConvert.SerializeObject(playbackRequest);
                string requestInfo = $"{StringPool.amZ()}{context.Credentials.token}{StringPool.aOY()}{context.Credentials.fnos_user_id}{StringPool.aOy()}{context.Body}";

                var (success, content) = await NetDiskHelper.ValidateDriveAsync(context.Path, requestInfo, context.SendAuthorizedPost);
                // A failed send or an empty body is logged with the path and request body and
                // mapped to null.
                if (!success || string.IsNullOrEmpty(content))
                {
                    LogService.Log(StringPool.aOZ() + context.Path + StringPool.amu() + context.Body);
                    return null;
                }

                var result = Json.ToObjectAsync<EmbyRecord.GetPlaybackInfo_RES>(content);
                // A response that does not parse is logged together with the raw content so that
                // the mismatch can be seen.
                if (result == null)
                {
                    LogService.Log($"{StringPool.aoA()}{context.Path}{StringPool.amu()}{context.Body}{StringPool.amw()}{content}");
                    return null;
                }

                LogService.Log(StringPool.aoa() + content);
                return result;
            }

            public static async Task<EmbyRecord.GetResume_RES> GetResumeVideosAsync(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, int? page, int? pageSize)
            {
                // Page and page size are passed through as they are, including null.
                return await LoadVideoList(credentials, page, pageSize);
            }

            public static async Task<EmbyRecord.GetHideFromResume_RES> HideFromResumeAsync(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credentials, string itemId)
            {
                // The item id is passed through to LoadVideoPlayInfo, whose result is returned
                // unchanged.
                return await LoadVideoPlayInfo(credentials, itemId);
            }
        }
    }
}
