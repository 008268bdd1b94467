/*
 * Covers three services using temporary state: the loopback HTTP bridge answering health and
 * authenticated search calls, the merge rules that place items into the recent-play list, and the
 * installer that links a skills folder into agent folders. Each bridge test gets a new bridge and
 * a LoopbackServer backend from the constructor, and the backend host variable is restored in
 * Dispose. The recent-play tests insert items one by one into a plain list and check order and
 * duplicates. The installer tests write a SKILL.md to the skills folder first and delete their
 * temp root afterwards.
 */
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evtavo.Tests;

/// <summary>
/// The local HTTP bridge on 127.0.0.1, with the backend played by a LoopbackServer that the engine
/// stand-in reaches through its host setting.
/// </summary>
[Collection(ProcessStateCollection.Name)]
public sealed class HttpBridgeServiceTests : IDisposable
{
    /// <summary>
    /// The backend: the search request (a POST) gets two hits of 25; every other request, such as
    /// the drive tokens, gets an empty success, so no media server is searched.
    /// </summary>
    private readonly LoopbackServer _backend = new()
    {
        Reply = (request, _) => (200, request.HttpMethod == "POST"
            ? """{"code":0,"data":{"total_count":25,"list":[{"id":"m1","name":"Alpha","media_type":2,"source":0,"release_year":"2020","poster_image":"http://img/a.jpg"},{"id":"s1","name":"Beta","media_type":3,"source":0,"poster_image_fallback":"http://img/b.jpg"}]}}"""
            : """{"code":0,"data":{}}"""),
    };
    /// <summary>
    /// Each test instance gets its own bridge. Start picks the port, and Stop in Dispose frees it
    /// for the next test.
    /// </summary>
    private readonly HttpBridgeService _bridge = new();
    private readonly HttpClient _client = new();
    /// <summary>
    /// Field initializers run before the constructor, so this reads the host value before AsBackend
    /// changes it, and Dispose can put it back.
    /// </summary>
    private readonly string? _oldHost = Environment.GetEnvironmentVariable("EVTAVO_BACKEND_HOST");

    public HttpBridgeServiceTests()
    {
        // Points the backend host setting at the loopback server before the bridge starts taking
        // requests.
        _backend.AsBackend();
        _bridge.Start();
    }

    public void Dispose()
    {
        // The bridge stops before its backend goes away, and the host variable is restored last.
        _bridge.Stop();
        _backend.Dispose();
        Environment.SetEnvironmentVariable("EVTAVO_BACKEND_HOST", _oldHost);
    }

    /// <summary>
    /// Port is only meaningful after Start has chosen it.
    /// </summary>
    private string Url(string path) => $"http://127.0.0.1:{_bridge.Port}{path}";

    /// <summary>
    /// The header a CLI sends: the AES-ECB cipher, in hex, of the stamp between the two marks that
    /// the bridge checks. The key and the marks are read from the bridge itself.
    /// </summary>
    private static string AuthHeader(long stamp)
    {
        // The key is read from the bridge's private static field, so the header always uses the
        // same key the bridge checks against.
        var key = (byte[])typeof(HttpBridgeService).GetField("AuthKey", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
        var verify = typeof(HttpBridgeService).GetMethod("VerifyAuth", BindingFlags.NonPublic | BindingFlags.Instance)!;
        // Scans the method body for an ldstr opcode (0x72) whose four-byte token ends in the
        // user-string table tag (0x70). Each such token is resolved to its literal, and the
        // literals are kept in the order they appear.
        var il = verify.GetMethodBody()!.GetILAsByteArray()!;
        var literals = new List<string>();
        for (var i = 0; i + 4 < il.Length; i++)
        {
            if (il[i] == 0x72 && il[i + 4] == 0x70)
                literals.Add(verify.Module.ResolveString(BitConverter.ToInt32(il, i + 1)));
        }
        // The literals run: header name, error code, error text, then the two marks.
        using var aes = Aes.Create();
        aes.Key = key;
        // The plaintext is the first mark, the millisecond stamp and the second mark. It is
        // encrypted with AES-ECB and PKCS7 padding and sent as uppercase hex.
        var cipher = aes.EncryptEcb(Encoding.UTF8.GetBytes($"{literals[3]}{stamp}{literals[4]}"), PaddingMode.PKCS7);
        return Convert.ToHexString(cipher);
    }

    private async Task<(HttpStatusCode, JObject)> PostAsync(string path, string json, string? auth)
    {
        // The auth header is added only when one is given, so a null auth value tests the
        // missing-header path.
        using var request = new HttpRequestMessage(HttpMethod.Post, Url(path)) { Content = new StringContent(json, Encoding.UTF8, "application/json") };
        if (auth != null)
            request.Headers.Add("X-Auth-Whisper", auth);
        using var response = await _client.SendAsync(request);
        // Every reply body, error replies included, is parsed as JSON, so a body that isn't JSON
        // fails the test.
        return (response.StatusCode, JObject.Parse(await response.Content.ReadAsStringAsync()));
    }

    [Fact]
    public async Task HealthAnswersOnLoopback()
    {
        Assert.True(_bridge.IsRunning);
        // The bridge listens on one port from 52020 through 52029 and reports that same port in
        // its health data.
        Assert.InRange(_bridge.Port, 52020, 52029);
        var reply = JObject.Parse(await _client.GetStringAsync(Url("/api/health")));
        Assert.True((bool)reply["success"]!);
        Assert.False(string.IsNullOrEmpty((string?)reply["data"]!["status"]));
        Assert.Equal(_bridge.Port, (int)reply["data"]!["port"]!);
    }

    [Fact]
    public async Task ProtectedCallsNeedAFreshAuthHeader()
    {
        var (missing, missingBody) = await PostAsync("/api/search", """{"keyword":"a"}""", null);
        Assert.Equal(HttpStatusCode.Unauthorized, missing);
        Assert.Equal("UNAUTHORIZED", (string?)missingBody["error"]!["code"]);

        // A stamp 400,000 ms old, over six minutes, is rejected, and so is "zz", which is not a
        // hex cipher at all.
        var stale = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 400_000;
        Assert.Equal(HttpStatusCode.Unauthorized, (await PostAsync("/api/search", """{"keyword":"a"}""", AuthHeader(stale))).Item1);
        Assert.Equal(HttpStatusCode.Unauthorized, (await PostAsync("/api/search", """{"keyword":"a"}""", "zz")).Item1);

        // Even without an auth header, a GET on the POST-only search route gives 405 rather than
        // 401, and an unknown route gives 404.
        using var get = await _client.GetAsync(Url("/api/search"));
        Assert.Equal(HttpStatusCode.MethodNotAllowed, get.StatusCode);
        using var unknown = await _client.GetAsync(Url("/api/nothing"));
        Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
    }

    [Fact]
    public async Task SearchPagesTheBackendHits()
    {
        var auth = AuthHeader(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        // Asks for page 1 of 20. With 25 hits in total the bridge reports has_more and next page
        // 2, while count is the 2 items the backend actually returned.
        var (status, reply) = await PostAsync("/api/search", """{"keyword":"a","pageid":1,"pagecount":20,"sources":"2,3"}""", auth);

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.True((bool)reply["success"]!);
        var page = reply["data"]!;
        Assert.Equal(25, (int)page["total_count"]!);
        Assert.Equal(2, (int)page["count"]!);
        Assert.True((bool)page["has_more"]!);
        Assert.Equal(2, (int)page["next_page"]!);
        // Sorting by media_id makes the checks independent of the order the items come back in.
        var items = page["items"]!.OrderBy(i => (string?)i["media_id"]).ToList();
        // The backend id fills both media_id and tmdb_id, release_year becomes year, and
        // poster_image becomes poster_url.
        Assert.Equal(("m1", "Alpha", 2, "2020", "http://img/a.jpg", "m1"),
            ((string?)items[0]["media_id"], (string?)items[0]["title"], (int)items[0]["media_type"]!, (string?)items[0]["year"], (string?)items[0]["poster_url"], (string?)items[0]["tmdb_id"]));
        // With no release_year the year is empty, and with no poster_image the poster falls back
        // to poster_image_fallback.
        Assert.Equal(("", "http://img/b.jpg"), ((string?)items[1]["year"], (string?)items[1]["poster_url"]));

        var (_, empty) = await PostAsync("/api/search", """{"keyword":" "}""", auth);
        // A keyword made only of whitespace is rejected with INVALID_PARAMS.
        Assert.Equal("INVALID_PARAMS", (string?)empty["error"]!["code"]);
    }
}

/// <summary>Merge and sort rules of the recent-play list.</summary>
public class RecentPlayMergeTests
{
    /// <summary>
    /// The title is used as the name and as the file id, so the ImageName read in the assertions
    /// tells the items apart.
    /// </summary>
    private static RecentPlayImageFileInfo Item(string title, string tmdbId, ulong time, EmMediaType type = EmMediaType.EmMediaType_FILM)
        => new(title, null, tmdbId, new NtHelperRecord.Base_File_Info { id = title }, title, type, time);

    [Fact]
    public void ItemsStayNewestFirstWithTiesInArrivalOrderAndUntimedLast()
    {
        var images = new List<ImageFileInfo>();
        RecentPlayViewModel.InsertRecentItem(Item("a", "1", 500), images);
        RecentPlayViewModel.InsertRecentItem(Item("b", "2", 900), images);
        RecentPlayViewModel.InsertRecentItem(Item("header", "", 0), images);
        RecentPlayViewModel.InsertRecentItem(Item("c", "3", 700), images);
        RecentPlayViewModel.InsertRecentItem(Item("d", "4", 700), images);

        // Worked through: b at 900 comes before c and d, both at 700, which stay in arrival order;
        // then a at 500. The header has time 0 and stays last.
        Assert.Equal(["b", "c", "d", "a", "header"], images.Select(i => i.ImageName));
    }

    [Fact]
    public void DuplicatesAreReplacedOnlyByAnOlderTimedCopy()
    {
        var images = new List<ImageFileInfo>();
        RecentPlayViewModel.InsertRecentItem(Item("first", "7", 800), images);
        // newer has the same tmdb id and type but a later time, so first is kept. older has an
        // earlier time, so it replaces first.
        RecentPlayViewModel.InsertRecentItem(Item("newer", "7", 900), images);
        Assert.Equal(["first"], images.Select(i => i.ImageName));

        RecentPlayViewModel.InsertRecentItem(Item("older", "7", 100), images);
        Assert.Equal(["older"], images.Select(i => i.ImageName));

        // The same id under another media type, or an item with no key at all, is not a duplicate.
        RecentPlayViewModel.InsertRecentItem(Item("episode", "7", 50, EmMediaType.EmMediaType_TVEPISODE), images);
        // Items with empty ids are never duplicates, so both empty items are added. The list is
        // older, episode and the two empties, four items in all.
        RecentPlayViewModel.InsertRecentItem(Item("", "", 0), images);
        RecentPlayViewModel.InsertRecentItem(Item("", "", 0), images);
        Assert.Equal(4, images.Count);
    }

    [Fact]
    public void UnsizedItemsTakeTheListHeightElseTheNormalOne()
    {
        // NormalItemSizeHeight is static, so this value carries over to any later test in the
        // process.
        RecentPlayViewModel.NormalItemSizeHeight = 120;
        var images = new List<ImageFileInfo>();
        var extended = Item("a", "1", 5);
        extended.IsExtendHeight = true;
        RecentPlayViewModel.InsertRecentItem(extended, images);
        // The extended item gets 138 with a normal height of 120. The next unsized item takes the
        // height already in the list rather than the normal one.
        Assert.Equal(138, extended.ItemSizeHeight);

        var next = Item("b", "2", 4);
        RecentPlayViewModel.InsertRecentItem(next, images);
        Assert.Equal(138, next.ItemSizeHeight);
    }
}

/// <summary>
/// Folder rules of the skill installer. Junctions need Windows, so the links here are the symbolic
/// links the installer falls back to.
/// </summary>
[Collection(ProcessStateCollection.Name)]
public sealed class AISkillInstallerServiceTests : IDisposable
{
    /// <summary>
    /// Each test gets a fresh temp root, deleted in Dispose, and the agent's skills folder lies
    /// under it.
    /// </summary>
    private readonly string _root = Directory.CreateTempSubdirectory().FullName;
    private readonly AISkillInstallerService _installer = new();
    private readonly string _agentSkills;

    /// <summary>
    /// The skills source lies under LocalApplicationData, which the run points at a fresh folder
    /// (TestEnvironment). A data folder that doesn't exist yet would read as "" and give a relative
    /// source, and every link to it would dangle.
    /// </summary>
    public AISkillInstallerServiceTests()
    {
        // Writes the SKILL.md that links will point at, so its contents can be read back through a
        // link.
        Directory.CreateDirectory(AISkillsDownloadService.SkillsInstallDir);
        File.WriteAllText(Path.Combine(AISkillsDownloadService.SkillsInstallDir, "SKILL.md"), "skill");
        _agentSkills = Path.Combine(_root, "agent", "skills");
    }

    public void Dispose() => Directory.Delete(_root, true);

    // The skill's folder under an agent: the one entry the installer creates there.
    private string Target => Directory.GetFileSystemEntries(_agentSkills).Single();

    [Fact]
    public void ConfigureLinksTheSkillsAndUnconfigureRemovesOnlyTheLink()
    {
        Assert.False(_installer.IsConfiguredForAgent(_agentSkills));
        Assert.True(_installer.InstallForAgent(_agentSkills));
        Assert.True(_installer.IsConfiguredForAgent(_agentSkills));
        var target = Target;
        Assert.Equal("skill", File.ReadAllText(Path.Combine(target, "SKILL.md")));
        // Installing again into an agent that is already configured still returns true.
        Assert.True(_installer.InstallForAgent(_agentSkills));

        Assert.True(_installer.UninstallForAgent(_agentSkills));
        // Uninstalling removes only the link; the source SKILL.md stays. A second uninstall, with
        // nothing left, also returns true.
        Assert.False(Directory.Exists(target));
        Assert.True(File.Exists(Path.Combine(AISkillsDownloadService.SkillsInstallDir, "SKILL.md")));
        Assert.True(_installer.UninstallForAgent(_agentSkills));
    }

    [Fact]
    public void AnEmptyLeftoverIsReplacedButARealFolderIsNeverOverwrittenOrRemoved()
    {
        Assert.True(_installer.InstallForAgent(_agentSkills));
        var target = Target;
        _installer.UninstallForAgent(_agentSkills);

        // An empty folder where the link belongs counts as a leftover and is replaced by the link.
        Directory.CreateDirectory(target);
        Assert.True(_installer.InstallForAgent(_agentSkills));
        Assert.True(_installer.IsConfiguredForAgent(_agentSkills));
        _installer.UninstallForAgent(_agentSkills);

        Directory.CreateDirectory(target);
        // A folder holding a user's file is never touched: install, the configured check and
        // uninstall all return false, and the file survives.
        File.WriteAllText(Path.Combine(target, "mine.txt"), "user");
        Assert.False(_installer.InstallForAgent(_agentSkills));
        Assert.False(_installer.IsConfiguredForAgent(_agentSkills));
        Assert.False(_installer.UninstallForAgent(_agentSkills));
        Assert.True(File.Exists(Path.Combine(target, "mine.txt")));
    }

    [Fact]
    public async Task CustomFoldersInstallOnceAndUninstallAllRemovesThem()
    {
        var custom = Path.Combine(_root, "custom");
        Assert.True(_installer.InstallToDirectory(custom));
        // A second install into the same folder succeeds without adding another entry, since
        // exactly one entry is found afterwards.
        Assert.True(_installer.InstallToDirectory(custom));
        var target = Directory.GetFileSystemEntries(custom).Single();
        Assert.True(File.Exists(Path.Combine(target, "SKILL.md")));

        // The empty first list means there are no agent folders to clean, so only the custom
        // folder's link is removed.
        await _installer.UninstallAllAsync([], [custom]);
        Assert.False(Directory.Exists(target));
    }
}
