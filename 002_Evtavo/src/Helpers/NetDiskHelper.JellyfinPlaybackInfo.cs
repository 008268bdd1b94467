/*
 * Fetches Jellyfin playback data for the player and caches external subtitle files on disk.
 * GetPlayUrlAsync walks an item's media sources, takes the first one whose play-session lookup
 * returns a non-empty source URL, and collects that source's external subtitles.
 * BuildStreamUrlAsync relies on FetchPlaybackInfo, which posts a device profile with transcoding
 * turned off and parses the reply, and then picks a stream URL from that reply.
 * DownloadSubtitleAsync stores each subtitle under the local application data folder, keeps a raw
 * copy, and returns a UTF-8 converted copy that later calls reuse. The last two methods only
 * forward to page and play-info fetchers.
 */
using App.Callbacks;
using Evtavo.Core.Helpers;
using Evtavo.Services;
using Newtonsoft.Json;
using Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;
using Evtavo.Constants;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
	public partial class JellyfinNetDisk : NetDiskBase
	{
		/// <summary>
		/// Returns the path of the converted subtitle, or an empty string when the name has a
		/// parent segment, the download fails, or the result is 200 bytes or less, so any file that
		/// small counts as a miss.
		/// </summary>
		public static async Task<string> DownloadSubtitleAsync(string fileName, string url)
		{
			string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string downloadPath = Path.Combine(localAppData, StringPool.anx());
			Directory.CreateDirectory(downloadPath);
			// cachePath appends the name directly to the folder path, while the raw download path
			// puts StringPool.akN() between them; the two files must stay distinct because the
			// conversion reads one and writes the other.
			string cachePath = downloadPath + fileName;
			downloadPath = downloadPath + StringPool.akN() + fileName;
			// The traversal check runs after the folder is created but before any file is read or
			// written, so a rejected name touches no file.
			if (HasParentSegment(fileName))
			{
				return string.Empty;
			}
			// A cached copy above 200 bytes is returned without any network call; a smaller one is
			// fetched again.
			if (File.Exists(cachePath) && new FileInfo(cachePath).Length > 200L)
			{
				return cachePath;
			}
			try
			{
				using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url))
				{
					// A new client is built per call with a fixed header set and the shared
					// download timeout.
					EvtavoHttpClient client = new EvtavoHttpClient();
					client.DefaultRequestHeaders.Clear();
					client.DefaultRequestHeaders.Add(StringPool.Qv(), StringPool.QW());
					client.DefaultRequestHeaders.Add(StringPool.Qw(), StringPool.QX());
					client.DefaultRequestHeaders.Add(StringPool.Qx(), StringPool.QY());
					client.DefaultRequestHeaders.Add(StringPool.Qy(), StringPool.QZ());
					client.DefaultRequestHeaders.Add(StringPool.Qz(), StringPool.qA());
					client.DefaultRequestHeaders.Add(StringPool.qa(), StringPool.qB());
					client.DefaultRequestHeaders.Add(StringPool.qc(), StringPool.qD());
					client.DefaultRequestHeaders.Add(StringPool.qd(), StringPool.qE());
					client.Timeout = TimeSpan.FromSeconds(EvtavoConst.DownloadTimeoutSeconds);
					HttpResponseMessage response = await client.SendAsync(request);
					response.EnsureSuccessStatusCode();
					byte[] bytes = await response.Content.ReadAsByteArrayAsync();
					if (bytes == null)
					{
						LogService.Log(StringPool.anY() + url + StringPool.amo(), StringPool.akp(), StringPool.Sq(), 5260);
						return string.Empty;
					}
					// Example: a 150-byte body is logged with its length and rejected, and any
					// older cache file is left as it was.
					if (bytes.Length <= 200)
					{
						LogService.Log($"{StringPool.anY()}{url}{StringPool.amP()}{bytes.Length}", StringPool.akp(), StringPool.Sq(), 5265);
						return string.Empty;
					}
					// The raw bytes are written first and then re-encoded into the cache path, so
					// the returned file is the UTF-8 copy, not the download itself.
					await File.WriteAllBytesAsync(downloadPath, bytes);
					if (File.Exists(downloadPath))
					{
						FileCharsetConvertHelper.Convert(downloadPath, cachePath, Encoding.UTF8);
						// If the converted file is 200 bytes or less, control falls through to the
						// final log and the empty result.
						if (new FileInfo(cachePath).Length > 200L)
						{
							return cachePath;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure, including a non-success status from EnsureSuccessStatusCode or a
				// timeout, is logged with the thread id and then falls through to the common empty
				// return below.
				LogService.Log($"{StringPool.any()}{url}{StringPool.akO()}{downloadPath}{StringPool.ako()}{Thread.CurrentThread.ManagedThreadId}{StringPool.aAF()}{ex.Message}", StringPool.akp(), StringPool.Sq(), 5287);
			}
			LogService.Log($"{StringPool.any()}{url}{StringPool.akO()}{downloadPath}{StringPool.akQ()}", StringPool.akp(), StringPool.Sq(), 5289);
			return string.Empty;
		}

		/// <summary>
		/// Splits on both slash kinds and flags any trimmed segment made only of two or more dots.
		/// Example: "subs/../x.srt" yields "..", so the result is true, while "." and "a..b.srt"
		/// give false; null or empty names return false.
		/// </summary>
		private static bool HasParentSegment(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return false;
			}
			foreach (string segment in fileName.Split('/', '\\'))
			{
				string trimmed = segment.Trim();
				if (trimmed.Length >= 2 && trimmed.All((char c) => c == '.'))
				{
					return true;
				}
			}
			return false;
		}

		public static async Task<(string playSource, string directPlaySource, string resumeID, List<(string fileUrl, string fileName, string jellyFinId)> fileList, string directory)> GetPlayUrlAsync(Jellyfin_credentials credentials, EmbyRecord.Item item)
		{
			string sourceUrl = string.Empty;
			string originalUrl = string.Empty;
			string id = string.Empty;
			// Stays empty unless a source yields a play URL, so callers get an empty list rather
			// than null.
			List<(string, string, string)> result = new List<(string, string, string)>();
			string text = string.Empty;
			foreach (EmbyRecord.MediaSource mediaSource in item.MediaSources)
			{
				// id is overwritten on every pass, so when no source yields a URL the result still
				// carries the last source's id and its direct URL, with an empty play URL.
				id = mediaSource.Id ?? string.Empty;
				(string, string, string) tuple = await GetAuthPlaySessionId(credentials, mediaSource, item);
				sourceUrl = tuple.Item1;
				originalUrl = tuple.Item2;
				text = tuple.Item3;
				if (string.IsNullOrEmpty(sourceUrl))
				{
					continue;
				}
				// Subtitles come only from the chosen source; sources after it are never queried.
				result = ExtractExternalSubtitles(credentials, item, mediaSource);
				break;
			}
			return (playSource: sourceUrl, directPlaySource: originalUrl, resumeID: id, fileList: result, directory: text);
		}

		public static async Task<string> BuildStreamUrlAsync(Jellyfin_credentials credentials, EmbyRecord.MediaSource mediaSource, EmbyRecord.Item item)
		{
			EmbyRecord.GetPlaybackInfo_RES playbackInfo = await FetchPlaybackInfo(credentials, mediaSource, item);
			if (playbackInfo == null)
			{
				LogService.Log(StringPool.anZ(), StringPool.aJu(), StringPool.Sq(), 5069);
				return string.Empty;
			}
			string streamUrl = string.Empty;
			foreach (EmbyRecord.MediaSource source in playbackInfo.MediaSources)
			{
				// Per source, xOriginDirectStreamUrl wins over DirectStreamUrl when set; the first
				// source with either one ends the loop.
				streamUrl = (string.IsNullOrEmpty(source.xOriginDirectStreamUrl) ? source.DirectStreamUrl : source.xOriginDirectStreamUrl);
				if (!string.IsNullOrEmpty(streamUrl))
				{
					break;
				}
			}
			if (string.IsNullOrEmpty(streamUrl))
			{
				// With no direct stream URL, a remote playback path is returned as is, without the
				// server base URL that the relative stream URL gets below.
				string remotePath = GetRemotePlaybackPath(playbackInfo);
				if (!string.IsNullOrEmpty(remotePath))
				{
					LogService.Log(StringPool.aJU() + remotePath, StringPool.aJu(), StringPool.Sq(), 5089);
					return remotePath;
				}
				LogService.Log(StringPool.aJV() + Json.StringifyAsync(playbackInfo), StringPool.aJu(), StringPool.Sq(), 5092);
				return string.Empty;
			}
			// The relative stream URL is joined to the server base built from the credentials.
			return CombinePath(BuildBaseUrl(credentials), streamUrl);
		}

		public static async Task<EmbyRecord.GetPlaybackInfo_RES> FetchPlaybackInfo(Jellyfin_credentials credentials, EmbyRecord.MediaSource mediaSource, EmbyRecord.Item item)
		{
			// The same cap fills the query string, the request and all three device-profile
			// bitrate fields.
			uint maxBitrate = 50000000u;
			Dictionary<string, string> query = new Dictionary<string, string>();
			// Falls back to the generic user id when the Jellyfin-specific one is empty.
			query[StringPool.amq()] = (string.IsNullOrEmpty(credentials.jellyfin_user_id) ? credentials.user_id : credentials.jellyfin_user_id);
			query[StringPool.amR()] = maxBitrate.ToString();
			query[StringPool.aJJ()] = mediaSource.Id ?? string.Empty;
			query[StringPool.VI()] = credentials.token;
			IEnumerable<string> queryPairs = query.Select((KeyValuePair<string, string> m) => m.Key + StringPool.aJo() + m.Value);
			// The source's own ItemId is preferred; the item's id is used when it is empty.
			string itemId = string.IsNullOrEmpty(mediaSource.ItemId) ? item.Id : mediaSource.ItemId;
			string playbackInfoUrl = BuildBaseUrl(credentials) + StringPool.aJG() + itemId + StringPool.amr();
			string requestUrl = playbackInfoUrl + StringPool.Qa() + string.Join(StringPool.QB(), queryPairs);
			EmbyRecord.PlaybackInfo_RES request = new EmbyRecord.PlaybackInfo_RES();
			request.MaxStreamingBitrate = maxBitrate;
			// Transcoding is disabled and the device profile carries exactly one direct-play
			// entry.
			request.EnableTranscoding = false;
			EmbyRecord.PlaybackInfo_RES.DeviceProfileInfo deviceProfileInfo = new EmbyRecord.PlaybackInfo_RES.DeviceProfileInfo();
			deviceProfileInfo.MaxStreamingBitrate = maxBitrate;
			deviceProfileInfo.MaxStaticBitrate = maxBitrate;
			deviceProfileInfo.MusicStreamingTranscodingBitrate = maxBitrate;
			deviceProfileInfo.DirectPlayProfiles = new List<EmbyRecord.PlaybackInfo_RES.DirectPlayProfiles>();
			EmbyRecord.PlaybackInfo_RES.DirectPlayProfiles profile = new EmbyRecord.PlaybackInfo_RES.DirectPlayProfiles();
			profile.Container = StringPool.amS();
			profile.Type = StringPool.Wz();
			profile.VideoCodec = StringPool.ams();
			profile.AudioCodec = StringPool.amT();
			deviceProfileInfo.DirectPlayProfiles.Add(profile);
			request.DeviceProfile = deviceProfileInfo;
			string requestBody = JsonConvert.SerializeObject(request);
			string clientTag = ClientTagBuilder.Build(credentials.jellyfin_user_id);
			// This description, carrying the token, client tag and body, goes to
			// ValidateDriveAsync alongside the delegate that actually posts the request.
			string requestDescription = $"{StringPool.amt()}{credentials.token}{StringPool.amU()}{clientTag}{StringPool.amu()}{requestBody}";
			(var success, var response) = await ValidateDriveAsync(requestUrl, requestDescription, delegate
			{
				// The delegate builds a fresh client and request each time it runs, with a
				// 10-second timeout instead of the download constant.
				EvtavoHttpClient client = new EvtavoHttpClient();
				client.DefaultRequestHeaders.Clear();
				client.DefaultRequestHeaders.Add(StringPool.Qv(), StringPool.QW());
				client.DefaultRequestHeaders.Add(StringPool.Qw(), StringPool.QX());
				client.DefaultRequestHeaders.Add(StringPool.Qx(), StringPool.QY());
				client.DefaultRequestHeaders.Add(StringPool.Qy(), StringPool.QZ());
				client.DefaultRequestHeaders.Add(StringPool.Qz(), StringPool.qA());
				client.DefaultRequestHeaders.Add(StringPool.qa(), StringPool.qB());
				client.DefaultRequestHeaders.Add(StringPool.qc(), StringPool.qD());
				client.DefaultRequestHeaders.Add(StringPool.qd(), StringPool.qE());
				client.Timeout = TimeSpan.FromSeconds(10.0);
				return client.SendAsync(new HttpRequestMessage(HttpMethod.Post, requestUrl)
				{
					Content = new StringContent(requestBody, Encoding.UTF8, "application/json")
				});
			});
			// A failed call or an empty body yields null, which BuildStreamUrlAsync turns into an
			// empty URL.
			if (!success || string.IsNullOrEmpty(response))
			{
				LogService.Log(StringPool.anz() + playbackInfoUrl + StringPool.amu() + requestBody, StringPool.aOA(), StringPool.Sq(), 4889);
				return null;
			}
			EmbyRecord.GetPlaybackInfo_RES returnInfo = Json.ToObjectAsync<EmbyRecord.GetPlaybackInfo_RES>(response);
			// A reply that does not parse is logged with the raw response and also returns null.
			if (returnInfo == null)
			{
				LogService.Log($"{StringPool.aOa()}{playbackInfoUrl}{StringPool.amu()}{requestBody}{StringPool.amw()}{response}", StringPool.aOA(), StringPool.Sq(), 4896);
				return null;
			}
			LogService.Log(StringPool.aOB() + response, StringPool.aOA(), StringPool.Sq(), 4900);
			return returnInfo;
		}

		/// <summary>
		/// Passes a null start index or limit straight through to the page fetcher.
		/// </summary>
		public static async Task<EmbyRecord.GetResume_RES> GetVideoListAsync(Jellyfin_credentials credentials, int? startIndex = null, int? limit = null)
		{
			return await GetVideoListPage(credentials, startIndex, limit);
		}

		/// <summary>
		/// Forwards directly to FetchPlayInfo for a single item id.
		/// </summary>
		public static async Task<EmbyRecord.GetHideFromResume_RES> GetPlayInfoAsync(Jellyfin_credentials credentials, string itemId)
		{
			return await FetchPlayInfo(credentials, itemId);
		}
	}
}
