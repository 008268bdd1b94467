using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Evtavo.Services;
using Evtavo.Controls;
using static Evtavo.Helpers.NtHelperRecord;
using StringPool = Resources.StringPool;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
	private partial class AsyncOperations : NetDiskBase
	{
		/// <summary>
		/// Returns (download link, message for the user). The link is empty on every failure. The
		/// message is set only when token renewal fails or the service answers code 5113.
		/// </summary>
		private static async Task<(string, string)> ResolveLinkPairAsync(string accessToken, string fileId, string userKey, string displayName)
		{
			HttpClient client = new EvtavoHttpClient();
			client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(StringPool.adA(), accessToken);
			client.DefaultRequestHeaders.Add(StringPool.apu(), StringPool.apV());
			string requestUrl = StringPool.apv() + string.Join(StringPool.QB(), new Dictionary<string, string>
			{
				[StringPool.aoZ()] = fileId
			}.Select(DelegateCache.Instance.EncodeQueryEntry));
			string responseBody = string.Empty;
			CancellationTokenSource timeoutSource = new CancellationTokenSource();
			timeoutSource.CancelAfter(TimeSpan.FromSeconds(DefaultLimit));
			try
			{
				HttpResponseMessage response = await client.GetAsync(requestUrl, timeoutSource.Token);
				responseBody = await response.Content.ReadAsStringAsync();
			}
			catch (TaskCanceledException ex) when (timeoutSource.IsCancellationRequested)
			{
				Evtavo.Services.LogService.Log($"{StringPool.acG()}{DefaultLimit}{StringPool.acg()}{ex.Message}{StringPool.rq()}{requestUrl}", StringPool.apW(), StringPool.Sq());
			}
			catch (HttpRequestException ex2)
			{
				Evtavo.Services.LogService.Log($"{StringPool.ach()}{ex2.StatusCode}{StringPool.acI()}{ex2.Message}{StringPool.aci()}{ex2.Message}{StringPool.rq()}{requestUrl}", StringPool.apW(), StringPool.Sq());
			}
			catch (Exception ex3)
			{
				Evtavo.Services.LogService.Log(StringPool.acJ() + ex3.Message + StringPool.rq() + requestUrl, StringPool.apW(), StringPool.Sq());
			}
			// Every failed request leaves the body empty, so this one check covers timeouts, HTTP
			// errors and other exceptions alike.
			if (string.IsNullOrEmpty(responseBody))
			{
				Evtavo.Services.LogService.Log(StringPool.apw() + requestUrl, StringPool.apW(), StringPool.Sq());
				return (string.Empty, string.Empty);
			}
			M123_GetDownloadInfo_RES downloadInfo = Json.ToObjectAsync<M123_GetDownloadInfo_RES>(responseBody);
			int? code = downloadInfo?.code;
			// An unparsable body makes code null, which is not 0. It then lands in the final else
			// branch and gives an empty result.
			if (code != 0)
			{
				// Renews the access token and retries exactly once. A non-zero code on the retry
				// ends here with no second renewal.
				if (code == 401)
				{
					Evtavo.Services.LogService.Log($"{StringPool.apX()}{code}{StringPool.akv()}{responseBody}", StringPool.apW(), StringPool.Sq());
					GetDriveAllTokens_RES.M123_credentials credentials = await NetDiskHelper.GetM123CredentialsAsync(userKey);
					if (credentials == null)
					{
						Evtavo.Services.LogService.Log(StringPool.apx() + userKey, StringPool.apW(), StringPool.Sq());
						return (string.Empty, string.Empty);
					}
					string newToken = await NetDiskHelper.GetM123AccessTokenAsync(credentials);
					if (string.IsNullOrEmpty(newToken))
					{
						Evtavo.Services.LogService.Log(StringPool.apY(), StringPool.apW(), StringPool.Sq());
						string message = StringPool.apy() + displayName + StringPool.ajA();
						return (string.Empty, message);
					}
					// Only the Authorization header is replaced, so the header added at the start
					// stays on the retried request.
					client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(StringPool.adA(), newToken);
					HttpResponseMessage retryResponse = await client.GetAsync(requestUrl);
					responseBody = await retryResponse.Content.ReadAsStringAsync();
					downloadInfo = Json.ToObjectAsync<M123_GetDownloadInfo_RES>(responseBody);
					code = downloadInfo?.code;
					if (code != 0)
					{
						Evtavo.Services.LogService.Log($"{StringPool.apZ()}{code}{StringPool.akv()}{responseBody}", StringPool.apW(), StringPool.Sq());
						return (string.Empty, string.Empty);
					}
				}
				else if (code == 5113)
				{
					Evtavo.Services.LogService.Log($"{StringPool.apz()}{code}{StringPool.akv()}{responseBody}", StringPool.apW(), StringPool.Sq());
					return (string.Empty, StringPool.aQA());
				}
				else
				{
					Evtavo.Services.LogService.Log($"{StringPool.apz()}{code}{StringPool.akv()}{responseBody}", StringPool.apW(), StringPool.Sq());
					return (string.Empty, string.Empty);
				}
			}
			// A success code alone is not enough. A response without a link is still treated as a
			// failure.
			string downloadUrl = downloadInfo?.data?.downloadUrl;
			if (string.IsNullOrEmpty(downloadUrl))
			{
				Evtavo.Services.LogService.Log(StringPool.aQa() + responseBody, StringPool.apW(), StringPool.Sq());
				return (string.Empty, string.Empty);
			}
			return (downloadUrl, string.Empty);
		}

		/// <summary>
		/// Fetches one page of a folder listing. Returns null when no body came back, otherwise the
		/// parsed page, whose own code the caller must check.
		/// </summary>
		private static async Task<M123_GetFileListInfo_RES> GetFileListPageAsync(string accessToken, string parentFileId, string lastFileId)
		{
			HttpClient client = new EvtavoHttpClient();
			client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(accessToken);
			client.DefaultRequestHeaders.Add(StringPool.apu(), StringPool.apV());
			Dictionary<string, string> query = new Dictionary<string, string>
			{
				[StringPool.aks()] = StringPool.aQB(),
				[StringPool.aQb()] = parentFileId
			};
			// The first page is requested without the cursor. Later pages pass the id returned by
			// the previous page.
			if (!string.IsNullOrEmpty(lastFileId))
			{
				query[StringPool.aQC()] = lastFileId;
			}
			string requestUrl = StringPool.aQc() + string.Join(StringPool.QB(), query.Select(DelegateCache.Instance.EncodeQueryItem));
			string responseBody = string.Empty;
			CancellationTokenSource timeoutSource = new CancellationTokenSource();
			timeoutSource.CancelAfter(TimeSpan.FromSeconds(DefaultLimit));
			try
			{
				HttpResponseMessage response = await client.GetAsync(requestUrl, timeoutSource.Token);
				responseBody = await response.Content.ReadAsStringAsync();
			}
			catch (TaskCanceledException ex) when (timeoutSource.IsCancellationRequested)
			{
				Evtavo.Services.LogService.Log($"{StringPool.acG()}{DefaultLimit}{StringPool.acg()}{ex.Message}{StringPool.rq()}{requestUrl}", StringPool.aQD(), StringPool.Sq());
			}
			catch (HttpRequestException ex2)
			{
				Evtavo.Services.LogService.Log($"{StringPool.ach()}{ex2.StatusCode}{StringPool.acI()}{ex2.Message}{StringPool.aci()}{ex2.Message}{StringPool.rq()}{requestUrl}", StringPool.aQD(), StringPool.Sq());
			}
			catch (Exception ex4)
			{
				Evtavo.Services.LogService.Log(StringPool.acJ() + ex4.Message + StringPool.rq() + requestUrl, StringPool.aQD(), StringPool.Sq());
			}
			if (string.IsNullOrEmpty(responseBody))
			{
				Evtavo.Services.LogService.Log(StringPool.aQd() + requestUrl, StringPool.aQD(), StringPool.Sq());
				return null;
			}
			return Json.ToObjectAsync<M123_GetFileListInfo_RES>(responseBody);
		}

		private static async Task<List<SubtitleCandidate>> ListSubtitleCandidatesAsync(string videoPath, string accessToken, string parentFileId, string userKey, PlayRelatedInfo playInfo)
		{
			List<SubtitleCandidate> subtitles = new List<SubtitleCandidate>();
			string videoName = Path.GetFileNameWithoutExtension(videoPath);
			string lastFileId = null;
			// Paging stops on a null page, a non-zero code, missing data, an empty list, or a
			// lastFileId of -1. Pages read before the stop are kept.
			while (true)
			{
				M123_GetFileListInfo_RES page = await GetFileListPageAsync(accessToken, parentFileId, lastFileId);
				if (page == null || page.code != 0 || page.data == null || page.data.fileList.Count == 0)
				{
					break;
				}
				foreach (M123_GetFileListInfo_RES.FileList file in page.data.fileList)
				{
					string fileName = file.filename;
					string extension = Path.GetExtension(fileName);
					string name = Path.GetFileNameWithoutExtension(fileName);
					// The extension is lowercased before the check. A file name like ".srt" has an
					// empty name part and is skipped.
					if (string.IsNullOrEmpty(extension) || string.IsNullOrEmpty(name) || !new string[3] { StringPool.Ub(), StringPool.UB(), StringPool.UC() }.Contains(extension.ToLower()))
					{
						continue;
					}
					// The exact test must come first, because an exact match also passes the
					// prefix test. For example, with video "Movie", "Movie.srt" is ExactName,
					// "Movie.en.srt" is PrefixName, and "Other.srt" is Other.
					PlayRelatedInfo.ExternalSubtitle.MatchLevel level;
					if (name.Equals(videoName, StringComparison.CurrentCultureIgnoreCase))
					{
						level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ExactName;
					}
					else if (name.StartsWith(videoName, StringComparison.CurrentCultureIgnoreCase))
					{
						level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.PrefixName;
					}
					else
					{
						level = PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other;
					}
					string url = (await ResolveLinkPairAsync(file.fileId.ToString(), parentFileId, userKey, StringPool.GetString5())).Item1;
					// A subtitle whose link cannot be resolved is left out without being reported
					// to the user.
					if (!string.IsNullOrEmpty(url))
					{
						subtitles.Add(new SubtitleCandidate
						{
							FileName = fileName,
							DownloadUri = new Uri(url),
							Level = level
						});
					}
				}
				if (page.data.lastFileId == -1)
				{
					break;
				}
				// The cursor for the next request is the lastFileId of this page.
				lastFileId = page.data.lastFileId.ToString();
			}
			// Matching runs once, after every page has been collected, so it sees all candidates
			// together.
			await MatchSubtitlesAsync(subtitles, videoPath, playInfo);
			return subtitles;
		}
	}
}
