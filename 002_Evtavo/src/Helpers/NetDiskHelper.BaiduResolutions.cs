/*
 * Resolves the playable resolution entries for a Baidu drive file and attaches subtitles to them.
 * GetResolutionsAsync loads the user's credentials, then runs two resolution requests and one
 * subtitle lookup at the same time. When the user's drive info reports a nonzero vip_type, it runs
 * a third resolution request as well. It returns the successful entries, sorted.
 * ResolveResolutionAsync builds and sends one GET request per token set. It either saves the raw
 * response to a local file or parses an error and calls itself again with a smaller retry budget.
 * GetNetDiskUserName picks a display name from the stored credentials.
 */
using System.Web;
using Resources;

namespace Evtavo.Helpers;

public partial class NetDiskHelper {
    private partial class BaiduApiClient : NetDiskBase {
        /// <summary>
        /// Returns a (success, message, list) tuple, and the message is string.Empty on every path.
        /// Missing credentials are the only failure that is also reported as a play-fail event. All
        /// other failures just return false with a null list.
        /// </summary>
        public override async Task<(bool, string, List<ResolutionsInfo>)> GetResolutionsAsync(PlayRelatedInfo playInfo) {
            var userId = playInfo.Base_File_Info.drive_path_info.drive_user_id;
            var credentials = await GetBaiduCredentialsAsync(userId);
            if (credentials == null) {
                var message = StringPool.GetString3851();
                Evtavo.Services.LogService.Log(message, StringPool.GetString3852(), StringPool.GetString1905(), 828);
                DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType, playInfo.Base_File_Info.drive_path_info.drive_type, StringPool.GetString3724(), message);
                return (false, string.Empty, null);
            }

            // A null driveInfo counts as non-VIP, so a failed lookup falls back to the two-request
            // path rather than failing.
            var driveInfo = await FetchUserDriveInfoAsync(userId);
            var isVip = driveInfo != null && driveInfo.vip_type != 0;
            // These tasks start running here, before the VIP check. Each token set gets its own
            // retry budget of 3.
            var firstTask = ResolveResolutionAsync(credentials, new BaiduTokenSet(StringPool.GetString1939(), StringPool.GetString3853(), string.Empty, StringPool.GetString3854()), playInfo, 3);
            var secondTask = ResolveResolutionAsync(credentials, new BaiduTokenSet(StringPool.GetString1871(), StringPool.GetString3855(), string.Empty, StringPool.GetString3854()), playInfo, 3);
            // A single subtitle result is shared, so every successful resolution receives the same
            // list instance.
            var subtitleTask = GetSubtitlesAsync(credentials, playInfo);
            if (!isVip) {
                // After WhenAll completes, the individual awaits below only read results that are
                // already there.
                await Task.WhenAll(firstTask, secondTask, subtitleTask);
                var (hasFirst, first) = await firstTask;
                var (hasSecond, second) = await secondTask;
                var (hasSubtitles, subtitles) = await subtitleTask;
                // Success needs at least one resolution. A failed subtitle lookup never fails the
                // call; the entries are simply returned without subtitles.
                if (hasFirst || hasSecond) {
                    var resolutions = new List<ResolutionsInfo>();
                    if (hasFirst) {
                        if (hasSubtitles) {
                            first.subtitlesList = subtitles;
                        }

                        resolutions.Add(first);
                    }

                    if (hasSecond) {
                        if (hasSubtitles) {
                            second.subtitlesList = subtitles;
                        }

                        resolutions.Add(second);
                    }

                    // Ordering comes from ResolutionsInfo's default comparison, because no
                    // comparer is passed.
                    resolutions.Sort();
                    return (true, string.Empty, resolutions);
                }

                return (false, string.Empty, null);
            }

            // The third request starts only after the VIP check, so it begins later than the other
            // three tasks.
            var thirdTask = ResolveResolutionAsync(credentials, new BaiduTokenSet(StringPool.GetString1870(), StringPool.GetString3856(), string.Empty, StringPool.GetString3854()), playInfo, 3);
            await Task.WhenAll(firstTask, secondTask, thirdTask, subtitleTask);
            var (vipHasFirst, vipFirst) = await firstTask;
            var (vipHasSecond, vipSecond) = await secondTask;
            var (hasThird, third) = await thirdTask;
            var (vipHasSubtitles, vipSubtitles) = await subtitleTask;
            if (vipHasFirst || vipHasSecond || hasThird) {
                var resolutions = new List<ResolutionsInfo>();
                if (vipHasFirst) {
                    if (vipHasSubtitles) {
                        vipFirst.subtitlesList = vipSubtitles;
                    }

                    resolutions.Add(vipFirst);
                }

                if (vipHasSecond) {
                    if (vipHasSubtitles) {
                        vipSecond.subtitlesList = vipSubtitles;
                    }

                    resolutions.Add(vipSecond);
                }

                if (hasThird) {
                    if (vipHasSubtitles) {
                        third.subtitlesList = vipSubtitles;
                    }

                    resolutions.Add(third);
                }

                resolutions.Sort();
                return (true, string.Empty, resolutions);
            }

            return (false, string.Empty, null);
        }

        /// <summary>
        /// The retry budget is shared by both retryable errnos. Starting from 3, the check
        /// `retryCount-- &gt; 0` passes at 3, 2 and 1 and fails at 0, which allows at most four
        /// requests per token set.
        /// </summary>
        private async Task<(bool, ResolutionsInfo)> ResolveResolutionAsync(NtHelperRecord.GetDriveAllTokens_RES.Baidu_credentials credentials, BaiduTokenSet tokenSet, PlayRelatedInfo playInfo, int retryCount) {
            var title = playInfo?.PlayerTitle;
            var fileId = playInfo?.Base_File_Info?.drive_path_info?.file_id;
            Evtavo.Services.LogService.Log($"{StringPool.GetString3857()}{title}{StringPool.GetString3858()}{fileId}{StringPool.GetString3859()}{tokenSet.GetStreamType()}{StringPool.GetString3860()}{retryCount}",
                StringPool.GetString3861(), StringPool.GetString1905(), 336);
            var baseUrl = StringPool.GetString3829();
            Dictionary<string, string> query = new() {
                [StringPool.GetString3290()] = StringPool.GetString3862(), [StringPool.GetString3800()] = credentials.token,
                [StringPool.GetString3291()] = playInfo?.Base_File_Info?.drive_path_info?.file_path,
                [StringPool.GetString3141()] = tokenSet.GetStreamType()
            };

            // The ad token parameter is sent only when set; it is empty on the first call and
            // filled from adToken on a 133 retry.
            if (!string.IsNullOrEmpty(tokenSet.GetAdToken())) { query.Add(StringPool.GetString3863(), tokenSet.GetAdToken()); }

            // Values are URL-encoded but keys are not. A null file_path encodes to null and
            // becomes an empty value in the interpolated pair.
            var pairs = from kvp in query
                select $"{kvp.Key}={HttpUtility.UrlEncode(kvp.Value)}";
            var url = baseUrl + StringPool.GetString1665() + string.Join(StringPool.GetString1666(), pairs);
            Dictionary<string, string> headers = new() { { StringPool.GetString1707(), tokenSet.GetUserAgent() } };
            var response = await HttpClientHelper.WebHttpGetAsync(url, headers, 15);
            // A response that starts with this prefix counts as the playable content itself, so it
            // is written to disk and never parsed as JSON.
            if (response.StartsWith(StringPool.GetString3864())) {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    StringPool.GetString3865());
                // CreateDirectory does nothing if the folder already exists, so repeated calls are
                // harmless.
                Directory.CreateDirectory(folder);
                // Splitting on the invalid file-name characters and joining with the separator
                // replaces each such character. A null title becomes an empty name part.
                var safeTitle = string.Join(StringPool.GetString2074(),
                    (playInfo?.PlayerTitle ?? string.Empty).Split(Path.GetInvalidFileNameChars()));
                var filePath = folder + $"{safeTitle}{StringPool.GetString2074()}{fileId}{StringPool.GetString2074()}{tokenSet.GetLevelName()}{StringPool.GetString3866()}";
                // An existing file with the same title, file id and level name is overwritten.
                File.WriteAllText(filePath, response);
                Evtavo.Services.LogService.Log($"{StringPool.GetString3867()}{title}{StringPool.GetString3858()}{fileId}{StringPool.GetString3859()}{tokenSet.GetStreamType()}{StringPool.GetString3860()}{retryCount}",
                    StringPool.GetString3861(), StringPool.GetString1905(), 371);
                // The subtitle list is left null here; GetResolutionsAsync fills it in when its
                // subtitle lookup succeeds.
                return (true, new ResolutionsInfo(tokenSet.GetLevelName(), filePath, null));
            }

            try {
                var result = Json.ToObjectAsync<BAIDU_ResolutionFile_REP>(response);
                // A null parse result is logged with the raw response and then falls through to
                // the final failure return.
                if (result == null) {
                    Evtavo.Services.LogService.Log(StringPool.GetString3868() + response, StringPool.GetString3861(), StringPool.GetString1905(), 381);
                }
                else if (result.errno == 133) {
                    if (retryCount-- > 0) {
                        // ltime is treated as seconds. For example, ltime 5 waits 5000 ms before
                        // the retry, which carries the adToken just returned.
                        await Task.Delay(result.ltime * 1000);
                        return await ResolveResolutionAsync(credentials,
                            new BaiduTokenSet(tokenSet.GetLevelName(), tokenSet.GetStreamType(), result.adToken, tokenSet.GetUserAgent()), playInfo, retryCount);
                    }

                    Evtavo.Services.LogService.Log($"{StringPool.GetString3869()}{title}{StringPool.GetString3870()}{fileId}{StringPool.GetString3871()}{response}",
                        StringPool.GetString3861(), StringPool.GetString1905(), 397);
                }
                else if (result.errno == 31341) {
                    if (retryCount-- > 0) {
                        // Errno 31341 is retried at once with the unchanged token set, without any
                        // delay.
                        return await ResolveResolutionAsync(credentials, tokenSet, playInfo, retryCount);
                    }

                    Evtavo.Services.LogService.Log($"{StringPool.GetString3872()}{title}{StringPool.GetString3870()}{fileId}{StringPool.GetString3871()}{response}",
                        StringPool.GetString3861(), StringPool.GetString1905(), 408);
                }
            }
            catch {
                Evtavo.Services.LogService.Log($"{StringPool.GetString3873()}{title}{StringPool.GetString3870()}{fileId}{StringPool.GetString3874()}{response}",
                    StringPool.GetString3861(), StringPool.GetString1905(), 415);
            }

            // Every unsuccessful path ends here: a null parse result, an unrecognised errno, an
            // exhausted retry budget, or a parse exception.
            Evtavo.Services.LogService.Log($"{StringPool.GetString3875()}{title}{StringPool.GetString3858()}{fileId}{StringPool.GetString3859()}{tokenSet.GetStreamType()}{StringPool.GetString3860()}{retryCount}",
                StringPool.GetString3861(), StringPool.GetString1905(), 419);
            return (false, null);
        }

        /// <summary>
        /// Scans the stored Baidu credentials for the first one whose user_id equals userId and
        /// derives a display name from it.
        /// </summary>
        public override async Task<string> GetNetDiskUserName(string userId) {
            // This default is returned when there are no tokens, no data, or no matching
            // credential.
            var name = StringPool.GetString5();
            var tokens = await GetDriveTokensAsync();
            foreach (var credential in tokens?.data?.baidu_credentials ??
                                       Enumerable.Empty<NtHelperRecord.GetDriveAllTokens_RES.Baidu_credentials>()) {
                if (credential.user_id != userId) { continue; }

                // The fallback order is net_disk_name, then username, then the credential's
                // user_id, then the userId argument. For example, an empty net_disk_name with
                // username "a" yields "a".
                name = !string.IsNullOrEmpty(credential?.net_disk_name) ? credential.net_disk_name :
                    !string.IsNullOrEmpty(credential?.username) ? credential.username :
                    !string.IsNullOrEmpty(credential?.user_id) ? credential.user_id : userId;
                // Only the first matching credential is used; any later duplicates are ignored.
                break;
            }

            return name;
        }
    }
}
