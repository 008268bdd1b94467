/*
 * Drive tests run the drive helper against a loopback server that plays the backend. The
 * constructor's reply sends the token set for the all-tokens path and counts each such request;
 * any other request is taken as the subtitle-match call, so its body is recorded and it is
 * answered with the current match reply. The credential cache is cleared before and after each
 * test, so every test starts with no fetched tokens. Private nested types are reached by
 * reflection. The resolution sorting and subtitle copy checks that follow need no server.
 */
using System.Reflection;
using System.Text;
using Evtavo.Core.Helpers;
using Evtavo.Helpers;
using Xunit;

namespace Evtavo.Tests;

/// <summary>
/// The drive core against a backend played by a LoopbackServer, reached through the engine's
/// EVTAVO_BACKEND_HOST setting: the drive tokens and the subtitle ranking come from there.
/// </summary>
[Collection(ProcessStateCollection.Name)]
public sealed class DrivesTests : IDisposable
{
    private readonly LoopbackServer _backend = new LoopbackServer().AsBackend();
    /// <summary>
    /// Incremented with Interlocked because the reply runs on the server's side, not on the test's
    /// thread.
    /// </summary>
    private int _tokenRequests;

    /// <summary>The answer to the subtitle-match request, and the request's body.</summary>
    private string _matchReply = "{\"code\":0,\"data\":{}}";
    /// <summary>
    /// Stays null until a request other than the token fetch arrives.
    /// </summary>
    private string? _matchRequest;

    /// <summary>The host and port of the WebDAV account w2, put into the token answer.</summary>
    private string _webdavServer = string.Empty;

    /// <summary>
    /// WEBDAV_SERVER is replaced when each reply is built, so account w2 points at whatever server
    /// the test has set by then. The other accounts give the name cases: a nick name, an empty nick
    /// name, a phone-like name, an empty username.
    /// </summary>
    private const string Tokens = """
        {"code":0,"data":{
          "baidu_credentials":[{"user_id":"b1","username":"bu","net_disk_name":"Baidu Disk"}],
          "ali_credentials":[{"user_id":"a1","username":"au"}],
          "webdav_credentials":[{"user_id":"w1","username":"wu","nick_name":"Nas"},{"user_id":"w2","scheme":"http://","server":"WEBDAV_SERVER","path":"/dav/"}],
          "smb_credentials":[{"user_id":"s1","username":"smbuser","nick_name":""}],
          "m139_credentials":[{"user_id":"c1","username":"13812345678"}],
          "m189_credentials":[{"user_id":"e1","username":"abcdefgh"}],
          "m115_credentials":[{"user_id":"f1","username":""}],
          "m123_credentials":[{"user_id":"g1","username":"oneTwoThree"}],
          "guangya_credentials":[{"user_id":"y1","username":"duck"}],
          "wopan_credentials":[{"user_id":"p1","username":"wo"}]
        }}
        """;

    public DrivesTests()
    {
        // Routing is by path only: every path other than the token path is answered as the match
        // request.
        _backend.Reply = (request, body) =>
        {
            if (request.Url!.AbsolutePath == "/v1/drive/alltokens")
            {
                Interlocked.Increment(ref _tokenRequests);
                // The replacement runs per request, so a _webdavServer set later in a test still
                // reaches the reply.
                return (200, Tokens.Replace("WEBDAV_SERVER", _webdavServer));
            }
            _matchRequest = body;
            return (200, _matchReply);
        };
        // Without this, tokens cached by an earlier test would hide the first fetch and break the
        // request counts.
        NetDiskHelper.ClearAllCredentialsInfo();
    }

    public void Dispose()
    {
        _backend.Dispose();
        // Cleared again so later tests in the collection never see tokens from this server.
        NetDiskHelper.ClearAllCredentialsInfo();
    }

    [Fact]
    public async Task DispatcherAsksTheProviderOfEachDriveTypeForTheAccountName()
    {
        Assert.Equal("Baidu Disk", await NetDiskHelper.GetNetDiskUserName("baidu", "b1"));
        Assert.Equal("Nas", await NetDiskHelper.GetNetDiskUserName("webdav", "w1"));
        // The drive type "SMB" in capitals still finds the account, and the empty nick name falls
        // back to the username.
        Assert.Equal("smbuser", await NetDiskHelper.GetNetDiskUserName("SMB", "s1"));
        // The name "13812345678" keeps its first three and last four characters, with four stars
        // between them.
        Assert.Equal("138****5678", await NetDiskHelper.GetNetDiskUserName("m139", "c1"));
        // The name "abcdefgh" keeps "abc" and the last "h", giving "abc****h".
        Assert.Equal("abc****h", await NetDiskHelper.GetNetDiskUserName("m189", "e1"));
        // An empty username falls back to the user id.
        Assert.Equal("f1", await NetDiskHelper.GetNetDiskUserName("m115", "f1"));
        Assert.Equal("oneTwoThree", await NetDiskHelper.GetNetDiskUserName("m123", "g1"));
        Assert.Equal("duck", await NetDiskHelper.GetNetDiskUserName("guangya", "y1"));
        Assert.Equal("wo", await NetDiskHelper.GetNetDiskUserName("wopan", "p1"));
        // This drive type answers with the user id even though the account has a username.
        Assert.Equal("a1", await NetDiskHelper.GetNetDiskUserName("ali", "a1"));
        Assert.Equal(string.Empty, await NetDiskHelper.GetNetDiskUserName("local", "x"));
        // A known user id under an unknown drive type still gives an empty string.
        Assert.Equal(string.Empty, await NetDiskHelper.GetNetDiskUserName("unknown", "b1"));
        // The token set is fetched once for all of them, and again after it is cleared.
        Assert.Equal(1, _tokenRequests);
        // After clearing, the next lookup must fetch again, which raises the count from 1 to 2.
        NetDiskHelper.ClearAllCredentialsInfo();
        Assert.Equal("Baidu Disk", await NetDiskHelper.GetNetDiskUserName("baidu", "b1"));
        Assert.Equal(2, _tokenRequests);
    }

    [Fact]
    public async Task FileOfAnUnknownDriveOrAccountGivesNoPlayerItem()
    {
        // An unknown drive type is turned down before any token fetch, so the count stays 0.
        Assert.Null(await NetDiskHelper.CreateNewMediaViewModel(PlayInfo("unknown", "b1")));
        Assert.Equal(0, _tokenRequests);
        // The 189 provider finds no account of this user, clears the cached tokens and asks once more.
        Assert.Null(await NetDiskHelper.CreateNewMediaViewModel(PlayInfo("m189", "nobody")));
        Assert.Equal(2, _tokenRequests);
    }

    /// <summary>
    /// The WebDAV subtitle search lists the video's folder under the account's root, with the
    /// path's '/' and its letters and digits as they are. The pool's "://" reads "", so the
    /// account's scheme carries it here.
    /// </summary>
    [Fact]
    public async Task WebDavSubtitleSearchListsTheVideoFolderUnderTheRoot()
    {
        TestEnvironment.UseTestAgentHeader();
        // Status 207 with an empty multistatus answers the PROPFIND as a folder listing with no
        // entries.
        using var webdav = new LoopbackServer { Reply = (_, _) => (207, "<multistatus xmlns=\"DAV:\"/>") };
        // Set before the search so the token reply built during it names this server's port.
        _webdavServer = $"127.0.0.1:{webdav.Port}";

        var service = typeof(NetDiskHelper).GetNestedType("NetDiskService", BindingFlags.NonPublic)!;
        var search = service.GetMethod("SearchSubtitlesAsync", BindingFlags.NonPublic | BindingFlags.Static)!;
        // The arguments are the account id, the video path and the play info that names the drive.
        await (Task)search.Invoke(null, ["w2", "/films 2/Movie.mkv", PlayInfo("webdav", "w2")])!;

        var request = Assert.Single(webdav.Requests);
        Assert.Equal("PROPFIND", request.Method);
        // Only the folder part of "/films 2/Movie.mkv" is listed, under the account's "/dav/"
        // path, with the space encoded as %20.
        Assert.Equal("/dav/films%202/", request.PathAndQuery);
    }

    /// <summary>The Ali provider's ranking of the subtitle files it found beside "/films/Movie.mkv".</summary>
    private async Task<List<(string Name, PlayRelatedInfo.ExternalSubtitle.MatchLevel Level)>> RankAsync(params (string Name, PlayRelatedInfo.ExternalSubtitle.MatchLevel Level)[] files)
    {
        var provider = typeof(NetDiskHelper).GetNestedType("NetDiskMediaProvider", BindingFlags.NonPublic)!;
        var candidateType = provider.GetNestedType("SubtitleCandidate", BindingFlags.NonPublic)!;
        // The list has the provider's own candidate type, because the match method changes this
        // list in place.
        var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(candidateType))!;
        foreach (var (name, level) in files)
        {
            var candidate = Activator.CreateInstance(candidateType)!;
            candidateType.GetField("FileName")!.SetValue(candidate, name);
            candidateType.GetField("MatchLevel")!.SetValue(candidate, level);
            list.Add(candidate);
        }
        var match = provider.GetMethod("MatchSubtitlesAsync", BindingFlags.NonPublic | BindingFlags.Static)!;
        await (Task)match.Invoke(null, [list, "/films/Movie.mkv", PlayInfo("ali", "a1")])!;
        // The list is read back after the call: entries may have new levels, and some may be gone.
        return list.Cast<object>().Select(c => ((string)candidateType.GetField("FileName")!.GetValue(c)!,
            (PlayRelatedInfo.ExternalSubtitle.MatchLevel)candidateType.GetField("MatchLevel")!.GetValue(c)!)).ToList();
    }

    [Fact]
    public async Task ServerRanksTheSubtitlesThatTheNameDoesNotMatchAndTheRestAreDropped()
    {
        // b.srt is both the best match and in the list, c.ass is only in the list, and d.ssa is in
        // neither.
        _matchReply = """{"code":0,"data":{"best_match":{"file_path":"/films/b.srt"},"match_list":[{"file_path":"/films/b.srt"},{"file_path":"/films/c.ass"}]}}""";

        var ranked = await RankAsync(("Movie.srt", PlayRelatedInfo.ExternalSubtitle.MatchLevel.ExactName),
            ("Movie.en.ass", PlayRelatedInfo.ExternalSubtitle.MatchLevel.PrefixName),
            ("b.srt", PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other),
            ("c.ass", PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other),
            ("d.ssa", PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other));

        // Name matches keep their levels, b.srt takes the best-match level over the list level,
        // and d.ssa is dropped.
        Assert.Equal([("Movie.srt", PlayRelatedInfo.ExternalSubtitle.MatchLevel.ExactName),
            ("Movie.en.ass", PlayRelatedInfo.ExternalSubtitle.MatchLevel.PrefixName),
            ("b.srt", PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerBest),
            ("c.ass", PlayRelatedInfo.ExternalSubtitle.MatchLevel.ServerList)], ranked);
        // Only the files the name left unmatched are sent, by their path beside the video.
        Assert.Contains("\"video_path\":\"/films/Movie.mkv\"", _matchRequest);
        // The unmatched file goes out as its path in the video's folder, while name-matched files
        // are left out of the request.
        Assert.Contains("/films/d.ssa", _matchRequest);
        Assert.DoesNotContain("Movie.srt", _matchRequest);
    }

    [Fact]
    public async Task FailedRankingKeepsOnlyTheSubtitlesMatchedByName()
    {
        // A nonzero code makes the ranking fail.
        _matchReply = """{"code":500,"message":"busy"}""";

        var ranked = await RankAsync(("Movie.srt", PlayRelatedInfo.ExternalSubtitle.MatchLevel.ExactName),
            ("b.srt", PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other));

        // On failure, every candidate still at the Other level is removed.
        Assert.Equal([("Movie.srt", PlayRelatedInfo.ExternalSubtitle.MatchLevel.ExactName)], ranked);
    }

    /// <summary>
    /// The file path equals the video path the searches use, and only the drive type and user id
    /// change between tests.
    /// </summary>
    private static PlayRelatedInfo PlayInfo(string driveType, string userId) => new(EmMediaType.EmMediaType_FILM,
        new NtHelperRecord.Base_File_Info
        {
            id = "file1",
            drive_path_info = new NtHelperRecord.Drive_Path_Info { drive_type = driveType, drive_user_id = userId, file_id = "1", file_path = "/films/Movie.mkv" }
        },
        null, "Movie", "tmdb1", string.Empty, "m1", 0, 0, false);
}

/// <summary>
/// Each entry's level is taken from its name, and sorting uses that level, not the order of the
/// names.
/// </summary>
public class ResolutionsInfoTests
{
    [Fact]
    public void LevelsAreReadFromTheDriveNamesAndSortLowestFirst()
    {
        var list = new List<ResolutionsInfo>
        {
            new("原画", "http://h/o.m3u8", null),
            new("1080p", "http://h/1080.m3u8", null),
            new("标清", "http://h/480.m3u8", null),
            new("4K", new Uri("http://h/4k.m3u8"), null),
        };
        list.Sort();

        // The two named levels without a number sort at the two ends, around 1080p and 4K.
        Assert.Equal(["标清", "1080p", "4K", "原画"], list.Select(r => r.resolution));
        Assert.Equal(EmResolutionID.Em_1080P_RES, list[1].resolutionID);
        Assert.Equal(EmResolutionID.Em_ORIGIN_RES, list[3].resolutionID);
        // The string and Uri constructors both give a Uri, and each entry keeps its own link after
        // the sort.
        Assert.Equal(new Uri("http://h/480.m3u8"), list[0].mediaUri);
    }
}

public class SubtitleCopyTests
{
    [Fact]
    public void Utf8SubtitleIsCopiedAsItIs()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var input = Path.Combine(dir, "in.srt");
        var output = Path.Combine(dir, "out.srt");
        // Twenty repeated blocks put multi-byte characters through the whole file.
        var text = string.Concat(Enumerable.Repeat("1\n00:00:01,000 --> 00:00:02,000\nHello, 世界。\n\n", 20));
        // The input is written with a byte order mark, which the copy has to keep.
        File.WriteAllText(input, text, new UTF8Encoding(true));

        Assert.True(FileCharsetConvertHelper.Convert(input, output, Encoding.UTF8));
        // A byte-for-byte match shows that UTF-8 input is neither re-encoded nor stripped of its
        // mark.
        Assert.Equal(File.ReadAllBytes(input), File.ReadAllBytes(output));
    }
}
