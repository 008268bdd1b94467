/*
 * Resolves download links and lists folder entries for a cloud drive that has two kinds of drive:
 * driveType 1 uses personal request and response shapes, and driveType 2 uses family shapes. Each
 * request is a JSON object sent through NtHelper.Query_M189DiskInfo. FindSubtitlesAsync pages
 * through ListFilesAsync 200 entries at a time and keeps files with a subtitle extension. It ranks
 * each kept file by how its name matches the video and resolves it through ResolveStreamAsync,
 * then passes the list to AttachSubtitlesAsync. Every failed check logs and returns an empty
 * result, and BuildFailureMessage turns one particular failure response into a message for the
 * user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using Evtavo.Services;
using Newtonsoft.Json.Linq;
using Resources;

namespace Evtavo.Helpers;

    public partial class NetDiskHelper
    {
        private partial class M189DiskProvider : NetDiskBase
        {
            /// <summary>
            /// The display name comes from the string pool, so changing it means changing that pool
            /// entry, not this method.
            /// </summary>
            public override string GetNetDiskShowName()
            {
                return StringPool.aJY();
            }

            /// <summary>
            /// Like the display name, the value reported for data reporting is a pooled string and
            /// is not computed.
            /// </summary>
            public override string GetVideoOriginalPlatformForDataReport()
            {
                return StringPool.aJy();
            }

            #region private static string BuildFailureMessage(string response, string fileName)
            /// <summary>
            /// 解析失败响应，生成提示信息
            /// </summary>
            /// <param name="response"></param>
            /// <param name="fileName"></param>
            /// <returns></returns>
            private static string BuildFailureMessage(string response, string fileName)
            {
                // A message is returned only when the response parses, its outer code is 0 and
                // data.res_code equals one pooled value. Every other shape gives an empty string,
                // including empty input and a null parse, so callers can return the result
                // directly.
                if (string.IsNullOrEmpty(response))
                {
                    return string.Empty;
                }
                var result_res = Json.ToObjectAsync<NtHelperRecord.QueryM189Fail_RES>(response);
                if (result_res == null)
                {
                    return string.Empty;
                }
                // Because the outer code must be 0, this reacts only to a failure the service
                // reports inside data, not to a non-zero top-level code.
                if (result_res.code != 0)
                {
                    return string.Empty;
                }
                // A missing data or res_code becomes an empty string before CompareTo, so a null
                // here cannot throw. A CompareTo result of 0 means the strings are equal.
                if ((result_res.data?.res_code ?? string.Empty).CompareTo(StringPool.aJZ()) == 0)
                {
                    // The file name is placed between two pooled fragments to form the user-facing
                    // message.
                    return StringPool.aJz() + fileName + StringPool.ajA();
                }
                return string.Empty;
            }
            #endregion

            /// <summary>
            /// Holds one subtitle found beside the video: its file name as the label, its resolved
            /// download URI and how closely its name matches the video's name.
            /// </summary>
            private class SubtitleCandidate
            {
                public string? Label;
                public Uri? FileUri;
                public PlayRelatedInfo.ExternalSubtitle.MatchLevel Level;
            }
        }

        private partial class M189DiskProvider : NetDiskBase
        {
            /// <summary>
            /// Gets a file's download URL and parent folder id with a single request, and any
            /// driveType other than 1 or 2 is logged and rejected. Every failure returns an empty
            /// URL and BigInteger.Zero, so callers should test downloadUrl for emptiness. The third
            /// element is non-empty only when BuildFailureMessage recognises the response.
            /// </summary>
            public static async Task<(string downloadUrl, BigInteger parentId, string failureMessage)> ResolveStreamAsync(int driveType, string fileId, string shareId, string spaceId, string familyId)
            {
                if (1 == driveType)
                {
                    string downloadUrl = null!;
                    // Both branches send the same four top-level keys. Only the nested object and
                    // the pooled value under the afh key differ: this branch nests fileId and
                    // shareId.
                    JObject request = new JObject
                    {
                        [Resources.StringPool.afH()] = Resources.StringPool.zK(),
                        [Resources.StringPool.afi()] = new JObject
                        {
                            new JProperty(Resources.StringPool.aem(), fileId),
                            new JProperty(Resources.StringPool.aoZ(), shareId)
                        },
                        [Resources.StringPool.afh()] = Resources.StringPool.aoz(),
                        [Resources.StringPool.afI()] = new JObject()
                    };
                    // Compact formatting produces one-line JSON, and this exact string is what
                    // gets logged when the response comes back empty.
                    string requestJson = request.ToString(Newtonsoft.Json.Formatting.None);

                    string response = await NtHelper.Query_M189DiskInfo(requestJson);
                    if (string.IsNullOrEmpty(response))
                    {
                        LogService.Log(Resources.StringPool.aPA() + requestJson, Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7242);
                        return (string.Empty, BigInteger.Zero, string.Empty);
                    }
                    // A null result means the text did not fit the personal-file shape. Only in
                    // this branch does that case then try BuildFailureMessage, which is passed
                    // spaceId as the name.
                    var obj = Json.ToObjectAsync<NtHelperRecord.QueryM189PersonFileInfo_RES>(response);
                    if (null == obj)
                    {
                        LogService.Log(Resources.StringPool.aPB() + response, Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7248);
                        var failureMessage = BuildFailureMessage(response, spaceId);
                        return (string.Empty, BigInteger.Zero, failureMessage);
                    }
                    if (obj?.code == 10011)//目标文件已被删除
                    {
                        LogService.Log(Resources.StringPool.aPb() + response, Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7254);
                        return (string.Empty, BigInteger.Zero, string.Empty);
                    }
                    // This check comes after the 10011 check so that code gets its own log entry;
                    // both paths return the same empty tuple.
                    if (0 != obj?.code)
                    {
                        LogService.Log(Resources.StringPool.aPC() + response, Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7259);
                        return (string.Empty, BigInteger.Zero, string.Empty);
                    }
                    if (null == obj?.data)
                    {
                        LogService.Log(Resources.StringPool.aPc() + response, Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7264);
                        return (string.Empty, BigInteger.Zero, string.Empty);
                    }
                    // The personal response has a second status inside data that must also be 0;
                    // the family branch has no such check.
                    if (0 != obj?.data?.res_code)
                    {
                        LogService.Log(Resources.StringPool.aPD() + response, Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7269);
                        return (string.Empty, BigInteger.Zero, string.Empty);
                    }
                    // A missing parentId falls back to BigInteger.Zero, the same value used on
                    // failure, so a zero parent can only be told apart from an error by a
                    // non-empty URL.
                    downloadUrl = obj?.data?.fileDownloadUrl ?? string.Empty;
                    var parentId = obj?.data?.parentId ?? BigInteger.Zero;
                    // An empty URL counts as failure even when every status was 0. This log
                    // appends the parsed object rather than the raw response.
                    if (string.IsNullOrEmpty(downloadUrl))
                    {
                        LogService.Log(Resources.StringPool.aPd() + obj, Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7278);
                        return (string.Empty, BigInteger.Zero, string.Empty);
                    }
                    requestJson = null!;
                    return (downloadUrl, parentId, string.Empty);
                }

                if (2 == driveType)
                {
                    string downloadUrl = null!;
                    // The family request adds familyId to the nested object and uses a different
                    // pooled value under the afh key.
                    JObject request = new JObject
                    {
                        [Resources.StringPool.afH()] = Resources.StringPool.zK(),
                        [Resources.StringPool.afi()] = new JObject
                        {
                            new JProperty(Resources.StringPool.aem(), fileId),
                            new JProperty(Resources.StringPool.aPE(), familyId),
                            new JProperty(Resources.StringPool.aoZ(), shareId)
                        },
                        [Resources.StringPool.afh()] = Resources.StringPool.aPe(),
                        [Resources.StringPool.afI()] = new JObject()
                    };
                    string requestJson = request.ToString(Newtonsoft.Json.Formatting.None);

                    string response = await NtHelper.Query_M189DiskInfo(requestJson);
                    if (string.IsNullOrEmpty(response))
                    {
                        LogService.Log(Resources.StringPool.aPA() + requestJson, Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7297);
                        return (string.Empty, BigInteger.Zero, string.Empty);
                    }
                    // Family responses are parsed into their own record type. Unlike the personal
                    // branch, a null parse here gives no failure message.
                    var obj = Json.ToObjectAsync<NtHelperRecord.QueryM189FamilyFileInfo_RES>(response);
                    if (null == obj)
                    {
                        LogService.Log(Resources.StringPool.aPB() + response, Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7303);
                        return (string.Empty, BigInteger.Zero, string.Empty);
                    }
                    if (obj?.code == 10011)//目标文件已被删除
                    {
                        LogService.Log(Resources.StringPool.aPb() + response, Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7308);
                        return (string.Empty, BigInteger.Zero, string.Empty);
                    }
                    if (0 != obj?.code)
                    {
                        LogService.Log(Resources.StringPool.aPC() + response, Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7313);
                        return (string.Empty, BigInteger.Zero, string.Empty);
                    }
                    if (null == obj?.data)
                    {
                        LogService.Log(Resources.StringPool.aPc() + response, Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7318);
                        return (string.Empty, BigInteger.Zero, string.Empty);
                    }
                    // This branch has no data.res_code check, so success depends only on code
                    // being 0, data being present and a URL being non-empty.
                    downloadUrl = obj?.data?.fileDownloadUrl ?? string.Empty;
                    var parentId = obj?.data?.parentId ?? BigInteger.Zero;
                    if (string.IsNullOrEmpty(downloadUrl))
                    {
                        LogService.Log(Resources.StringPool.aPd() + response, Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7327);
                        // A missing URL is the only case in this branch that can produce a
                        // user-facing failure message.
                        var failureMessage = BuildFailureMessage(response, spaceId);
                        return (string.Empty, BigInteger.Zero, failureMessage);
                    }
                    requestJson = null!;
                    return (downloadUrl, parentId, string.Empty);
                }
                else
                {
                    // For a driveType other than 1 or 2, its value is logged and the empty tuple
                    // is returned without sending any request.
                    LogService.Log(Resources.StringPool.aPF() + $"{driveType}", Resources.StringPool.aPa(), Resources.StringPool.Sq(), 7334);
                    return (string.Empty, BigInteger.Zero, string.Empty);
                }
            }

            /// <summary>
            /// Fetches one page of a folder's entries as (id, name) pairs, with the caller driving
            /// paging through pageIndex and pageSize. Any failure is logged and returns the empty
            /// list, which callers cannot tell apart from an empty folder.
            /// </summary>
            public static async Task<List<(ulong fileId, string fileName)>> ListFilesAsync(int driveType, BigInteger folderId, string shareId,
                string spaceId, int pageIndex, int pageSize)
            {
                List<(ulong fileId, string fileName)> files = new List<(ulong fileId, string fileName)>();
                if (1 == driveType)
                {
                    // Here shareId goes under the same key that ResolveStreamAsync fills with
                    // fileId. The nested object then adds folderId, a fixed 1 and the paging
                    // values.
                    JObject request = new JObject
                    {
                        [Resources.StringPool.afH()] = Resources.StringPool.zK(),
                        [Resources.StringPool.afi()] = new JObject
                        {
                            new JProperty(Resources.StringPool.aem(), shareId),
                            new JProperty(Resources.StringPool.aPf(), folderId),
                            new JProperty(Resources.StringPool.aPG(), 1),
                            new JProperty(Resources.StringPool.aPg(), pageIndex),
                            new JProperty(Resources.StringPool.zR(), pageSize)
                        },
                        [Resources.StringPool.afh()] = Resources.StringPool.aPH(),
                        [Resources.StringPool.afI()] = new JObject()
                    };
                    string requestJson = request.ToString(Newtonsoft.Json.Formatting.None);

                    string response = await NtHelper.Query_M189DiskInfo(requestJson);
                    if (string.IsNullOrEmpty(response))
                    {
                        LogService.Log(Resources.StringPool.aPA() + requestJson, Resources.StringPool.aPh(), Resources.StringPool.Sq(), 7514);
                        return files;
                    }
                    var obj = Json.ToObjectAsync<NtHelperRecord.QueryM189PersonFileList_RES>(response);
                    if (null == obj)
                    {
                        // Unlike the other failure logs, this entry does not include the response
                        // text.
                        LogService.Log(Resources.StringPool.aPI(), Resources.StringPool.aPh(), Resources.StringPool.Sq(), 7520);
                        return files;
                    }
                    if (obj?.code == 10011)//目标文件已被删除
                    {
                        LogService.Log(Resources.StringPool.aPb() + response, Resources.StringPool.aPh(), Resources.StringPool.Sq(), 7525);
                        return files;
                    }
                    if (0 != obj?.code)
                    {
                        LogService.Log(Resources.StringPool.aPC() + response, Resources.StringPool.aPh(), Resources.StringPool.Sq(), 7530);
                        return files;
                    }
                    if (null == obj?.data?.fileListAO?.fileList)
                    {
                        LogService.Log(Resources.StringPool.aPc() + response, Resources.StringPool.aPh(), Resources.StringPool.Sq(), 7535);
                        return files;
                    }
                    // As in ResolveStreamAsync, the personal response also needs data.res_code to
                    // be 0; the family branch skips this check.
                    if (0 != obj?.data?.res_code)
                    {
                        LogService.Log(Resources.StringPool.aPD() + response, Resources.StringPool.aPh(), Resources.StringPool.Sq(), 7540);
                        return files;
                    }

                    // The list is known to be non-null here because of the earlier check, so the
                    // plain member access cannot throw.
                    foreach (var file in obj.data.fileListAO.fileList)
                    {
                        // Entries with id 0 or an empty name are dropped, so the returned count
                        // can be lower than pageSize even when the service sent a full page.
                        if (0 == file.id || string.IsNullOrEmpty(file.name)) continue;
                        files.Add((file.id, file.name));
                    }
                    requestJson = null!;
                    return files;
                }
                else if (2 == driveType) //family
                {
                    // The family request adds spaceId under the same key that ResolveStreamAsync
                    // fills with familyId.
                    JObject request = new JObject
                    {
                        [Resources.StringPool.afH()] = Resources.StringPool.zK(),
                        [Resources.StringPool.afi()] = new JObject
                        {
                            new JProperty(Resources.StringPool.aem(), shareId),
                            new JProperty(Resources.StringPool.aPE(), spaceId),
                            new JProperty(Resources.StringPool.aPf(), folderId),
                            new JProperty(Resources.StringPool.aPG(), 1),
                            new JProperty(Resources.StringPool.aPg(), pageIndex),
                            new JProperty(Resources.StringPool.zR(), pageSize)
                        },
                        [Resources.StringPool.afh()] = Resources.StringPool.aPi(),
                        [Resources.StringPool.afI()] = new JObject()
                    };
                    string requestJson = request.ToString(Newtonsoft.Json.Formatting.None);

                    string response = await NtHelper.Query_M189DiskInfo(requestJson);
                    if (string.IsNullOrEmpty(response))
                    {
                        LogService.Log(Resources.StringPool.aPA() + requestJson, Resources.StringPool.aPh(), Resources.StringPool.Sq(), 7570);
                        return files;
                    }
                    var obj = Json.ToObjectAsync<NtHelperRecord.QueryM189FamilyFileList_RES>(response);
                    if (null == obj)
                    {
                        LogService.Log(Resources.StringPool.aPI(), Resources.StringPool.aPh(), Resources.StringPool.Sq(), 7576);
                        return files;
                    }
                    if (obj?.code == 10011)//目标文件已被删除
                    {
                        LogService.Log(Resources.StringPool.aPb() + response, Resources.StringPool.aPh(), Resources.StringPool.Sq(), 7581);
                        return files;
                    }
                    if (0 != obj?.code)
                    {
                        LogService.Log(Resources.StringPool.aPC() + response, Resources.StringPool.aPh(), Resources.StringPool.Sq(), 7586);
                        return files;
                    }
                    if (null == obj?.data?.fileListAO?.fileList)
                    {
                        LogService.Log(Resources.StringPool.aPc() + response, Resources.StringPool.aPh(), Resources.StringPool.Sq(), 7591);
                        return files;
                    }
                    foreach (var file in obj.data.fileListAO.fileList)
                    {
                        if (0 == file.id || string.IsNullOrEmpty(file.name)) continue;
                        files.Add((file.id, file.name));
                    }
                    requestJson = null!;
                    return files;
                }
                else
                {
                    LogService.Log(Resources.StringPool.aPF() + $"{driveType}", Resources.StringPool.aPh(), Resources.StringPool.Sq(), 7606);
                    return files;
                }
            }

            /// <summary>
            /// Collects subtitle files from the video's folder page by page, ranks each one by name
            /// and resolves its download URL. The whole list goes to AttachSubtitlesAsync and is
            /// then returned.
            /// </summary>
            private static async Task<List<SubtitleCandidate>> FindSubtitlesAsync(string filePath, int driveType, BigInteger folderId,
                string shareId, string spaceId, PlayRelatedInfo relatedInfo)
            {
                var listRes = new List<SubtitleCandidate>();//输出

                #region 获取同级目录中的字幕文件夹信息

                // For example, a filePath of "Movie.mkv" gives a baseName of "Movie".
                string baseName = Path.GetFileNameWithoutExtension(filePath);
                int currentPage = 1;

                // Each pass reads one page. The loop ends on the first page that yields fewer than
                // 200 entries, including the empty list a failed request returns.
                while (true)
                {
                    // The page size of 200 must match the threshold in the paging check below;
                    // changing one without the other breaks paging.
                    var subtitleFileInCurrentFolderList = await ListFilesAsync(driveType, folderId, shareId, spaceId, currentPage, 200);

                    foreach (var subFile in subtitleFileInCurrentFolderList)
                    {
                        string name = subFile.fileName;
                        string extensionName = Path.GetExtension(name);
                        string nameWithoutExtension = Path.GetFileNameWithoutExtension(name);

                        // Path.GetExtension keeps the leading dot, and the extension is lowercased
                        // before the lookup, so letter case in the extension does not matter. A
                        // name with no extension is skipped, and so is a name that is only an
                        // extension, because its stem is empty.
                        if (string.IsNullOrEmpty(extensionName) || string.IsNullOrEmpty(nameWithoutExtension)
                            || !new string[] { Resources.StringPool.Ub(), Resources.StringPool.UB(), Resources.StringPool.UC() }.Contains(extensionName.ToLower()))
                            continue;

                        PlayRelatedInfo.ExternalSubtitle.MatchLevel matchLevel;

                        // Names are compared case-insensitively under the current culture. With
                        // baseName "Movie", "movie.xx" is ExactName, "Movie.en.xx" has the stem
                        // "Movie.en" and is PrefixName, and "Trailer.xx" is Other.
                        if (nameWithoutExtension.Equals(baseName, StringComparison.CurrentCultureIgnoreCase))
                            matchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ExactName;
                        else if (nameWithoutExtension.StartsWith(baseName, StringComparison.CurrentCultureIgnoreCase))
                            matchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.PrefixName;
                        else
                            matchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other;

                        // One ResolveStreamAsync request runs for each accepted file, one after
                        // another. The file id is passed as text, and a pooled string fills the
                        // familyId argument.
                        var url = await ResolveStreamAsync(driveType, subFile.fileId.ToString(), shareId, spaceId, Resources.StringPool.GetString5());
                        // Files whose URL cannot be resolved are dropped. new Uri throws on a
                        // string that is not an absolute URI, which would end the whole search.
                        if (!string.IsNullOrEmpty(url.downloadUrl))
                        {
                            listRes.Add(new SubtitleCandidate()
                            {
                                Label = subFile.fileName,
                                FileUri = new Uri(url.downloadUrl),
                                Level = matchLevel
                            });
                        }
                    }

                    // A full page of 200 means more entries may follow, so the next page is
                    // requested; a shorter page stops the loop.
                    if (0 != subtitleFileInCurrentFolderList.Count && subtitleFileInCurrentFolderList.Count >= 200)
                    {
                        subtitleFileInCurrentFolderList = null!;
                        currentPage++;
                        continue;
                    }
                    break;
                }
                #endregion

                // AttachSubtitlesAsync receives the list only after every page has been processed,
                // and the same list instance is then returned.
                await AttachSubtitlesAsync(listRes, filePath, relatedInfo);

                return listRes;
            }
        }
    }
