/*
 * Gets download addresses, folder listings and transcode resolution lists for files on an M123
 * drive, and looks up the stored name of a drive user. Each HTTP method builds its own
 * EvtavoHttpClient with an authorization header and one fixed extra header, and encodes its query
 * parameters from a dictionary. It gives the first GET DefaultLimit seconds. Failures of that GET
 * are logged and turned into empty results instead of exceptions. To build subtitle candidates,
 * the code lists a folder page by page, keeps files with accepted extensions, ranks each name
 * against the video name and resolves a download link for each one before matching.
 */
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
		/// Returns (download URL, message). On success only the first item is set. On failure the
		/// URL is empty and the message is either empty or user-facing text, which comes from a
		/// failed token refresh (built with displayName) or from code 5113. userKey is used only to
		/// fetch new credentials after a 401.
		/// </summary>
		private static async Task<(string, string)> ResolveLinkPairAsync(string accessToken, string fileId, string userKey, string displayName)
		{
			// A new client per call means the header replaced on a 401 affects only this method's
			// requests.
			HttpClient client = new EvtavoHttpClient();
			client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(StringPool.adA(), accessToken);
			client.DefaultRequestHeaders.Add(StringPool.apu(), StringPool.apV());
			// Each pair becomes key=value with the value escaped and null sent as empty; for a
			// fileId of "42" the URL ends in the key followed by "=42".
			string requestUrl = StringPool.apv() + string.Join(StringPool.QB(), new Dictionary<string, string>
			{
				[StringPool.aoZ()] = fileId
			}.Select(kv => $"{kv.Key}={Uri.EscapeDataString(kv.Value ?? string.Empty)}"));
			string responseBody = string.Empty;
			// Cancels the first GET once DefaultLimit seconds have passed.
			CancellationTokenSource timeoutSource = new CancellationTokenSource();
			timeoutSource.CancelAfter(TimeSpan.FromSeconds(DefaultLimit));
			try
			{
				HttpResponseMessage response = await client.GetAsync(requestUrl, timeoutSource.Token);
				responseBody = await response.Content.ReadAsStringAsync();
			}
			catch (TaskCanceledException ex) when (timeoutSource.IsCancellationRequested)
			{
				// The filter lets only this method's own timeout reach this branch; any other
				// cancellation, including the client's own timeout, falls to the general catch
				// below.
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
			// Every caught failure leaves responseBody empty, so all request errors end here. The
			// HTTP status is not checked, so bodies of non-success responses are still parsed.
			if (string.IsNullOrEmpty(responseBody))
			{
				Evtavo.Services.LogService.Log(StringPool.apw() + requestUrl, StringPool.apW(), StringPool.Sq());
				return (string.Empty, string.Empty);
			}
			M123_GetDownloadInfo_RES downloadInfo = Json.ToObjectAsync<M123_GetDownloadInfo_RES>(responseBody);
			// A body that does not parse gives a null downloadInfo, so code is null. Null is not
			// 0, 401 or 5113, so it ends in the final else branch.
			int? code = downloadInfo?.code;
			if (code != 0)
			{
				if (code == 401)
				{
					Evtavo.Services.LogService.Log($"{StringPool.apX()}{code}{StringPool.akv()}{responseBody}", StringPool.apW(), StringPool.Sq());
					// On 401 the credentials for userKey are fetched again and exchanged for a
					// fresh access token, and the request is retried once.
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
					// The retry reuses the same client and URL but sits outside the try/catch, so
					// its exceptions reach the caller.
					client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(StringPool.adA(), newToken);
					HttpResponseMessage retryResponse = await client.GetAsync(requestUrl);
					responseBody = await retryResponse.Content.ReadAsStringAsync();
					downloadInfo = Json.ToObjectAsync<M123_GetDownloadInfo_RES>(responseBody);
					code = downloadInfo?.code;
					// A successful retry falls through to the downloadUrl check below, just like a
					// first-try success.
					if (code != 0)
					{
						Evtavo.Services.LogService.Log($"{StringPool.apZ()}{code}{StringPool.akv()}{responseBody}", StringPool.apW(), StringPool.Sq());
						return (string.Empty, string.Empty);
					}
				}
				else if (code == 5113)
				{
					Evtavo.Services.LogService.Log($"{StringPool.apz()}{code}{StringPool.akv()}{responseBody}", StringPool.apW(), StringPool.Sq());
					// Apart from a failed token refresh, this is the only branch that returns a
					// message the caller can show.
					return (string.Empty, StringPool.aQA());
				}
				else
				{
					Evtavo.Services.LogService.Log($"{StringPool.apz()}{code}{StringPool.akv()}{responseBody}", StringPool.apW(), StringPool.Sq());
					return (string.Empty, string.Empty);
				}
			}
			// A zero code with no downloadUrl still counts as a failure.
			string downloadUrl = downloadInfo?.data?.downloadUrl;
			if (string.IsNullOrEmpty(downloadUrl))
			{
				Evtavo.Services.LogService.Log(StringPool.aQa() + responseBody, StringPool.apW(), StringPool.Sq());
				return (string.Empty, string.Empty);
			}
			return (downloadUrl, string.Empty);
		}

		/// <summary>
		/// Fetches one page of the children of parentFileId. A null or empty lastFileId requests
		/// the first page, and any other value continues after it. It returns null when the request
		/// fails. The API code is not checked here, so callers must check it.
		/// </summary>
		private static async Task<M123_GetFileListInfo_RES> GetFileListPageAsync(string accessToken, string parentFileId, string lastFileId)
		{
			HttpClient client = new EvtavoHttpClient();
			client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(StringPool.adA(), accessToken);
			client.DefaultRequestHeaders.Add(StringPool.apu(), StringPool.apV());
			Dictionary<string, string> query = new Dictionary<string, string>
			{
				[StringPool.aks()] = StringPool.aQB(),
				[StringPool.aQb()] = parentFileId
			};
			// The cursor parameter is left out entirely on the first page rather than sent empty.
			if (!string.IsNullOrEmpty(lastFileId))
			{
				query[StringPool.aQC()] = lastFileId;
			}
			string requestUrl = StringPool.aQc() + string.Join(StringPool.QB(), query.Select(kv => $"{kv.Key}={Uri.EscapeDataString(kv.Value ?? string.Empty)}"));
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
				// Error handling matches ResolveLinkPairAsync except for the log category passed.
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
			// May still return null if the body does not parse into the list type.
			return Json.ToObjectAsync<M123_GetFileListInfo_RES>(responseBody);
		}

		/// <summary>
		/// Collects subtitle candidates from the folder parentFileId, ranks each by how its name
		/// relates to the video file name, resolves a download URI for each, then hands the list to
		/// MatchSubtitlesAsync.
		/// </summary>
		private static async Task<List<SubtitleCandidate>> ListSubtitleCandidatesAsync(string videoPath, string accessToken, string parentFileId, string userKey, PlayRelatedInfo playInfo)
		{
			List<SubtitleCandidate> subtitles = new List<SubtitleCandidate>();
			string videoName = Path.GetFileNameWithoutExtension(videoPath);
			string lastFileId = null;
			// The loop ends on a missing page, a non-zero code, null data, an empty file list, or
			// a lastFileId of -1. Otherwise that page's lastFileId becomes the next cursor.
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
					// Path.GetExtension keeps the leading dot and ToLower makes the check
					// case-insensitive, so "Clip.ABC" is compared as ".abc". Names with no
					// extension, or with nothing before the dot such as ".abc", are skipped.
					if (string.IsNullOrEmpty(extension) || string.IsNullOrEmpty(name) || !new string[3] { StringPool.Ub(), StringPool.UB(), StringPool.UC() }.Contains(extension.ToLower()))
					{
						continue;
					}
					PlayRelatedInfo.ExternalSubtitle.MatchLevel level;
					// For a video at "dir/Movie.mkv", videoName is "Movie". A file named "Movie"
					// is ExactName, "Movie.en" is PrefixName and "Trailer" is Other. The
					// comparisons use the current culture and ignore case.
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
					// Links are resolved one by one, each with its own request. The message item
					// is dropped, and a file whose link fails is left out without stopping the
					// loop.
					string url = (await ResolveLinkPairAsync(accessToken, file.fileId.ToString(), userKey, StringPool.GetString5())).Item1;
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
				// -1 marks the final page, so no further request is made.
				if (page.data.lastFileId == -1)
				{
					break;
				}
				lastFileId = page.data.lastFileId.ToString();
			}
			// The same list instance that MatchSubtitlesAsync receives is returned.
			await MatchSubtitlesAsync(subtitles, videoPath, playInfo);
			return subtitles;
		}
	}
}

public partial class NetDiskHelper
{
        private partial class AsyncOperations : NetDiskBase
        {
            /// <summary>
            /// Retrieves the available transcode resolutions of a 123 drive file.
            /// </summary>
            /// <param name="playRelatedInfo">Playback information holding the drive user and file id.</param>
            /// <returns>A tuple indicating success, a message and the sorted resolutions.</returns>
            public override async Task<(bool, string, List<ResolutionsInfo>)> GetResolutionsAsync(PlayRelatedInfo playRelatedInfo)
            {
                // Credentials are looked up by the drive user id stored in the playback info.
                var credentials = await GetM123CredentialsAsync(playRelatedInfo.Base_File_Info.drive_path_info.drive_user_id);
                if (credentials == null)
                {
                    LogService.Log(StringPool.GetString4351() + playRelatedInfo.Base_File_Info.drive_path_info.drive_user_id, StringPool.GetString3852(), Constants.ProductIdentity, 9043);
                    return (false, string.Empty, null);
                }

                HttpClient httpClient = new EvtavoHttpClient();
                // The stored token is used as is, and a non-zero API code below fails the call
                // without a refresh or retry.
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(StringPool.GetString3068(), credentials.token);
                httpClient.DefaultRequestHeaders.Add(StringPool.GetString4357(), StringPool.GetString4358());

                var queryParams = new Dictionary<string, string>
                {
                    [StringPool.GetString4262()] = playRelatedInfo.Base_File_Info.drive_path_info.file_id
                };
                var orderParams = queryParams.Select(kv => $"{kv.Key}={Uri.EscapeDataString(kv.Value ?? string.Empty)}");
                var requestUrl = StringPool.GetString4376() + string.Join("&", orderParams);

                var content = string.Empty;
                var timeoutSource = new CancellationTokenSource();
                timeoutSource.CancelAfter(TimeSpan.FromSeconds(DefaultLimit));
                try
                {
                    var response = await httpClient.GetAsync(requestUrl, timeoutSource.Token);
                    content = await response.Content.ReadAsStringAsync();
                }
                catch (TaskCanceledException ex) when (timeoutSource.IsCancellationRequested)
                {
                    LogService.Log($"{StringPool.GetString2976()}{DefaultLimit}{StringPool.GetString2977()}{ex.Message}{StringPool.GetString1853()}{requestUrl}", StringPool.GetString3852(), Constants.ProductIdentity, 9074);
                }
                catch (HttpRequestException ex)
                {
                    LogService.Log($"{StringPool.GetString2979()}{ex.StatusCode}{StringPool.GetString2980()}{ex.Message}{StringPool.GetString2981()}{ex.Message}{StringPool.GetString1853()}{requestUrl}", StringPool.GetString3852(), Constants.ProductIdentity, 9078);
                }
                catch (Exception ex)
                {
                    LogService.Log(StringPool.GetString2982() + ex.Message + StringPool.GetString1853() + requestUrl, StringPool.GetString3852(), Constants.ProductIdentity, 9082);
                }

                // Any request failure leaves content empty. Every failure path in this method
                // returns an empty message and a null list.
                if (string.IsNullOrEmpty(content))
                {
                    LogService.Log(StringPool.GetString4377() + requestUrl, StringPool.GetString3852(), Constants.ProductIdentity, 9086);
                    return (false, string.Empty, null);
                }

                var transcodeList = Json.ToObjectAsync<M123_Transcode_List_Rep>(content);
                if (transcodeList == null)
                {
                    LogService.Log(StringPool.GetString4378() + content, StringPool.GetString3852(), Constants.ProductIdentity, 9093);
                    return (false, string.Empty, null);
                }

                if (transcodeList.code != 0)
                {
                    LogService.Log($"{StringPool.GetString4379()}{transcodeList.code}{StringPool.GetString1853()}{content}", StringPool.GetString3852(), Constants.ProductIdentity, 9098);
                    return (false, string.Empty, null);
                }

                // Resolutions must be created here, because AddPlayableResolution adds to it
                // without a null check.
                var collector = new ResolutionCollector
                {
                    Resolutions = new List<ResolutionsInfo>()
                };
                transcodeList?.data?.list?.ForEach(collector.AddPlayableResolution);
                // List.Sort uses the default comparer of ResolutionsInfo, so the order is defined
                // by that type.
                collector.Resolutions?.Sort();
                // A response where no entry has a URL counts as a failure, the same as an error
                // code.
                if (collector.Resolutions.Count > 0)
                {
                    return (true, string.Empty, collector.Resolutions);
                }

                LogService.Log(StringPool.GetString4380() + content, StringPool.GetString3852(), Constants.ProductIdentity, 9118);
                return (false, string.Empty, null);
            }

            /// <summary>
            /// Asynchronously retrieves the username associated with a specific 123 drive user ID.
            /// </summary>
            public override async Task<string> GetNetDiskUserNameAsync(string userId)
            {
                // This value is returned when the token fetch yields nothing or no credential has
                // a matching user_id.
                var userName = StringPool.GetString5();
                var tokenResult = await GetDriveTokensAsync();
                // A null result at any level becomes an empty sequence, so the loop is skipped
                // instead of throwing.
                foreach (var credential in tokenResult?.data?.m123_credentials ?? Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.M123_credentials>())
                {
                    if (credential.user_id == userId)
                    {
                        // The first matching credential wins. Its username is preferred, then its
                        // user_id, then the userId argument, which only matters when both stored
                        // fields are empty.
                        userName = !string.IsNullOrEmpty(credential?.username) ? credential.username :
                                   !string.IsNullOrEmpty(credential?.user_id) ? credential.user_id : userId;
                        break;
                    }
                }
                return userName;
            }

            /// <summary>Gathers the transcoded levels of a 123 file that have an address.</summary>
            private sealed class ResolutionCollector
            {
                public List<ResolutionsInfo> Resolutions;

                /// <summary>
                /// Used as a ForEach callback. Null items and items with an empty URL are ignored,
                /// a null resolution label becomes an empty string, and the third constructor
                /// argument is always null.
                /// </summary>
                public void AddPlayableResolution(M123_Transcode_List_Rep.Data_ item)
                {
                    if (!string.IsNullOrEmpty(item?.url))
                    {
                        Resolutions.Add(new ResolutionsInfo(item.resolution ?? string.Empty, item.url, (string)null));
                    }
                }
            }
        }
}
