/*
 * Tests file-backed services: FileService saving and reading JSON, ImageCacheService downloading
 * on a miss or reading its cache with failure callbacks and startup cleanup, and the update check
 * and first skill install against a LoopbackServer backend. The image tests count requests and
 * record the last X-Token header, so a repeat call can be shown to come from disk. The update and
 * skills tests touch process-wide settings and so run in the shared collection.
 */
using Evtavo.Core.Services;
using Evtavo.Helpers;
using Evtavo.Services;
using Xunit;

namespace Evtavo.Tests;

public class FileServiceTests
{
    [Fact]
    public async Task SavedSettingsReadBackAndMissingFileReadsDefault()
    {
        // The folder name contains a space and doesn't exist yet, so SaveAsync has to create it.
        var dir = Path.Combine(Directory.CreateTempSubdirectory().FullName, "new folder");
        var service = new FileService();
        var settings = new Dictionary<string, object> { ["IsUerAccountLogged"] = "true", ["Values/Volume"] = "100" };

        await service.SaveAsync(dir, "LocalSettings.json", settings);
        var read = service.Read<IDictionary<string, object>>(dir, "LocalSettings.json");

        Assert.Equal("true", read["IsUerAccountLogged"]);
        Assert.Equal("100", read["Values/Volume"]);
        // A missing file reads as null instead of throwing.
        Assert.Null(await service.ReadAsync<IDictionary<string, object>>(dir, "missing.json"));
        // A damaged settings file reads as none, so the settings start empty instead of failing.
        File.WriteAllText(Path.Combine(dir, "LocalSettings.json"), "{\"IsUerAccountLogged\":");
        Assert.Null(service.Read<IDictionary<string, object>>(dir, "LocalSettings.json"));
    }
}

public sealed class ImageCacheServiceTests : IDisposable
{
    private readonly LoopbackServer _server = new();
    private readonly string _prefix;
    private readonly string _cacheRoot = Directory.CreateTempSubdirectory().FullName;
    /// <summary>
    /// The count is increased atomically because replies may run at the same time as each other.
    /// </summary>
    private int _requests;
    private string? _lastToken;

    public ImageCacheServiceTests()
    {
        _prefix = _server.Url + "/";
        // The cover is the bytes 1, 2, 3, 4 (the same characters in UTF-8); any other path is missing.
        _server.Reply = (request, _) =>
        {
            Interlocked.Increment(ref _requests);
            _lastToken = request.Headers["X-Token"];
            return request.Url!.AbsolutePath == "/cover.jpg" ? (200, "\u0001\u0002\u0003\u0004") : (404, "");
        };
    }

    public void Dispose() => _server.Dispose();

    [Fact]
    public async Task MissDownloadsWithHeadersOnceThenHitsTheCache()
    {
        var service = new ImageCacheService(_cacheRoot);
        var url = _prefix + "cover.jpg";
        var headers = new Dictionary<string, string> { ["X-Token"] = "abc" };
        string? completedPath = null;

        // On a miss, the image is downloaded with the given headers, stored at the cache type's
        // path, and that path is passed to the completion callback.
        var path = await service.GetImageFileAsync(url, headers, ImageCacheService.ImageCacheType.EmActorHeadImageCache,
            success: true, failure: true, OnDownloadCompleted_: p => completedPath = p);

        Assert.Equal(service.GetCacheFilePath(url, ImageCacheService.ImageCacheType.EmActorHeadImageCache), path);
        Assert.Equal(path, completedPath);
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, File.ReadAllBytes(path!));
        Assert.Equal("abc", _lastToken);

        // A second call with no headers returns the same path while the request count stays at 1,
        // so the file came from the cache.
        Assert.Equal(path, await service.GetImageFileAsync(url, null, ImageCacheService.ImageCacheType.EmActorHeadImageCache, true, false, null, null));
        Assert.Equal(1, _requests);
        // Another cache type keeps its own copy.
        Assert.NotEqual(path, service.GetCacheFilePath(url, ImageCacheService.ImageCacheType.EmSeasonEpisodeImageCache));
    }

    [Fact]
    public async Task FailedOrInvalidDownloadCallsFailureAndCachesNothing()
    {
        var service = new ImageCacheService(_cacheRoot);
        var failures = 0;

        // This call returns null without waiting. Its failure callback fires later from the
        // background download, which is why the count is polled below.
        var background = await service.GetImageFileAsync(_prefix + "missing.jpg", null, ImageCacheService.ImageCacheType.EmTVFilmCoverImageCache,
            true, false, _ => Assert.Fail("no file"), () => Interlocked.Increment(ref failures));
        Assert.Null(background);
        Assert.Null(await service.GetImageFileAsync(_prefix + "missing.jpg", null, ImageCacheService.ImageCacheType.EmTVFilmCoverImageCache,
            true, true, null, () => Interlocked.Increment(ref failures)));
        // An empty URL also fails and calls the failure callback.
        Assert.Null(await service.GetImageFileAsync("", null, ImageCacheService.ImageCacheType.EmTVFilmCoverImageCache,
            true, true, null, () => Interlocked.Increment(ref failures)));

        // The first call's failure is reported from its background download.
        SpinWait.SpinUntil(() => Volatile.Read(ref failures) == 3, TimeSpan.FromSeconds(5));
        // One failure for each of the three calls.
        Assert.Equal(3, failures);
        // Failed downloads leave no file behind, partial or complete.
        Assert.Empty(Directory.EnumerateFiles(_cacheRoot, "*", SearchOption.AllDirectories));
    }

    [Fact]
    public async Task StartupTraversalRemovesPartialAndEmptyFiles()
    {
        // The folder is named after the cache type, where the service keeps files of that type.
        var folder = Directory.CreateDirectory(Path.Combine(_cacheRoot, "EmTVFilmCoverImageCache")).FullName;
        File.WriteAllBytes(Path.Combine(folder, "AA"), new byte[] { 1 });
        File.WriteAllBytes(Path.Combine(folder, "BB.part"), new byte[] { 1 });
        File.WriteAllBytes(Path.Combine(folder, "CC"), Array.Empty<byte>());

        // The .part file and the empty file are removed. The returned 1 is the one file kept, AA.
        Assert.Equal(1, await new ImageCacheService(_cacheRoot).TraversalCacheDirItemsTask());
        Assert.Equal(new[] { "AA" }, Directory.GetFiles(folder).Select(Path.GetFileName));
    }
}

/// <summary>The update check and the AI skills, as the app runs them at start and when the skills are switched on.</summary>
[Collection(ProcessStateCollection.Name)]
public class AppUpdateAndSkillsTests
{
    [Fact]
    public async Task TheSameVersionFromTheBackendNeedsNoUpdate()
    {
        // The backend counts 1.0.0 as 1000; the app's assembly is 1.0.0.0.
        using var backend = new LoopbackServer { Reply = (_, _) => (200, "{\"code\":0,\"data\":{\"current_version\":1000,\"min_support_version\":1000}}") }.AsBackend();

        // Current and minimum versions both equal the app's 1000, so the check returns true and no
        // update is needed.
        Assert.True(await new UpdateService().CheckUpdate());

        // The log is closed before its files are read so that all written lines are in them.
        NtHelper.CloseLog();
        var log = string.Concat(Directory.GetFiles(NtHelper.GetLogDirPath()).Select(File.ReadAllText));
        Assert.Contains("[UpgradeHelper] Current1000Data1000", log);
        Assert.Contains("[UpgradeHelper] True", log);
        Assert.DoesNotContain("[UpgradeHelper] test", log);
    }

    [Fact]
    public async Task SwitchingTheSkillsOnWithoutDownloadInfoLinksTheBundledSkillIntoEachAgent()
    {
        // Removes any skills folder an earlier test left, so the skill has to be put in place from
        // scratch.
        if (Directory.Exists(AISkillsDownloadService.SkillsInstallDir))
        {
            Directory.Delete(AISkillsDownloadService.SkillsInstallDir, true);
        }
        var root = Directory.CreateTempSubdirectory().FullName;
        // Agent folders are taken relative to the user's profile; rooted ones stay where they are.
        var agents = new[] { Path.Combine(root, ".agent1"), Path.Combine(root, ".agent2") };
        foreach (var agent in agents)
        {
            Directory.CreateDirectory(agent);
        }

        // With null download info, the service falls back to the bundled skill.
        await new AISkillsDownloadService().DownloadSkillsIfNeededAsync(null!);
        await new AISkillInstallerService().InstallAsync(agents);

        foreach (var agent in agents)
        {
            // Each agent gets a skills folder with exactly one linked entry, and its SKILL.md
            // mentions the media play API path.
            var link = Assert.Single(Directory.GetDirectories(Path.Combine(agent, "skills")));
            Assert.Contains("/api/media/play", File.ReadAllText(Path.Combine(link, "SKILL.md")));
        }
        Directory.Delete(root, true);
    }
}
