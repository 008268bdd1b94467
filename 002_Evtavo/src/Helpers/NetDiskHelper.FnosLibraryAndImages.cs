/*
 * Turns a media server's libraries, items, seasons, episodes, user settings and images into the
 * Item, EmbyVideoDetailInfo and Emby* season and episode records the rest of the app consumes. The
 * request methods share one pattern. Each obtains a user token where it checks for one, creates a
 * client with CreateHttpClient and adds headers with AddRequestHeaders. It then sends to
 * BuildBaseUrl and maps the JSON reply, logging and returning null on failure. Composite ids built
 * while listing a library are later split again by GetTVSeriesSeasonsInfo and
 * GetTVSeriesEpisodesInfo, so the separators used to join and split them must stay in step. Image
 * and stream addresses are plain string builders over the credential and make no network call.
 */
using static Evtavo.Helpers.EmbyRecord;
using Evtavo.Services;
using static Evtavo.Helpers.NtHelperRecord;
using Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using XamlBindings;

namespace Evtavo.Helpers
{
    public partial class NetDiskHelper
    {
        public partial class FnosNetDisk : NetDiskBase
        {
            /// <summary>
            /// Item types matched by IsUnsupportTypeInItemList against an item's Type or its
            /// CollectionType; six entries.
            /// </summary>
            private static readonly List<string> UnsupportedItemTypes = new List<string>
            {
    StringPool.aJN(),
    StringPool.aJn(),
    StringPool.aJO(),
    StringPool.aJo(),
    StringPool.aJP(),
    StringPool.aJp()
            };
            /// <summary>
            /// Collection types for which GetMediaLibraryList returns an empty MediaLibraryInfo
            /// before sending any request; IsUnsupportTypeInMediaItemList checks the same nine
            /// entries.
            /// </summary>
            private static readonly List<string> UnsupportedCollectionTypes = new List<string>
            {
    StringPool.aJQ(),
    StringPool.aJq(),
    StringPool.aJR(),
    StringPool.wE(),
    StringPool.aJr(),
    StringPool.aJS(),
    StringPool.aJs(),
    StringPool.aJT(),
    StringPool.aJt()
            };
            private static readonly int RetryLimit = 15;
            private static readonly string ProviderKey = AppInfo.A();

            /// <summary>
            /// Picks the first media source that yields a non-empty address and joins it onto
            /// BuildBaseUrl with CombinePath. When no source gives one, the path from
            /// GetRemotePlaybackPath is returned as it is, without the base address. When that is
            /// empty too, the whole playback info is logged and an empty string comes back, so
            /// callers must treat an empty result as not playable.
            /// </summary>
            private static string ResolvePlayableUrl(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials fnosCredential, GetPlaybackInfo_RES playbackInfo)
            {
                var url = string.Empty;
                foreach (var source in playbackInfo.MediaSources)
                {
                    // The origin URL is preferred; DirectStreamUrl is read only when
                    // xOriginDirectStreamUrl is null or empty.
                    url = string.IsNullOrEmpty(source.xOriginDirectStreamUrl) ? source.DirectStreamUrl : source.xOriginDirectStreamUrl;
                    if (!string.IsNullOrEmpty(url))
                    {
                        // Leaving the loop here keeps url at the first usable source; later
                        // sources are not inspected.
                        break;
                    }
                }
                if (string.IsNullOrEmpty(url))
                {
                    var remotePath = NetDiskHelper.GetRemotePlaybackPath(playbackInfo);
                    if (!string.IsNullOrEmpty(remotePath))
                    {
                        LogService.Log(StringPool.aJW() + remotePath, StringPool.aJw(), StringPool.Sq());
                        // Unlike a stream URL, the remote path is not combined with the base
                        // address.
                        return remotePath;
                    }
                    LogService.Log(StringPool.aJX() + Json.StringifyAsync(playbackInfo), StringPool.aJw(), StringPool.Sq());
                    return string.Empty;
                }
                // A relative stream URL from the server becomes an absolute one under this
                // credential's scheme, server and port.
                return NetDiskHelper.CombinePath(BuildBaseUrl(fnosCredential), url);
            }

            /// <summary>
            /// Builds a stream address from the base URL, the item id, an optional container suffix
            /// and a query. The item id falls back to the detail item's Id when the media source
            /// carries no ItemId. The media source id is sent as an empty string when it is null.
            /// </summary>
            private static string BuildStreamQuery(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials fnosCredential, MediaSource mediaSource, Item mediaItemDetailInfo)
            {
                var dataModel = new Dictionary<string, string>()
                {
                    { StringPool.aJx(), StringPool.GetString9() },
                };
                dataModel[StringPool.aJJ()] = mediaSource.Id ?? string.Empty;
                var itemId = string.IsNullOrEmpty(mediaSource.ItemId) ? mediaItemDetailInfo.Id : mediaSource.ItemId;
                // Each key and each value is escaped separately with Uri.EscapeDataString and
                // joined by the qk separator, so ids holding reserved characters survive in the
                // query.
                var query = dataModel.Select(x => $"{Uri.EscapeDataString(x.Key)}{StringPool.qk()}{Uri.EscapeDataString(x.Value)}");
                var container = string.Empty;
                // Suffix choice: a non-empty Container that differs, ignoring case, from the aJj
                // value is appended after the GetString2 prefix. An empty Container with a Path
                // uses the path's extension instead. Path "movie.mkv" gives the prefix followed by
                // ".mkv", since GetExtension keeps the dot. A Container equal to aJj, or neither
                // Container nor Path, leaves the suffix empty.
                if (
                    !string.IsNullOrEmpty(mediaSource.Container)
                    && !string.Equals(mediaSource.Container, StringPool.aJj(), StringComparison.OrdinalIgnoreCase)
                    )
                {
                    container = $"{StringPool.GetString2()}{mediaSource.Container}";
                }
                else if (
                    string.IsNullOrEmpty(mediaSource.Container)
                    && !string.IsNullOrEmpty(mediaSource.Path)
                    )
                {
                    container = $"{StringPool.GetString2()}{System.IO.Path.GetExtension(mediaSource.Path)}";
                }

                // Order of parts: base, aJL, item id, aJK, suffix, then Qa before the query pairs
                // joined with QB.
                return $"{BuildBaseUrl(fnosCredential)}{StringPool.aJL()}{itemId}{StringPool.aJK()}{container}{StringPool.Qa()}{string.Join(StringPool.QB(), query)}";
            }

            /// <summary>
            /// Shares BuildStreamQuery's item id fallback and escaping, but adds no container
            /// suffix. Its query holds exactly two pairs: the media source id and streamKey.
            /// </summary>
            private static string BuildItemStreamUrl(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials fnosCredential, MediaSource mediaSource, string streamKey, Item mediaItemDetailInfo)
            {
                var dataModel = new Dictionary<string, string>();
                dataModel[StringPool.aJJ()] = mediaSource.Id ?? string.Empty;
                dataModel[StringPool.aJk()] = streamKey;
                var itemId = string.IsNullOrEmpty(mediaSource.ItemId) ? mediaItemDetailInfo.Id : mediaSource.ItemId;
                var query = dataModel.Select(x => $"{Uri.EscapeDataString(x.Key)}{StringPool.qk()}{Uri.EscapeDataString(x.Value)}");
                return $"{BuildBaseUrl(fnosCredential)}{StringPool.aJL()}{itemId}{StringPool.aJl()}{string.Join(StringPool.QB(), query)}";
            }

            /// <summary>
            /// Produces the line shown under an item's title. For the VO type it is the premiere
            /// date or production year. For the Rd type it is the child count wrapped in the vI and
            /// aJb strings when ChildCount is set, and otherwise the date or year. Every other type
            /// gets an empty string.
            /// </summary>
            public static string GetFnosSubTitle(Item item)
            {
                var subTitle = string.Empty;
                if (StringPool.VO() == item.Type)
                {
                    subTitle = GetDateOrYear(item);
                }
                else if (StringPool.Rd() == item.Type)
                {
                    if (item.ChildCount.HasValue)
                    {
                        // Math.Max keeps the shown count at least 1: ChildCount 0 displays as 1,
                        // while ChildCount 5 displays as 5.
                        subTitle = $"{StringPool.vI()}{Math.Max(item.ChildCount.GetValueOrDefault(1), 1)}{StringPool.aJb()}";
                    }
                    else
                    {
                        subTitle = GetDateOrYear(item);
                    }
                }
                return subTitle;

                // A premiere date with non-zero ticks wins and is formatted with the Vk pattern;
                // otherwise the production year is tried.
                static string GetDateOrYear(Item item)
                {
                    if (item.PremiereDate.HasValue && item.PremiereDate.Value.Ticks != 0)
                    {
                        return item.PremiereDate?.ToString(StringPool.Vk()) ?? StringPool.GetString5();
                    }
                    // A year of exactly 0 gives an empty string. A null ProductionYear passes this
                    // test, since null != 0, and yields the GetString5 value instead of an empty
                    // string.
                    if (item.ProductionYear != 0)
                    {
                        return item.ProductionYear?.ToString() ?? StringPool.GetString5();
                    }
                    return string.Empty;
                }
            }

            /// <summary>
            /// Collects the external subtitle streams of one media source as (Title, Key, Url)
            /// tuples. A null MediaStreams list gives an empty result.
            /// </summary>
            private static List<(string Title, string Key, string Url)> GetExternalSubtitleTracks(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, Item item, MediaSource mediaSource)
            {
                var tracks = new List<(string Title, string Key, string Url)>();
                foreach (var stream in mediaSource.MediaStreams ?? Enumerable.Empty<MediaStream>())
                {
                    // Only streams whose Type equals Hr and which are also external are kept;
                    // embedded subtitles are skipped.
                    if (stream.Type != StringPool.Hr() || !stream.IsExternal)
                    {
                        continue;
                    }
                    var itemId = string.IsNullOrEmpty(mediaSource.ItemId) ? item.Id : mediaSource.ItemId;
                    var mediaSourceId = mediaSource.Id ?? string.Empty;
                    // The extension is the codec name after the GetString2 prefix, or empty when
                    // the stream has no codec.
                    var extension = string.IsNullOrEmpty(stream.Codec) ? string.Empty : StringPool.GetString2() + stream.Codec;
                    // Plain concatenation of four fields in which nulls contribute nothing, so two
                    // tracks with the same text fields get the same title and the same key.
                    var title = stream.DisplayTitle + stream.Title + stream.Language + stream.DisplayLanguage;
                    // The key joins item id, media source id and title with GetString1 separators.
                    var key = $"{itemId}{StringPool.GetString1()}{mediaSourceId}{StringPool.GetString1()}{title}";
                    // A missing stream Index becomes 0, and that number is written twice into the
                    // URL.
                    var index = stream.Index.GetValueOrDefault();
                    // Assembled directly from scheme, server and port with its own path pieces
                    // rather than through BuildBaseUrl.
                    var url = $"{credential.scheme}{StringPool.aJM()}{credential.server}{StringPool.qp()}{credential.port}{StringPool.aJC()}{itemId}{StringPool.Qe()}{mediaSourceId}{StringPool.aJc()}{index}{StringPool.Qe()}{index}{StringPool.aJD()}{extension}";
                    tracks.Add((title, key, url));
                }
                return tracks;
            }

            /// <summary>
            /// Reads the user's playback preferences. Returns null when no user token is available,
            /// or when the server replies successfully but with a code other than qr. On a failed
            /// status or any exception it falls back to the credential's stored app settings, so a
            /// network error still yields a usable config.
            /// </summary>
            public static async Task<EmbyUserConfigInfo?> GetUserConfigInfoById(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential)
            {

                // 创建HTTP客户端并设置请求头
                using var client = CreateHttpClient(credential);

                // 验证用户访问权限
                var accessKey = await NetDiskHelper.GetUserToken(credential);
                // Without a user token no request is sent.
                if (string.IsNullOrEmpty(accessKey))
                {
                    return null;
                }

                // 构建Schmdels请求
                var url = BuildBaseUrl(credential);

                // The user token fetched above becomes the authorization value here, whereas the
                // other requests in this class pass credential.token.
                AddRequestHeaders(client, credential, accessKey);
                try
                {
                    var response = await client.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                    {
                        var jsonResult = await response.Content.ReadAsStringAsync();
                        var responseObject = Json.ToObjectAsync<FnosUserConfigResponse>(jsonResult);
                        // The parsed object is assumed non-null; comparing code with qr is the
                        // only validation of the body.
                        if (responseObject!.code != StringPool.qr())
                        {
                            LogService.Log(StringPool.aJD() + jsonResult, StringPool.aJw(), StringPool.Sq());
                            return null;
                        }
                        // Each flag is true only when the server's string equals the expected
                        // marker exactly.
                        return new EmbyUserConfigInfo
                        {
                            Configuration = new EmbyUserConfiguration
                            {
                                PlayDefaultAudioTrack = responseObject.data.arg_defaultAudioIndex == StringPool.aiW(),
                                DisplayMissingEpisodes = responseObject.data.arg_displayMissingEpisodes == StringPool.aiX()
                            }
                        };
                    }
                    else
                    {
                        LogService.Log(StringPool.aJD() + response.ToString(), StringPool.aJw(), StringPool.Sq());
                    }
                }
                catch (Exception e)
                {
                    LogService.Log(StringPool.aJD() + StringPool.vJ() + e.Message, StringPool.aJw(), StringPool.Sq());
                }
                // Reached after a non-success status or a caught exception. The audio flag
                // compares the stored track title with the same aiW marker used for the server
                // reply.
                return new EmbyUserConfigInfo
                {
                    Configuration = new EmbyUserConfiguration
                    {
                        PlayDefaultAudioTrack = credential.fnosAppConfig.fnosGeneralSetting.DefaultAudioTrackTitle == StringPool.aiW(),
                        DisplayMissingEpisodes = credential.fnosAppConfig.fnosGeneralSetting.DisplayMissingEpisodes
                    }
                };
            }
            public static async Task<List<Item>?> GetMediaLibraryLatestItemList(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, string parentId, int? limit, int? startIndex = null, bool cacheOnly = false)
            {
                return null;
            }

            /// <summary>
            /// Maps a server type string onto the type names the app uses. Three recognised values
            /// map to uw, VO and Rd. Anything else, including an empty string, maps to aJB, which
            /// callers in this class treat as an unknown type.
            /// </summary>
            private static string MapCollectionType(string currentType)
            {
                if (StringPool.aiz() == currentType)
                    return StringPool.uw();
                else if (StringPool.aJA() == currentType)
                    return StringPool.VO();
                else if (StringPool.aJa() == currentType)
                    return StringPool.Rd();
                else
                    return StringPool.aJB();
            }
            /// <summary>
            /// With item null, lists every library; otherwise lists the children of one library.
            /// Returns null when no user token exists, when the request fails, or when the reply
            /// code differs from qq.
            /// </summary>
            public static async Task<MediaLibraryInfo?> GetMediaLibraryList(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, Item? item = null, int? startIndex = null, int? limit = null, bool cacheOnly = false)
            {
                // 验证用户访问权限
                var accessKey = await NetDiskHelper.GetUserToken(credential);
                if (string.IsNullOrEmpty(accessKey))
                {
                    return null;
                }
                //查询所有媒体库
                if (item is null)
                {
                    // 创建HTTP客户端并设置请求头
                    using var client = CreateHttpClient(credential);
                    // 构建Schmdels请求
                    var url = BuildBaseUrl(credential);

                    // The credential token, not the user token fetched above, authorizes this
                    // request.
                    AddRequestHeaders(client, credential, credential.token);

                    var response = await client.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                    {
                        var jsonResult = await response.Content.ReadAsStringAsync();
                        var responseObject = Json.ToObjectAsync<FnosServerInfoResponse>(jsonResult)!;
                        if (responseObject.code != StringPool.qq())
                        {
                            LogService.Log(StringPool.aJH() + BuildBaseUrl(credential) + StringPool.aJg() + responseObject.code + StringPool.aJI() + jsonResult, StringPool.aJw(), StringPool.Sq());
                            return null;
                        }
                        // Each library's Guid fills ServerId, Id and Etag alike, so later lookups
                        // by Id go by that Guid.
                        var serverDetails = responseObject.data!;
                        var items = new List<Item>();
                        foreach (var detail in serverDetails)
                        {
                            items.Add(new Item
                            {
                                Name = detail.Title,
                                ServerId = detail.Guid,
                                Id = detail.Guid,
                                Etag = detail.Guid,
                                DateCreated = detail.CreatedAt,
                                CanDelete = true,
                                CanDownload = true,
                                ChannelId = null,
                                ChannelName = null,
                                PremiereDate = null,
                                ExternalUrls = null,
                                Path = detail.Path,
                                MediaType = StringPool.aJG(),
                                CollectionType = detail.Type,

                                LocalTrailerCount = 0,
                                UserData = new UserData
                                {
                                    PlaybackPositionTicks = 0,
                                    PlayCount = 0,
                                    IsFavorite = false,
                                    Played = false
                                }
                            });
                        }
                       
                        return new MediaLibraryInfo() { Items = items };
                    }
                    else
                    {
                       // The status code is logged along with the response text, and null is
                       // returned.
                       LogService.Log(StringPool.aJH() + BuildBaseUrl(credential) + StringPool.aJg() + response.StatusCode + StringPool.aJI() + response.ToString(), StringPool.aJw(), StringPool.Sq());
                        return null;
                    }
                }
                //查询单个媒体库包含的子媒体
                else
                {
                    // The passed item is modified in place before any request is made.
                    item.MediaType = StringPool.aJG();
                    // Unsupported collection types return an empty result without contacting the
                    // server; a null CollectionType is compared as an empty string.
                    if (
                        UnsupportedCollectionTypes.Contains(item.CollectionType ?? string.Empty)
                        )
                    {
                        return new MediaLibraryInfo();
                    }

                    // 创建HTTP客户端并设置请求头
                    using var client = CreateHttpClient(credential);
                    // 构建Schmdels请求
                    var url = BuildBaseUrl(credential);

                    AddRequestHeaders(client, credential, credential.token);
                    // SafeGetAsync reports failure through its error field rather than throwing,
                    // which routes the flow to the logging branch at the end.
                    var response = await client.SafeGetAsync(url);
                    if (response.error == null)
                    {
                        var jsonResult = await response.response!.Content.ReadAsStringAsync();
                        var responseObject = Json.ToObjectAsync<FnosMediaDirectoryResponse>(jsonResult);
                        // A null parse also fails this test, since null differs from qq, and the
                        // query item is logged with the reply.
                        if (responseObject?.code != StringPool.qq())
                        {
                            LogService.Log("query json:" + Json.StringifyAsync(item) + StringPool.HU() + BuildBaseUrl(credential) + StringPool.HU() + responseObject?.code + StringPool.HU() + jsonResult, StringPool.aJw(), StringPool.Sq());
                            return null;
                        }
                        var items = new List<Item>();
                        // Filled from video entries and read after the loop for libraryType,
                        // userTokens and seriesOrMovieKey.
                        NotMediaDirectoryDataModel specialRecord = new NotMediaDirectoryDataModel();
                        // An empty data list skips the loop but still passes through the type
                        // fix-ups below and returns an empty list.
                        if (responseObject?.data?.data != null && responseObject.data.data.Count != 0)
                        {
                            // Starts from the library's own mapped type. A later entry whose type
                            // maps to anything but aJB replaces it, and that value carries over to
                            // the following entries whose type is unknown.
                            string? fnosItemType = MapCollectionType(item.CollectionType ?? string.Empty);
                            foreach (var detail in responseObject.data.data)
                            {
                                // Directory entries take guid and title from their dir record, so
                                // they can be handled like other entries below.
                                if (StringPool.aJI() == detail.type!)
                                {
                                    detail.guid = detail.dir!.path;
                                    detail.title = detail.dir.name;
                                }

                                if (MapCollectionType(detail.type!) != StringPool.aJB())
                                {
                                    fnosItemType = MapCollectionType(detail.type!);
                                }
                                //fnosLibraryType检测标记特定类型
                                if (detail.video != null&& (specialRecord.userTokens.Length == 0 ||specialRecord.seriesOrMovieKey.Length==0))
                                {
                                   // Reassigned from each video entry while userTokens or
                                   // seriesOrMovieKey is still empty; once both are filled, later
                                   // videos leave the record unchanged.
                                   specialRecord = GetMd5Dict(detail.video.userTokens);
                                }
                                // Category entries become folder items with empty image tags and
                                // zero counts.
                                if (!string.IsNullOrEmpty(detail.type) && detail.type == "category")
                                {
                                    var cateDetail = detail.category;
                                    // The two shapes differ only in Path: a category whose
                                    // folderType equals aJI, ignoring case, keeps its path. Name
                                    // falls back from detail title to category name, to category
                                    // path, then to GetString5.
                                    items.Add(String.Equals(cateDetail!.folderType, StringPool.aJI(), StringComparison.OrdinalIgnoreCase) ? new Item
                                    {
                                        Name = detail.title ?? (cateDetail.name ?? (cateDetail.path ?? StringPool.GetString5())),
                                        ServerId = detail.guid,
                                        Id = detail.guid,
                                        Etag = detail.guid,
                                        DateCreated = detail.createdAt,
                                        CanDelete = true,
                                        CanDownload = true,
                                        ChannelId = null,
                                        ChannelName = null,
                                        PremiereDate = null,
                                        ExternalUrls = null,
                                        Path = cateDetail.path,
                                        MediaType = StringPool.aJI(),
                                        CollectionType = cateDetail.folderType,

                                        LocalTrailerCount = 0,
                                        UserData = new UserData
                                        {
                                            PlaybackPositionTicks = 0,
                                            PlayCount = 0,
                                            IsFavorite = false,
                                            Played = false,
                                            UnplayedItemCount = 0,
                                        },
                                        ImageTags = new ImageTags
                                        {
                                            Primary = null,
                                            Backdrop = null,
                                            Logo = null
                                        }

                                    } : new Item
                                    {
                                        Name = detail.title ?? (cateDetail.name ?? (cateDetail.path ?? StringPool.GetString5())),
                                        ServerId = detail.guid,
                                        Id = detail.guid,
                                        Etag = detail.guid,
                                        DateCreated = detail.createdAt,
                                        CanDelete = true,
                                        CanDownload = true,
                                        ChannelId = null,
                                        ChannelName = null,
                                        PremiereDate = null,
                                        ExternalUrls = null,
                                        MediaType = StringPool.aJI(),
                                        CollectionType = cateDetail.folderType,

                                        LocalTrailerCount = 0,
                                        UserData = new UserData
                                        {
                                            PlaybackPositionTicks = 0,
                                            PlayCount = 0,
                                            IsFavorite = false,
                                            Played = false,
                                            UnplayedItemCount = 0,
                                        },
                                        ImageTags = new ImageTags
                                        {
                                            Primary = null,
                                            Backdrop = null,
                                            Logo = null
                                        }
                                    });
                                }
                                else
                                {
                                    var videoDetail = detail.video;
                                    // An entry counts as one unplayed item when its video has no
                                    // watch record or hasLastWatch is false; otherwise, and for
                                    // entries without a video, the count is 0.
                                    var unplayItemCount = (videoDetail != null && (videoDetail.watched == null||videoDetail.hasLastWatch == false)) ? 1 : 0;
                                    // MediaType and Type both take the current fnosItemType.
                                    // Played needs a watch count of at least 1, so a count of 0 or
                                    // no record means not played. Primary and Backdrop tags are
                                    // the entry guid, which CollectImageUrls later passes on as
                                    // the image tag. Name falls back through detail title, video
                                    // title, video language and guid to GetString5.
                                    items.Add(new Item
                                    {
                                        Name = detail.title ?? (videoDetail?.title ?? (videoDetail?.language ?? (detail.guid ?? StringPool.GetString5()))),
                                        ServerId = detail.guid,
                                        Id = detail.guid,
                                        Etag = detail.guid,
                                        DateCreated = detail.createdAt,
                                        CanDelete = true,
                                        CanDownload = true,
                                        ChannelId = null,
                                        ChannelName = null,
                                        PremiereDate = null,
                                        ExternalUrls = null,
                                        Path = videoDetail?.path,
                                        MediaType = fnosItemType,

                                        LocalTrailerCount = 0,
                                        UserData = new UserData
                                        {
                                            PlaybackPositionTicks = videoDetail?.watched?.tsMs ?? 0,
                                            PlayCount = videoDetail?.watched?.count ?? 0,
                                            IsFavorite = false,
                                            Played = videoDetail?.watched?.count is >= 1,
                                            UnplayedItemCount = unplayItemCount
                                        },
                                        Type= fnosItemType,
                                        ImageTags = new ImageTags
                                        {
                                            Primary = detail.guid,
                                            Backdrop = detail.guid,
                                            Logo = null
                                        }
                                    });
                                }
                            }
                        }
                        //特殊媒体库(电视剧与电影)强制改为对应类型
                        if (item.CollectionType is "series" or "movie")
                        {
                            // Series and movie libraries force every child to the type mapped from
                            // the recorded libraryType. That value comes from the default
                            // NotMediaDirectoryDataModel when no video entry was seen.
                            var itemType = MapCollectionType(specialRecord.libraryType);

                            // The rewrite and the debug message happen only when at least one item
                            // differs from the target type.
                            var typeChanged = items.Any(i => i.Type != itemType);
                            if (typeChanged)
                            {
                                Debug.WriteLine(StringPool.aJv());
                                foreach (var item1 in items)
                                {
                                    item1.Type = itemType;
                                }
                            }
                        }
                        // Only when the library's mapped type equals aJa is each child replaced by
                        // a series item built from extra lookups, one task per child.
                        if (MapCollectionType(item.CollectionType ?? string.Empty) == StringPool.aJa())
                        {
                            List<Task> tasks = new List<Task>();
                            var addNewsItems = new ObservableCollection<Item>();
                            foreach (var item1 in items)
                            {
                                tasks.Add(Task.Run(async () =>
                                {
                                    // The search key is the child id, then aJx, then the recorded
                                    // userTokens.
                                    var episodeSearchData = $"{item1.Id}{StringPool.aJx()}{specialRecord.userTokens}";
                                    // Its result isn't used here; it is awaited before the season
                                    // lookups begin.
                                    await NetDiskHelper.GetMediaPlayByItemId(credential, episodeSearchData, cacheOnly);
                                    // The composite Id joins child id, aJJ, userTokens, aJK and
                                    // seriesOrMovieKey. GetTVSeriesSeasonsInfo splits seriesId on
                                    // these separators. ProductionYear is the current local year
                                    // at listing time, not a server value. The unplayed count
                                    // comes from DetailViewModel.calRestCount over season lists
                                    // parsed from GetTVSeriesSeasonsById replies.
                                    var seriesItem = new Item()
                                    {
                                        Type = MapCollectionType(item1.CollectionType!),
                                        Id = $"{item1.Id}{StringPool.aJJ()}{specialRecord.userTokens}{StringPool.aJK()}{specialRecord.seriesOrMovieKey}",

                                        Name = item1.Name ?? StringPool.GetString5(),
                                        Overview = StringPool.GetString5(),
                                        ProductionYear = DateTime.Now.Year,
                                        Studios = null,
                                        PartCount = 1,
                                        ImageTags = new ImageTags
                                        {
                                            Primary = null,
                                            Backdrop = null,
                                            Logo = null
                                        },
                                        UserData = new UserData
                                        {
                                            PlaybackPositionTicks = item1.UserData!.PlaybackPositionTicks,
                                            UnplayedItemCount = DetailViewModel.calRestCount(
                                                  Json.ToObjectAsync<SeasonsRes>((await NetDiskHelper.GetTVSeriesSeasonsById(credential, episodeSearchData, cacheOnly))!)!.Items,
                                                  Json.ToObjectAsync<SeasonsRes>((await NetDiskHelper.GetTVSeriesSeasonsById(credential, $"{item1.Id}{StringPool.aJx()}{specialRecord.userTokens}", cacheOnly))!)!.Items
                                                  ),
                                            PlayCount = 0,
                                            IsFavorite = false,
                                            Played = false
                                        }
                                    };
                                    // Tasks run on pool threads and ObservableCollection is not
                                    // thread-safe, so additions are serialized. The final order
                                    // follows task completion, not the server's order.
                                    lock (addNewsItems)
                                    {
                                        addNewsItems.Add(seriesItem);
                                    }
                                }));
                            }

                            // If any task throws, WhenAll rethrows and the whole call fails
                            // instead of returning a partial list.
                            await Task.WhenAll(tasks);
                            // The folder items are replaced wholesale by the series items.
                            items.Clear();
                            items.AddRange(addNewsItems);

                        }
                        // TotalRecordCount is the final count, taken after any series replacement.
                        return new MediaLibraryInfo()
                        {
                            Items=items,
                            TotalRecordCount = items.Count()
                        };
                    }
                    else
                    {
                        // Transport failures are logged with the library path and the error name
                        // and message.
                        LogService.Log("query url:" + BuildBaseUrl(credential) + StringPool.HU() + item.Path! + StringPool.HU() + response.error.Name + StringPool.HU() + response.error.Message, StringPool.aJw(), StringPool.Sq());
                        return null;
                    }
                }
            }
            /// <summary>
            /// Fetches one video's details and maps them into EmbyVideoDetailInfo with at most one
            /// media source. Returns null without a user token, on a transport error, when the
            /// reply code equals qG, or when data is missing.
            /// </summary>
            public static async Task<EmbyVideoDetailInfo?> GetMediaItemDetailInfo(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, string itemId, bool cacheOnly = false)
            {
                // 验证用户访问权限
                var accessKey = await NetDiskHelper.GetUserToken(credential);
                if (string.IsNullOrEmpty(accessKey))
                {
                    return null;
                }
                // 创建HTTP客户端并设置请求头
                using var client = CreateHttpClient(credential);

                // 构建Schmdels请求
                var url = BuildBaseUrl(credential);

                AddRequestHeaders(client, credential, credential.token);

                var response = await client.SafeGetAsync(url);
                // With cacheOnly set, the request has already been sent, but its reply is dropped
                // and null is returned.
                if (cacheOnly)
                {
                    return null;
                }
                if (response.error == null)
                {
                    // 处理响应内容
                    var jsonResult = await response.response!.Content.ReadAsStringAsync();
                    var responseObject = Json.ToObjectAsync<FnosMediaDetailResponse>(jsonResult);
                    // Either an error code of qG or missing data returns null without logging.
                    if (responseObject!.code == StringPool.qG() || responseObject!.data == null)
                    {
                        return null;
                    }

                    // mediaInfo and its video are taken as present once data is non-null.
                    MediaInfo mediaData = responseObject.data.mediaInfo!;
                    var updateRecord = responseObject.data.mediaInfo!.video!;

                    var mainPoster = updateRecord.posterByPV;
                    // Name holds the subtitle line, not the title: GetFnosSubTitle with type VO
                    // yields the premiere date or year, and the title goes to OriginalTitle. Only
                    // the Primary image tag is prefixed with the server address; Backdrop and
                    // Thumb keep the raw poster path. ProviderIds maps each actor's courtesyName,
                    // or name when that is null, to the name.
                    var itemInfo = new EmbyVideoDetailInfo()
                    {
                        Name = GetFnosSubTitle(new Item { Type = StringPool.VO(), PremiereDate = updateRecord.premieredAt, CalendarDate = updateRecord.calendarDate, ProductionYear = updateRecord.year }),
                        OriginalTitle = updateRecord.title,
                        ServerId = credential.fnosId,
                        Id = updateRecord.guid,
                        Etag = updateRecord.guid,
                        DateCreated = updateRecord.createdAt,
                        CanDelete = true,
                        CanDownload = true,
                        ChannelId = null,
                        ChannelName = null,
                        PremiereDate = updateRecord.premieredAt,
                        Container = StringPool.aJk(),
                        ExternalUrls = null,
                        Path = NetDiskHelper.GetPathInMediaSources(mediaData),
                        Video3DFormat = StringPool.HU(),
                        RunTimeTicks = mediaData.extra?.durationMs,
                        Overview = updateRecord.overview,
                        ImageTags = new ImageTags()
                        {
                            Primary = mainPoster == null ? null : credential.server + mainPoster,
                            Backdrop = mainPoster,
                            Thumb = mainPoster
                        },
                        BackdropImageTags = [mainPoster],
                        ImageBlurHashes = new ImageBlurHashes(),
                        OfficialRating = updateRecord.rating.HasValue ? updateRecord.rating + StringPool.HU() : StringPool.rA(),
                        CommunityRating = decimal.Parse(updateRecord.rating?.ToString()??StringPool.k()),
                        Taglines = [updateRecord.publisher],
                        Genres = updateRecord.genres ?? [],
                        PlayAccess = StringPool.aJO(),
                        ProductionYear = updateRecord.year,
                        CalendarDate = updateRecord.calendarDate,
                        ProviderIds = updateRecord.crew?.actors?.ToDictionary(tag => tag.courtesyName ?? tag.name, tag => tag.name) ?? [],
                        RemoteTrailers = mediaData.tailer?.Select(trailer => new EmbyTrailer { Url = trailer }).ToList() ?? [],

                        ExtraType = StringPool.aJq(),
                        IsHD = true,

                        UserData = new UserData()
                        {
                            PlaybackPositionTicks = updateRecord.watched?.tsMs ?? 0,
                            PlayCount = updateRecord.watched?.count ?? 0,
                            IsFavorite = false,
                            Played = updateRecord.watched?.count is >= 1
                        },
                        Studios = updateRecord.networks?.Select(network => new Studios() { Name = network }).ToList() ?? [],
                        MediaStreams = [],
                    };

                    // 处理媒体源简介
                    var mediaSource1 = mediaData.source?[0];
                    // Only the first entry of source becomes a MediaSource; when source is null no
                    // media source is created here.
                    if (mediaSource1 != null)
                    {
                        // Source Id and ItemId both reuse the detail item's Id. Bitrate is scaled
                        // by 10000, so 800 becomes 8,000,000. HasSubtitles compares vt with aiX.
                        // Default audio and subtitle indexes start at -1.
                        itemInfo.MediaSources = [
                            new MediaSource
                            {
                                Id=itemInfo.Id,
                                ItemId= itemInfo.Id,
                                EtagMS=StringPool.aJr(),
                                ProtocolMS=StringPool.HU(),
                                Name=updateRecord.title,
                                Container = StringPool.aJk(),
                                ETag = updateRecord.guid,
                                Size = mediaSource1.size ?? 0,
                                Path = mediaSource1.path??StringPool.HU(),
                                VideoType =StringPool.HU(),
                                Video3DFormat = StringPool.HU(),
                                RunTimeTicks = mediaData.extra?.durationMs ?? 0,
                                MediaType = mediaData.mediaType,
                                Bitrate = mediaSource1.bitrate*10000,
                                HasSubtitles = mediaSource1.vt == StringPool.aiX(),
                                MediaStreams = [],
                                MediaAttachments = [],
                                Formats= [],
                                DefaultAudioStreamIndex = -1,
                                DefaultSubtitleStreamIndex=-1,
                            }
                        ];
                    }

                    // The same stream list object is assigned to the item and to every media
                    // source, so a change through one is visible through all.
                    itemInfo.MediaStreams = GetExternalMediaStreams(mediaData);
                    for (int index = 0; index < itemInfo.MediaSources.Count; index++)
                    {
                        itemInfo.MediaSources[index].MediaStreams = itemInfo.MediaStreams;
                    }

                    return itemInfo;
                }
                else
                {
                    // Transport failures are logged with the item id, URL and error before
                    // returning null.
                    LogService.Log(StringPool.aJJ() + itemId + StringPool.aJM() + url + StringPool.HU() + response.error.Name + StringPool.HU() + response.error.Message, StringPool.aJw(), StringPool.Sq());
                    return null;
                }
            }
            /// <summary>
            /// Resolves one episode record for a composite seriesId. It posts the distinct lookup
            /// keys with the "SeriesGuid" type and turns the first video of the first episode
            /// season in the reply into a single SeasonsResItem. An empty videos list leads to
            /// null.
            /// </summary>
            public static async Task<EmbyTVSeriesSeasonInfo?> GetTVSeriesSeasonsInfo(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, string seriesId)
            {
                // 解析seriesId
                var childrenId = string.Empty;
                var seasonId = string.Empty;
                // Split always returns at least one element, so an id without the aJx separator is
                // kept whole. rootId is its first aJK segment and childrenId its last; both are
                // the same when no aJK appears.
                var seasonRecord = seriesId.Split(StringPool.aJx())[0];
                var rootId = seasonRecord.Split(StringPool.aJK())[0];
                childrenId = seasonRecord.Split(StringPool.aJK())[^1];
                if (seriesId.Contains(StringPool.aJJ()))
                {
                    // seasonId is the text after the last aJJ, cut to its last aJK segment;
                    // without aJJ it stays empty.
                    seasonId = seriesId.Split(StringPool.aJJ())[^1].Split(StringPool.aJK())[^1];
                }

                // Two of the three values are childrenId, so after Distinct the request usually
                // carries two keys; childrenId "abc" gives ["abc", "SeriesGuid"].
                var lookupKeys = new Dictionary<string, string>
                {
                    {StringPool.aJP(),childrenId},
                    { StringPool.aJx(),childrenId!},
                    {StringPool.aJO(),"SeriesGuid" }
                };

                // 创建HTTP客户端并设置请求头
                using var client = CreateHttpClient(credential);

                // 获取集数据
                var urlTv = BuildBaseUrl(credential);

                AddRequestHeaders(client, credential, credential.token);

                var requestBody = new
                {
                    keys = lookupKeys.Select(x => x.Value).Distinct(),
                    type = "SeriesGuid"
                };
                // The body is JSON encoded as UTF-8, with the media type taken from qJ.
                var bodyContent = new StringContent(Json.StringifyAsync(requestBody), System.Text.Encoding.UTF8, StringPool.qJ());

                var response = await client.PostAsync(urlTv, bodyContent);
                if (response.IsSuccessStatusCode)
                {
                    // 处理响应内容
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    var mediasResult = Json.ToObjectAsync<FnosPlayContentsRes>(jsonResult);
                    // A null parse is logged with the response headers and body.
                    if (mediasResult == null)
                    {
                        LogService.Log(StringPool.aiG() + urlTv + StringPool.HU() + StringPool.Hb() + response.Headers.ToString() + jsonResult, StringPool.aJw(),StringPool.Sq());
                        return null;
                    }
                    // First requires at least one entry in episodeInfo; only the first entry's
                    // episodeSeasonInfo is used.
                    var episodeSeason = mediasResult!.episodeInfo!.Select(x => x.episodeSeasonInfo).First();
                    var videos = episodeSeason!.videos;
                    #region CreateSeasonInfo
                    foreach (var ep in videos)
                    {
                        // rootId is overwritten with the episode guid, which then fills ServerId,
                        // Id, Etag and Path.
                        rootId = ep.guid;
                        var mediaStreams = GetExternalMediaStreams(ep.mediaInfo!);
                        // Returning inside the loop means only the first video becomes an item.
                        return new EmbyTVSeriesSeasonInfo()
                        {
                            Items =[new SeasonsResItem()
                             {
                                 // Container is aJj, the value BuildStreamQuery treats as needing
                                 // no container suffix.
                                 Name = ep.displayTitle,
                                 ServerId = rootId,
                                 Id = rootId,
                                 Etag = rootId,
                                 DateCreated = ep.createdAt,
                                 CanDelete = true,
                                 CanDownload = true,
                                 SeasonId = seasonId,
                                 ChannelId = null,
                                 ChannelName = null,
                                 PremiereDate = null,
                                 ExternalUrls = [],
                                 Path = rootId,
                                 Container = StringPool.aJj(),
                                 Overview = episodeSeason.epInfo!.overview,
                                 IndexNumber = episodeSeason.epInfo.index,
                                 ProviderIds = ep.crew?.actors?.ToDictionary(tag => tag.courtesyName ?? tag.name, tag => tag.name) ?? new Dictionary<string, string>(),
                                 Video3DFormat = StringPool.HU(),
                                 ImageTags = new ImageTags()
                                 {
                                     Primary = ep.covers ?? episodeSeason.poster,
                                     Backdrop = StringPool.HU(),
                                     Logo = StringPool.HU(),
                                 },
                                 BackdropImageTags = GetBackdropUrl(),
                                 ParentBackdropItemId = GetParentBackdropUrl(),
                                 ParentBackdropImageTags = [episodeSeason.poster!],
                                 MediaStreams = mediaStreams,
                                 PlayAccess = ep.credential_id,
                                 ProductionYear = ep.year,
                                 RemoteTrailers = [],
                                 IsHD = StringPool.HU(),
                                 IsFolder = false,
                                 Size = ep.file_size,
                                 UserData = new UserData()
                                 {
                                     PlaybackPositionTicks = ep.watched?.tsMs ?? 0,
                                     PlayCount = ep.watched?.count??0,
                                     IsFavorite = false,
                                     Played = ep.watched?.count>=1
                                 },
                        }]
                    };
                    }
                    #endregion
                    // The parent backdrop is the server address followed by the path of the first
                    // snapshot group of the first video's media info.
                    string GetParentBackdropUrl() => $"{credential.server}{(videos!.Select(x => x.mediaInfo).ToList())![0]!.snaps!.group!.First().path}";
                    // The backdrop list holds one entry: the server address joined to the season's
                    // epInfo icon.
                    List<string> GetBackdropUrl() => [credential.server + episodeSeason.epInfo!.icon];
                }
                else
                {
                    // A non-success status is only logged; execution falls through to return null.
                    LogService.Log(StringPool.aJQ() + response.ToString(), StringPool.aJw(), StringPool.Sq());
                }
                return null;
            }
            /// <summary>
            /// Finds one episode by id and returns it as a single EpisodesItem. It posts the lookup
            /// keys, chooses a season from the reply, then picks the tailer whose guid equals the
            /// derived childrenId.
            /// </summary>
            public static async Task<EmbyTVSeriesEpisodeInfo?> GetTVSeriesEpisodesInfo(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, string seriesId, string seasonId)
            {
                // Ids starting with aJm keep the part after the last underscore. Other ids take
                // the last aJK segment and cut it at the first aJJ.
                var childrenId = seriesId.StartsWith(StringPool.aJm()) ? seriesId.Split("_")[^1] : seriesId.Split(StringPool.aJK())[^1].Split(StringPool.aJJ())[0];
                // After Distinct the body holds childrenId and the aJG value. The aJx entry is
                // used again to match apiKey and as the returned SeriesId.
                var lookupKeys = new Dictionary<string, string>
                {
                    {StringPool.aJx(),childrenId},
                    {StringPool.aJP(),childrenId},
                    {StringPool.aJO(),StringPool.aJG()}
                };
                // 创建HTTP客户端并设置请求头
                using var client = CreateHttpClient(credential);
                var url = BuildBaseUrl(credential);

                var requestBody = new
                {
                    keys = lookupKeys.Select(x => x.Value).Distinct(),
                    type = StringPool.aJO()
                };
                var bodyContent = new StringContent(Json.StringifyAsync(requestBody), System.Text.Encoding.UTF8, StringPool.qJ());

                AddRequestHeaders(client, credential, credential.token);

                var response = await client.PostAsync(url, bodyContent);
                if (response.IsSuccessStatusCode)
                {
                    // 处理响应内容
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    var mediasResult = Json.ToObjectAsync<FnosPlayContentsRes>(jsonResult);
                    // A null parse is logged with headers and body before returning null.
                    if (mediasResult == null)
                    {
                        LogService.Log(StringPool.aiG() + url + StringPool.HU() + StringPool.Hb() + response.Headers.ToString() + jsonResult, StringPool.aJw(), StringPool.Sq());
                        return null;
                    }
                    CurrentSeasonInfo? currentSeason = null;
                    List<Tailer> tailers = [];
                    if (seriesId.StartsWith(StringPool.aJm()))
                    {
                        // For aJm-prefixed ids the derived child id also becomes the season id,
                        // overriding the argument.
                        seasonId = childrenId;
                    }
                    // With no season id, the first seasonInfo entry is used. Otherwise the entry
                    // whose apiKey equals the aJx value supplies the currentSeasonInfo of its
                    // first tailer.
                    if (string.IsNullOrEmpty(seasonId))
                    {
                        currentSeason = mediasResult!.seasonInfo![0];
                        tailers = currentSeason!.tailers!;
                    }
                    else
                    {
                        currentSeason = mediasResult!.seasonInfo!.Where(x => x.apiKey == lookupKeys[StringPool.aJx()]).Select(x => x.tailers!.First()).First().currentSeasonInfo;
                        tailers = currentSeason!.tailers!;
                    }
                    #region CreateSeasonInfo

                    // FirstOrDefault gives null when no tailer in the chosen season has that guid,
                    // which triggers a second search.
                    var currentTailer = tailers.Where(x => x.guid == childrenId).FirstOrDefault();
                    if (currentTailer is null)
                    {
                        // The aJx entry takes the aJP entry's value before the seasonInfo entries
                        // are searched again by apiKey.
                        lookupKeys[StringPool.aJx()] = lookupKeys[StringPool.aJP()];
                        currentTailer=  mediasResult!.seasonInfo!.Where(x => x.apiKey == lookupKeys[StringPool.aJx()]).Select(x => x.tailers!.First()).First().currentSeasonInfo.tailers.Where(x => x.guid == childrenId).FirstOrDefault()!;
                    }
                    // mediaPath decides the shape of Id and Path. With a path, Id is the tailer
                    // guid and Path the media path. Without one, Id becomes seasonId, aJK, guid,
                    // and Path comes from the attachment.
                    var mediaPath = GetPathInMediaSources(currentTailer.mediaInfo!);
                    var mediaStreams = GetExternalMediaStreams(currentTailer.mediaInfo!);
                    // Etag is always the composite seasonId, aJK, guid. Container is the extension
                    // of mediaPath, which is empty for an empty path. The single cover string
                    // fills every image field, with HU standing in when covers is null in the
                    // backdrop fields.
                    return new EmbyTVSeriesEpisodeInfo
                    {
                        Items = [new EpisodesItem
                        {
                            Name=currentTailer.displayTitle,
                            ServerId=seasonId,
                            Id=string.IsNullOrEmpty(mediaPath)?seasonId + StringPool.aJK() + currentTailer.guid :currentTailer.guid,
                            Etag=seasonId + StringPool.aJK() + currentTailer.guid,
                            DateCreated= currentSeason.epInfo!.createdDate,
                            CanDelete=true,
                            CanDownload=true,
                            ChannelId=null,
                            ChannelName=null,
                            PremiereDate=null,
                            ExternalUrls=[],
                            Path=string.IsNullOrEmpty(mediaPath)?currentTailer.mediaInfo!.attachment!.path!:mediaPath,
                            Container=System.IO.Path.GetExtension(mediaPath),
                            Overview= currentSeason.epInfo.overview,
                            IndexNumber= currentSeason.epInfo.index,
                            ProviderIds= currentTailer.crew?.actors?.ToDictionary(tag => tag.courtesyName ?? tag.name, tag => tag.name) ?? new Dictionary<string, string>(),
                            ImageTags=new ImageTags()
                            {
                                Primary= currentTailer.covers,
                                Backdrop= currentTailer.covers,
                                Logo= currentTailer.covers,
                            },
                            BackdropImageTags= [currentTailer.covers ?? StringPool.HU()],
                            ParentBackdropItemId= currentTailer.covers?? StringPool.HU(),
                            ParentBackdropImageTags= [currentTailer.covers ?? StringPool.HU()],
                            MediaStreams= mediaStreams,
                            PlayAccess= currentTailer.credential_id,
                            ProductionYear= currentTailer.year,
                            RemoteTrailers= [],
                            IsHD=true,
                            IsFolder=false,
                            Size =currentTailer.file_size,
                            Type= MapCollectionType(currentTailer.type),
                            SeriesId=lookupKeys[StringPool.aJx()],
                            UserData= new UserData
                            {
                                PlaybackPositionTicks = currentTailer.watched?.tsMs??0,
                                PlayCount = currentTailer.watched?.count ?? 0,
                                IsFavorite = false,
                                Played = currentTailer.watched?.count is >= 1
                            },
                        }]
                    };
                    #endregion
                }
                else
                {
                    // A non-success status is only logged; the method then returns null.
                    LogService.Log(StringPool.aJQ() + response.ToString(), StringPool.aJw(), StringPool.Sq());
                }
                return null;
            }
            public static async Task<EmbyTVSeriesNextUpInfo?> GetTVSeriesNextUpInfo(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, string seriesId)
            {
                return null;
            }
            /// <summary>
            /// Builds one image address. Keys and values are escaped one by one, as in the stream
            /// queries.
            /// </summary>
            public static string GetFnosPicUrl(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, string itemId, ImageType style = ImageType.Primary, string? tag = null, uint? maxWidth = null, uint? maxHeight = null)
            {
                // The aJd entry is always present. Tag, width and height are added only when
                // given: maxWidth 300 adds the value "300", and a null or empty tag adds nothing.
                var queryRecord = new Dictionary<string, string>()
                {
                    {StringPool.aJd(),StringPool.aJE() },
                };
                if (!string.IsNullOrEmpty(tag)) queryRecord[StringPool.aJe()] = tag;
                if (maxWidth != null) queryRecord[StringPool.aJF()] = maxWidth.ToString()!;
                if (maxHeight != null) queryRecord[StringPool.aJf()] = maxHeight.ToString()!;
                var query = queryRecord.Select(x => $"{Uri.EscapeDataString(x.Key)}{StringPool.qk()}{Uri.EscapeDataString(x.Value)}");
                // The ImageType value is written by its enum name, such as "Primary" or
                // "Backdrop".
                return $"{BuildBaseUrl(credential)}{StringPool.aJG()}{itemId}{StringPool.aJg()}{style}{StringPool.Qa()}{string.Join(StringPool.QB(), query)}";
            }
            /// <summary>
            /// Orders candidate image addresses for an item by the requested kind, so the first
            /// entry is the preferred image and the second a fallback.
            /// </summary>
            private static List<string> CollectImageUrls(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, Item item, ImageType imageType, uint? maxWidth, uint? maxHeight)
            {
                var results = new List<string>();

                var imageTags = item.ImageTags?.Primary;
                // The backdrop tag is the first BackdropImageTags entry, else ImageTags.Backdrop.
                var backdropImageTags = item.BackdropImageTags?.FirstOrDefault() ?? item.ImageTags?.Backdrop;
                var parentBackdropImageTags = item.ParentBackdropImageTags?.FirstOrDefault();
                // Backdrop order: own backdrop, parent backdrop, series backdrop without a tag,
                // then own primary. Any other kind orders them as own primary, series primary with
                // SeriesPrimaryImageTag, own backdrop, then parent backdrop.
                if (ImageType.Backdrop == imageType)
                {
                    // 处理背景图优先场景
                    AddImageUrl(item.Id, ImageType.Backdrop, backdropImageTags);
                    AddImageUrl(item.ParentBackdropItemId, ImageType.Backdrop, parentBackdropImageTags);
                    AddImageUrl(item.SeriesId, ImageType.Backdrop, null);
                    AddImageUrl(item.Id, ImageType.Primary, imageTags);
                }
                else
                {
                    // 处理封面图优先场景
                    AddImageUrl(item.Id, ImageType.Primary, imageTags);
                    AddImageUrl(item.SeriesId, ImageType.Primary, item.SeriesPrimaryImageTag);
                    AddImageUrl(item.Id, ImageType.Backdrop, backdropImageTags);
                    AddImageUrl(item.ParentBackdropItemId, ImageType.Backdrop, parentBackdropImageTags);
                }
                return results;

                // Skips a slot whose id is null or empty. A URL is added only if the identical
                // string isn't listed yet, so a parent backdrop id and tag equal to the item's own
                // collapse into one entry.
                void AddImageUrl(string? id, ImageType type, string? tag)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        return;
                    }
                    var picUrl = GetFnosPicUrl(credential, id, type, tag, maxWidth, maxHeight);
                    if (!results.Contains(picUrl))
                    {
                        results.Add(picUrl);
                    }
                }
            }
            public static string GetFnosPicUrl(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, Item item, ImageType imageType = ImageType.Primary, uint? maxWidth = null, uint? maxHeight = null)
            {
                var addressList = CollectImageUrls(credential, item, imageType, maxWidth, maxHeight);
                // An item with no usable ids gives an empty string.
                return addressList.Count > 0 ? addressList.First() : string.Empty;
            }
            public static (string MainPicUrl, string FallbackPicUrl) GetFnosPicUrlWithFallback(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, Item item, ImageType imageType = ImageType.Primary, uint? maxWidth = null, uint? maxHeight = null)
            {
                var addressList = CollectImageUrls(credential, item, imageType, maxWidth, maxHeight);
                // Three candidates give the first two; one candidate gives it with an empty
                // fallback; none gives two empty strings.
                return (addressList.Count > 0 ? $"{addressList[0]}" : string.Empty, addressList.Count > 1 ? addressList[1] : string.Empty);
            }
            /// <summary>
            /// The request methods, stream builders and image builders in this class start from
            /// this string: scheme, aJM, server, qp, port, then aJm.
            /// </summary>
            private static string BuildBaseUrl(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential)
            {
                return $"{credential.scheme}{StringPool.aJM()}{credential.server}{StringPool.qp()}{credential.port}{StringPool.aJm()}";
            }
            /// <summary>
            /// The headers that every fnOS request carries. The credential token goes into the first
            /// and authToken into the last: the credential token, or the user token for the user
            /// config lookup.
            /// </summary>
            private static void AddRequestHeaders(EvtavoHttpClient client, NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential, string authToken)
            {
                // Every caller passes a client it has just created, so these headers are added
                // once per client. The second header goes through Add, which validates the value,
                // while the others skip validation.
                client.DefaultRequestHeaders.TryAddWithoutValidation(StringPool.aJz(), credential.token);
                client.DefaultRequestHeaders.Add(StringPool.Hb(), StringPool.GetString9());
                client.DefaultRequestHeaders.TryAddWithoutValidation(StringPool.aJB(), StringPool.aJC());
                client.DefaultRequestHeaders.TryAddWithoutValidation(StringPool.Hd(), StringPool.qp());
                client.DefaultRequestHeaders.TryAddWithoutValidation(StringPool.HC(), $"{StringPool.he()}{authToken}");
            }
            private static EvtavoHttpClient CreateHttpClient(NtHelperRecord.GetDriveAllTokens_RES.Fnos_credentials credential)
            {
                // Only the credential's TLS verification flag is passed on to the shared client
                // factory.
                return NetDiskHelper.CreateHttpClient(credential.verify_tls_cert);
            }
            public static bool IsUnsupportTypeInItemList(Item item)
            {
                // A null CollectionType is compared as an empty string, and a match on either
                // field is enough.
                return UnsupportedItemTypes.Contains(item.Type) || UnsupportedItemTypes.Contains(item.CollectionType ?? string.Empty);
            }

            public static bool IsUnsupportTypeInMediaItemList(Item item)
            {
                // Only CollectionType is checked, against the list GetMediaLibraryList uses to
                // skip a request.
                return UnsupportedCollectionTypes.Contains(item.CollectionType ?? string.Empty);
            }
        }
    }
}
