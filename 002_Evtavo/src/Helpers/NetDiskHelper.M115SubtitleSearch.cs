/*
 * Downloads a remote file into a local cache folder and lists one page of a folder's entries to
 * collect subtitle candidates. FetchDownloadLinkAsync returns the path of a cached file larger
 * than 200 bytes, or downloads the file, converts it to UTF-8 and returns the new path; on any
 * failure it returns an empty string. ListSubtitleCandidatesAsync requests one listing page and
 * passes each entry to a DirectoryWalker, which shares one client, semaphore and match list across
 * the per-entry work. It returns the matches and whether the page reached the end of the listing.
 */
using Evtavo.Core.Helpers;
using Evtavo.Models;
using Evtavo.Services;
using Evtavo.ViewModels;
using Newtonsoft.Json;
using Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {

        private partial class NetDiskClient : NetDiskBase
        {

            /// <summary>
            /// Despite the name, the result is a local file path, not a link; an empty string means
            /// the path was rejected, the request failed, or the converted file was too small.
            /// </summary>
            public async Task<string> FetchDownloadLinkAsync(string url, string fileName, string accessToken)
            {
                var localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var tempFolderPath = System.IO.Path.Combine(localAppDataPath, "Evtavo", "cache");

                // 确保临时文件夹存在
                Directory.CreateDirectory(tempFolderPath);

                // The file name is appended with no separator, so any separator must come from
                // fileName itself.
                var cacheFilePath = $"{tempFolderPath}{fileName}";
                var rawFilePath = $"{tempFolderPath}{StringPool.akN()}{fileName}";
                // Rejects names that resolve outside the cache folder, for example "\..\x", which
                // resolves to the parent folder, before any file is read or written.
                if (!IsUnderFolder(tempFolderPath, cacheFilePath) || !IsUnderFolder(tempFolderPath, rawFilePath))
                {
                    return string.Empty;
                }
                // Files of 200 bytes or less count as missing, so an earlier short or empty
                // download is fetched again instead of being reused.
                if (File.Exists(cacheFilePath) && new FileInfo(cacheFilePath).Length > 200)
                {
                    return cacheFilePath;
                }

                try
                {
                    using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        // A new client is built on each call, so the default headers and the
                        // Authorization header only affect this request.
                        var httpClient = new EvtavoHttpClient();
                        httpClient.DefaultRequestHeaders.Add(StringPool.Qv(), StringPool.ajC());
                        httpClient.DefaultRequestHeaders.Add(StringPool.Qw(), StringPool.QX());
                        httpClient.DefaultRequestHeaders.Add(StringPool.Qx(), StringPool.QY());
                        httpClient.DefaultRequestHeaders.Add(StringPool.Qy(), StringPool.QZ());
                        httpClient.DefaultRequestHeaders.Add(StringPool.Qz(), StringPool.qA());
                        httpClient.DefaultRequestHeaders.Add(StringPool.qa(), StringPool.qB());
                        httpClient.DefaultRequestHeaders.Add(StringPool.qc(), StringPool.qD());
                        httpClient.DefaultRequestHeaders.Add(StringPool.qd(), StringPool.qE());
                        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(StringPool.adA(), accessToken);
                        httpClient.Timeout = TimeSpan.FromSeconds(requestTimeoutSeconds);
                        var response = await httpClient.SendAsync(requestMessage);
                        // A non-2xx status throws here and is handled by the catch below, so no
                        // file is written.
                        response.EnsureSuccessStatusCode();
                        // The whole body is buffered in memory before it is written.
                        var fileBytes = await response.Content.ReadAsByteArrayAsync();
                        // 将文件内容保存到临时文件
                        await File.WriteAllBytesAsync(rawFilePath, fileBytes);
                        if (File.Exists(rawFilePath))
                        {
                            // The raw bytes stay at rawFilePath; only the UTF-8 copy at
                            // cacheFilePath is returned. If the copy is 200 bytes or less, control
                            // falls through to the failure log.
                            FileCharsetConvertHelper.Convert(rawFilePath, cacheFilePath, Encoding.UTF8);
                            if (new FileInfo(cacheFilePath).Length > 200)
                            {
                                return cacheFilePath;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The thread id is logged because several downloads may run at the same time.
                    LogService.Log($"M115-下载图片失败: {url} >>{rawFilePath} >>{Thread.CurrentThread.ManagedThreadId}--{ex.Message}", $"{nameof(FetchDownloadLinkAsync)}", $"{typeof(NetDiskClient)}");
                }
                // Reached after an exception and also when the converted file is too small, so a
                // failed download can log twice.
                LogService.Log($"M115-下载图片失败: {url} >>{rawFilePath}，开始返回原始图片", $"{nameof(FetchDownloadLinkAsync)}", $"{typeof(NetDiskClient)}");
                return string.Empty;
            }

            /// <summary>
            /// Both paths are made full first, so ".." segments are resolved before the prefix
            /// test. The length test rejects the folder itself; for example, an empty fileName
            /// produces a path equal to the folder, and the method returns false.
            /// </summary>
            private static bool IsUnderFolder(string folderPath, string filePath)
            {
                var fullFolder = Path.GetFullPath(folderPath);
                var fullFile = Path.GetFullPath(filePath);
                return fullFile.Length > fullFolder.Length
                    && fullFile.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Returns isSearchFinish = true with whatever has been matched whenever the request,
            /// the read or the parse fails, so a failure looks like a finished search.
            /// </summary>
            private async Task<(bool isSearchFinish, List<SubtitleCandidate> candidates)> ListSubtitleCandidatesAsync(string folderId, string accessToken, string cid, int limit, int offset)
            {
                var walker = new DirectoryWalker();
                walker.FolderId = folderId;
                bool isSearchFinish = true;
                walker.Matches = new List<SubtitleCandidate>();
                walker.Lock = new object();
                // Allows at most two ProcessItem calls to run at once; the using blocks below
                // dispose the semaphore and client only after Task.WhenAll, when every entry task
                // has finished.
                walker.Throttle = new SemaphoreSlim(2);
                using (walker.Throttle)
                {
                    walker.Client = new EvtavoHttpClient();
                    using (walker.Client)
                    {
                        walker.Client.Timeout = TimeSpan.FromSeconds(requestTimeoutSeconds);
                        walker.Client.DefaultRequestHeaders.Add(StringPool.Qv(), StringPool.ajC());
                        walker.Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(StringPool.adA(), accessToken);
                        // Each value is escaped with Uri.EscapeDataString, and a null value
                        // becomes an empty parameter. The sequence is lazy and is enumerated once
                        // by string.Join.
                        var query = new Dictionary<string, string>()
                        {
                            [StringPool.apb()] = cid,
                            [StringPool.aks()] = limit.ToString(),
                            [StringPool.apC()] = StringPool.aKA(),
                            [StringPool.apc()] = offset.ToString(),
                            [StringPool.aHN()] = StringPool.apD(),
                            [StringPool.apd()] = StringPool.WD(),
                        }.Select(kv => $"{kv.Key}={Uri.EscapeDataString(kv.Value ?? string.Empty)}");
                        var baseUrl = StringPool.apE();
                        var requestUrl = baseUrl + StringPool.Qa() + string.Join(StringPool.QB(), query);
                        var responseBody = string.Empty;
                        // This token uses the same length as the client Timeout. The filtered
                        // catch below only matches when this token was the one cancelled; a
                        // cancellation from the client's own timeout that comes first goes to the
                        // general catch.
                        var cancellationSource = new CancellationTokenSource();
                        cancellationSource.CancelAfter(TimeSpan.FromSeconds(requestTimeoutSeconds));
                        try
                        {
                            // The status code is not checked, so an error response body is still
                            // read and left to the code check below.
                            var response = await walker.Client.GetAsync(requestUrl, cancellationSource.Token);
                            responseBody = await response.Content.ReadAsStringAsync();
                        }
                        catch (TaskCanceledException ex) when (cancellationSource.IsCancellationRequested)
                        {
                            LogService.Log($"{StringPool.acG()}{requestTimeoutSeconds}{StringPool.acg()}{ex.Message}{StringPool.rq()}{requestUrl}",
                               $"{nameof(ListSubtitleCandidatesAsync)}", $"{typeof(NetDiskClient)}");
                        }
                        catch (HttpRequestException ex)
                        {
                            LogService.Log($"{StringPool.ach()}{ex?.StatusCode}{StringPool.acI()}{ex?.Message}{StringPool.aci()}{ex?.Message}{StringPool.rq()}{requestUrl}",
                               $"{nameof(ListSubtitleCandidatesAsync)}", $"{typeof(NetDiskClient)}");
                        }
                        catch (Exception ex)
                        {
                            LogService.Log(StringPool.acJ() + ex?.Message + StringPool.rq() + requestUrl,
                               $"{nameof(ListSubtitleCandidatesAsync)}", $"{typeof(NetDiskClient)}");
                        }
                        if (string.IsNullOrEmpty(responseBody))
                        {
                            LogService.Log(StringPool.apF() + requestUrl, $"{nameof(ListSubtitleCandidatesAsync)}", $"{typeof(NetDiskClient)}");
                            return (isSearchFinish, walker.Matches);
                        }

                        var listing = Json.ToObjectAsync<M115_DirFileList_REP>(responseBody);
                        // A nonzero code means the service rejected the request even though the
                        // HTTP call succeeded.
                        if (listing == null || listing.code != 0)
                        {
                            LogService.Log($"{StringPool.apf()}{listing?.code}{StringPool.akv()}{responseBody}",
                               $"{nameof(ListSubtitleCandidatesAsync)}", $"{typeof(NetDiskClient)}");
                            return (isSearchFinish, walker.Matches);
                        }

                        // These three assignments must come before the ForEach, because QueueItem
                        // calls ItemHandler, and ItemHandler calls ProcessItem and adds to
                        // PendingTasks.
                        walker.ProcessItem = walker.WalkItemAsync;
                        walker.PendingTasks = new List<Task>();
                        walker.ItemHandler = walker.WalkFolderAsync;
                        listing?.data.ForEach(walker.QueueItem);
                        // This await is outside the try blocks, so an exception thrown by any
                        // entry's ProcessItem reaches the caller.
                        await Task.WhenAll(walker.PendingTasks);
                        // Paging uses the offset the service reports. For example, count 250,
                        // offset 0 and limit 100 gives 250 > 100, so more pages remain; count 100
                        // with the same offset and limit gives 100 > 100, false, so the search is
                        // finished.
                        if (listing?.count > listing?.offset + limit)
                        {
                            isSearchFinish = false;
                        }
                        return (isSearchFinish, walker.Matches);
                    }
                }
            }

            /// <summary>Walks one page of a folder listing: each entry is checked by ProcessItem, at most two at a time.</summary>
            private sealed partial class DirectoryWalker
            {
                /// <summary>The video's path; its base name is what entries are matched against.</summary>
                public string FolderId;
                /// <summary>
                /// Collects the subtitle candidates for the page; the walker holds the Lock object
                /// and the shared Client next to it.
                /// </summary>
                public List<SubtitleCandidate> Matches;
                public object Lock;
                public SemaphoreSlim Throttle;
                public EvtavoHttpClient Client;
                /// <summary>
                /// Does the per-entry work; WalkFolderAsync calls it only while holding a Throttle
                /// slot.
                /// </summary>
                public Func<M115_DirFileList_REP.items_, Task> ProcessItem;
                /// <summary>
                /// Wraps ProcessItem; QueueItem calls it for each entry.
                /// </summary>
                public Func<M115_DirFileList_REP.items_, Task> ItemHandler;
                /// <summary>
                /// Holds one task per queued entry; ListSubtitleCandidatesAsync awaits them all.
                /// </summary>
                public List<Task> PendingTasks;

                public async Task WalkFolderAsync(M115_DirFileList_REP.items_ item)
                {
                    // While a slot is free, WaitAsync completes at once, so the first two entries
                    // start their work inside the ForEach before it moves on.
                    await Throttle.WaitAsync();
                    try
                    {
                        await ProcessItem(item);
                    }
                    finally
                    {
                        // The release is in finally so a throwing ProcessItem does not leave a
                        // slot taken; otherwise later entries would wait forever.
                        Throttle.Release();
                    }
                }

                /// <summary>Starts the handler without awaiting it; the caller awaits PendingTasks.</summary>
                public void QueueItem(M115_DirFileList_REP.items_ item) => PendingTasks.Add(ItemHandler(item));
            }
        }
    }
}
