/*
 * Tests the backend queries of NtHelper against a LoopbackServer made the backend by AsBackend,
 * along with the process-wide log and RequestCacheStorage. Each test sets the server's Reply,
 * calls one NtHelper query and checks the parsed record and, where it matters, the JSON body or
 * query string sent. Album and cache tests use fresh Guid ids or keys, so entries left by earlier
 * tests cannot match.
 */
using System.Text;
using Evtavo.Helpers;
using Evtavo.Services.Cache;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evtavo.Tests;

/// <summary>
/// The backend calls go through NtHelper, the clr.wrapper proxies and the engine stand-in, which
/// reaches the backend named by its host setting (EVTAVO_BACKEND_HOST); a LoopbackServer plays the
/// backend. NtHelper holds one engine for the process, so these tests share one class and run in
/// turn, in the collection of the other tests that set process-wide state.
/// </summary>
[Collection(ProcessStateCollection.Name)]
public class EngineTests
{
    [Fact]
    public async Task QrLoginIsQueriedThroughTheEngineAndParsed()
    {
        using var backend = new LoopbackServer().AsBackend();
        // One reply serves both calls and tells them apart by the token query parameter. With tok
        // it gives the QR state; without it, it gives a new QR code carrying tok. The state query
        // therefore only gets its answer if the token from the first call is passed on.
        backend.Reply = (request, _) => (200, request.QueryString[NtHelperConstants.REQ_PARAM_STR_TOKEN] == "tok"
            ? "{\"code\":0,\"data\":{\"state\":\"wait_scan\",\"query_after_second\":2}}"
            : "{\"code\":0,\"data\":{\"qrcode_url\":\"https://qr.test/q.png\",\"token\":\"tok\",\"expired_in_second\":120}}");

        var png = await NtHelper.Query_QRCode_PNG();
        var state = await NtHelper.Query_QRCode_State(png.data.token);

        Assert.Equal(("https://qr.test/q.png", 120), (png.data.qrcode_url, png.data.expired_in_second));
        Assert.Equal(NtHelperRecord.QRCodeState.waitscan, state.data.state);
        Assert.Equal(2, state.data.query_after_second);
    }

    [Fact]
    public async Task TransportErrorGivesNull()
    {
        // Points the backend at a free port where nothing is served, so the call fails at the
        // transport and the query returns null instead of throwing.
        Environment.SetEnvironmentVariable("EVTAVO_BACKEND_HOST", $"http://127.0.0.1:{LoopbackServer.FreePort()}");

        Assert.Null(await NtHelper.Query_AccountInfo());
    }

    [Fact]
    public async Task RecordWatchedLeavesOutEmptyFieldsAndRejectsNonZeroCode()
    {
        using var backend = new LoopbackServer().AsBackend();
        // The answer depends on file_id in the posted body: ok gets code 0, and anything else gets
        // code 7.
        backend.Reply = (_, body) => (200, JObject.Parse(body)["file_id"]!.ToString() == "ok" ? "{\"code\":0}" : "{\"code\":7}");

        // The empty collection_id and the zero total_duration are expected to be absent from the
        // JSON that is sent.
        var saved = await NtHelper.Save_RecordWatched(new NtHelperRecord.RecordWatched_REQ { file_id = "ok", tmdb_id = "42", collection_id = "", total_duration = 0, watched_duration = 5 });
        var rejected = await NtHelper.Save_RecordWatched(new NtHelperRecord.RecordWatched_REQ { file_id = "no", tmdb_id = "42" });

        Assert.Equal(0, saved.code);
        // A nonzero code makes the call return null, just as a transport failure does.
        Assert.Null(rejected);
        var sent = JObject.Parse(backend.Requests[0].Body);
        Assert.Equal("42", sent["tmdb_id"]!.ToString());
        Assert.Null(sent["collection_id"]);
        Assert.Null(sent["total_duration"]);
    }

    [Fact]
    public async Task AlbumFirstPageIsCachedAndAFailedReplyKeepsIt()
    {
        using var backend = new LoopbackServer().AsBackend();
        string albumId = Guid.NewGuid().ToString("N");
        int code = 0;
        // Each reply echoes album_id from the query and sets count to the page number. The code is
        // read when the reply is made, so changing it between calls changes the next answer.
        backend.Reply = (request, _) => (200, $"{{\"code\":{code},\"data\":{{\"album_id\":\"{request.QueryString["album_id"]}\",\"count\":{request.QueryString["page"]}}}}}");

        // The first call has no cached copy yet, and its successful first page is kept. On the
        // second call, code 5 makes the remote answer fail and the kept page 1 (count 1) comes
        // back as cacheResult. The third call shows that the failed reply did not replace it.
        var first = await NtHelper.Query_AlbumsCached("films", albumId, "1", 1, 20, "added_time", false);
        code = 5;
        var second = await NtHelper.Query_AlbumsCached("films", albumId, "1", 1, 20, "added_time", false);
        var third = await NtHelper.Query_AlbumsCached("films", albumId, "1", 1, 20, "added_time", false);
        code = 0;
        // Page 2 is fetched once with code 0, yet the next call for it still has no cacheResult,
        // so only the first page is kept.
        await NtHelper.Query_AlbumsCached("films", albumId, "1", 2, 20, "added_time", false);
        var secondPage = await NtHelper.Query_AlbumsCached("films", albumId, "1", 2, 20, "added_time", false);

        Assert.Null(first.cacheResult);
        Assert.Equal(albumId, first.remoteResult.data.album_id);
        Assert.Equal((albumId, 1), (second.cacheResult.data.album_id, second.cacheResult.data.count));
        Assert.Equal(5, second.remoteResult.code);
        Assert.Equal(0, third.cacheResult.code);
        Assert.Null(secondPage.cacheResult);
    }

    [Fact]
    public void LogLinesReachTheLogFolder()
    {
        string line = "log-" + Guid.NewGuid().ToString("N");

        NtHelper.Log(line);
        NtHelper.CloseLog();

        // Any file in the log folder may hold the line; each file's text is read after CloseLog.
        Assert.Contains(Directory.GetFiles(NtHelper.GetLogDirPath()), file => File.ReadAllText(file).Contains(line));
    }

    [Fact]
    public void ExpiredCacheEntryIsNotReturned()
    {
        var cache = RequestCacheStorage.Shared;
        // A fresh Guid keeps the key apart from other entries, and the 120 extra characters make a
        // long key that must be stored and read back like a short one.
        string key = "expiry-" + Guid.NewGuid().ToString("N") + new string('k', 120);
        var entry = new CachedResponseEntry { Data = Encoding.UTF8.GetBytes("{}") };

        Assert.True(cache.Store(entry, key, CacheExpiry.Seconds(60)));
        Assert.Equal("{}", cache.Get(key)?.DataAsString);
        // Storing again under the same key with an expiry one second in the past replaces the
        // entry, and Get then gives null instead of the earlier {}.
        Assert.True(cache.Store(entry, key, CacheExpiry.AtDate(DateTime.UtcNow.AddSeconds(-1))));
        Assert.Null(cache.Get(key));
    }
}
