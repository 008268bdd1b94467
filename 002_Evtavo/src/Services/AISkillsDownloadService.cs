/*
 * Installs a skills folder under local application data, either from a downloaded archive or by
 * copying the copy shipped beside the app. DownloadSkillsIfNeededAsync chooses between them.
 * Missing download info or a too-old app goes straight to the bundled copy, and a cached version
 * at or above the remote one, with its folder present, ends the call. Otherwise the archive is
 * fetched through a possibly signed URL, checked against an MD5 hash, extracted in a temp folder,
 * moved into place, and its version is saved in local settings. Caught errors and rejected
 * downloads end in EnsureBundleFallback, and the temp folder is removed on every exit.
 */
using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using static Evtavo.Helpers.NtHelperRecord;
using SharpCompress.Archives;
using SharpCompress.Common;
using System.Security.Cryptography;

namespace Evtavo.Services
{
    public class AISkillsDownloadService
    {
        /// <summary>
        /// Settings key holding the version last installed from a download; an empty value means no
        /// cache is trusted.
        /// </summary>
        private const string SettingsKey = "SkillsCachedVersion";
        /// <summary>
        /// Prefixed to the URL path and expiry before hashing in ComputeSignedUrl.
        /// </summary>
        private const string Salt = "YOUR_CDN_AUTH_SALT";
        private const string UserAgent = "zenvalor-baomihua-player";

        public static string SkillsBaseDir =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BaoMiHua planner");

        public static string SkillsInstallDir =>
            Path.Combine(SkillsBaseDir, "skills");

        public async Task DownloadSkillsIfNeededAsync(Get_Config_RES.SkillsDownloadInfo info)
        {
            // This folder is cleared before the download and again in the finally block, so files
            // from an interrupted run never mix with a new archive.
            string tempDir = Path.Combine(Path.GetTempPath(), "BaoMiHua planner", "skills_download");

            try
            {
                if (info == null || string.IsNullOrEmpty(info.url))
                {
                    LogService.Log("skills 下载信息为空，使用本地 fallback", "SkillsDownload", "BaoMiHua planner.log");
                    EnsureBundleFallback();
                    return;
                }

                // A zero or negative min_app_version turns this check off.
                if (info.min_app_version > 0)
                {
                    var appVersion = XamlBindings.AppInfo.GetVersionCode();
                    if (appVersion < info.min_app_version)
                    {
                        LogService.Log(
                            $"App 版本 {appVersion} 低于 min_app_version {info.min_app_version}，使用本地 fallback",
                            "SkillsDownload", "BaoMiHua planner.log");
                        EnsureBundleFallback();
                        return;
                    }
                }

                var localSettings = App.GetService<ILocalSettingsService>();
                var cachedVersion = await localSettings.ReadSettingAsync<string>(SettingsKey);

                // Versions compare by numeric segments, so a cached "1.2" against a remote "1.2.0"
                // counts as equal and the cache is kept.
                if (!string.IsNullOrEmpty(cachedVersion) && CompareVersions(cachedVersion, info.version) >= 0)
                {
                    if (Directory.Exists(SkillsInstallDir))
                    {
                        LogService.Log(
                            $"缓存版本 {cachedVersion} >= 远程 {info.version}，使用缓存",
                            "SkillsDownload", "BaoMiHua planner.log");
                        return;
                    }

                    LogService.Log(
                        $"缓存版本 {cachedVersion} 记录存在但目录丢失，触发远程重下",
                        "SkillsDownload", "BaoMiHua planner.log");
                    // The record is cleared so it stays untrusted until a download succeeds and
                    // writes a new version.
                    await localSettings.SaveSettingAsync(SettingsKey, string.Empty);
                }

                CleanupDir(tempDir);

                var signedUrl = ComputeSignedUrl(info.url);
                LogService.Log($"开始下载 skills v{info.version} from {info.url}", "SkillsDownload", "BaoMiHua planner.log");

                Directory.CreateDirectory(tempDir);
                var zipPath = Path.Combine(tempDir, "skills.zip");

                using var httpClient = new HttpClient();
                httpClient.Timeout = TimeSpan.FromSeconds(60);

                var response = await httpClient.GetAsync(signedUrl);
                response.EnsureSuccessStatusCode();

                // The whole body is held in memory so the same bytes can be both written to disk
                // and hashed.
                var fileBytes = await response.Content.ReadAsByteArrayAsync();
                await File.WriteAllBytesAsync(zipPath, fileBytes);

                // A download with no hash to check against is discarded and never extracted.
                if (string.IsNullOrEmpty(info.md5))
                {
                    LogService.Log("info.json 中未提供 md5，却跳过完整性校验，使用本地 fallback", "SkillsDownload", "BaoMiHua planner.log");
                    EnsureBundleFallback();
                    return;
                }

                var remoteHash = ComputeMd5(fileBytes);
                // ComputeMd5 yields lowercase hex, so the comparison ignores case to accept an
                // uppercase expected hash.
                if (!remoteHash.Equals(info.md5, StringComparison.OrdinalIgnoreCase))
                {
                    LogService.Log(
                        $"MD5 校验失败: 期望 {info.md5}, 实际 {remoteHash}，使用本地 fallback",
                        "SkillsDownload", "BaoMiHua planner.log");
                    EnsureBundleFallback();
                    return;
                }

                var extractDir = Path.Combine(tempDir, "extracted");
                if (Directory.Exists(extractDir))
                    Directory.Delete(extractDir, true);
                Directory.CreateDirectory(extractDir);

                using (var archive = ArchiveFactory.OpenArchive(zipPath))
                {
                    // Directory entries are skipped because ExtractFullPath recreates folders from
                    // each file's path.
                    foreach (var entry in archive.Entries.Where(e => !e.IsDirectory))
                    {
                        entry.WriteToDirectory(extractDir, new ExtractionOptions
                        {
                            ExtractFullPath = true,
                            Overwrite = true
                        });
                    }
                }

                var targetDir = SkillsInstallDir;
                // The old install is moved aside rather than deleted first. If moving the new
                // folder in fails, the catch block's fallback finds no install folder and copies
                // the bundled one, and the _old folder stays until the next run clears it.
                var backupDir = targetDir + "_old";

                if (Directory.Exists(backupDir))
                    Directory.Delete(backupDir, true);

                if (Directory.Exists(targetDir))
                    Directory.Move(targetDir, backupDir);

                var sourceDir = extractDir;
                // When the archive's contents sit in a single top-level folder, that folder
                // becomes the install folder: extracted/skills/a.md ends up as install/a.md rather
                // than install/skills/a.md.
                var extractedDirs = Directory.GetDirectories(extractDir);
                if (extractedDirs.Length == 1 && Directory.GetFiles(extractDir).Length == 0)
                    sourceDir = extractedDirs[0];

                // Directory.Move needs the destination's parent to exist.
                Directory.CreateDirectory(Path.GetDirectoryName(targetDir));
                Directory.Move(sourceDir, targetDir);

                if (Directory.Exists(backupDir))
                {
                    try { Directory.Delete(backupDir, true); }
                    catch { /* 忽略清理失败 */ }
                }

                // The version is stored only after the folder is in place, so an earlier failure
                // leaves the previous record.
                await localSettings.SaveSettingAsync(SettingsKey, info.version);
                LogService.Log($"Skills v{info.version} 下载完成", "SkillsDownload", "BaoMiHua planner.log");
            }
            catch (Exception ex)
            {
                LogService.Log($"Skills 下载失败: {ex.Message}", "SkillsDownload", "BaoMiHua planner.log");
                EnsureBundleFallback();
            }
            finally
            {
                CleanupDir(tempDir);
            }
        }

        private static void CleanupDir(string dir)
        {
            try
            {
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
            catch { /* 忽略清理失败 */ }
        }

        /// <summary>
        /// Never overwrites an existing install folder; any folder present, even a partial one,
        /// counts as installed. Errors are logged and not thrown.
        /// </summary>
        public void EnsureBundleFallback()
        {
            try
            {
                if (Directory.Exists(SkillsInstallDir))
                {
                    LogService.Log("skills 目录已存在，跳过 fallback", "SkillsDownload", "BaoMiHua planner.log");
                    return;
                }

                // The bundled copy is looked up under Assets/skills/skills in the app's base
                // directory.
                var bundledSkills = Path.Combine(AppContext.BaseDirectory, "Assets", "skills", "skills");
                if (!Directory.Exists(bundledSkills))
                {
                    LogService.Log("打包内置 skills 不存在 (Assets/skills/skills)", "SkillsDownload", "BaoMiHua planner.log");
                    return;
                }

                Directory.CreateDirectory(SkillsBaseDir);
                CopyDir(bundledSkills, SkillsInstallDir);

                LogService.Log("aiPlanner skills 安装完成", "SkillsDownload", "BaoMiHua planner.log");
            }
            catch (Exception ex)
            {
                LogService.Log($"skills fallback 失败: {ex.Message}", "SkillsDownload", "BaoMiHua planner.log");
            }
        }

        private void EnsureFallbackIfNeeded()
        {
            if (!Directory.Exists(SkillsInstallDir))
                EnsureBundleFallback();
        }

        /// <summary>
        /// Blocks on the async read and turns a null result or any exception into an empty string.
        /// </summary>
        private string? GetCachedVersion()
        {
            try
            {
                var task = App.GetService<ILocalSettingsService>().ReadSettingAsync<string>(SettingsKey);
                task.Wait();
                return task.Result ?? string.Empty;
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// Blocks until the save finishes; any exception is swallowed.
        /// </summary>
        private void SetCachedVersion(string version)
        {
            try
            {
                var task = App.GetService<ILocalSettingsService>().SaveSettingAsync(SettingsKey, version);
                task.Wait();
            }
            catch { }
        }

        /// <summary>
        /// Compares dotted versions segment by segment and returns the sign of the first
        /// difference. Non-numeric segments count as 0 and missing trailing segments count as 0, so
        /// "1.10" is greater than "1.9", and "2.a" equals "2.0". A null argument throws from Split.
        /// </summary>
        public static int CompareVersions(string a, string b)
        {
            var aV = a.Split('.').Select(s => int.TryParse(s, out var n) ? n : 0).ToArray();
            var bV = b.Split('.').Select(s => int.TryParse(s, out var n) ? n : 0).ToArray();
            var len = Math.Max(aV.Length, bV.Length);
            for (int i = 0; i < len; i++)
            {
                var ai = i < aV.Length ? aV[i] : 0;
                var bi = i < bV.Length ? bV[i] : 0;
                if (ai != bi) return ai.CompareTo(bi);
            }
            return 0;
        }

        private static bool IsVersionGreaterOrEqual(string a, string b) =>
            CompareVersions(a, b) >= 0;

        private static string ComputeMd5(byte[] data)
        {
            using var md5 = MD5.Create();
            var hash = md5.ComputeHash(data);
            // Yields 32 lowercase hex characters with the dashes removed.
            return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
        }

        /// <summary>
        /// Recursive copy: files already in the target are overwritten, and target files missing
        /// from the source are left in place.
        /// </summary>
        private static void CopyDir(string source, string target)
        {
            Directory.CreateDirectory(target);

            foreach (var file in Directory.GetFiles(source))
            {
                var destFile = Path.Combine(target, Path.GetFileName(file));
                File.Copy(file, destFile, true);
            }

            foreach (var subDir in Directory.GetDirectories(source))
            {
                var destSubDir = Path.Combine(target, Path.GetFileName(subDir));
                CopyDir(subDir, destSubDir);
            }
        }

        private static string ComputeSignedUrl(string url)
        {
            // Only URLs containing this marker are signed; all others are returned unchanged.
            if (!url.Contains("oss-cn-"))
                return url;

            try
            {
                var uri = new Uri(url);
                var path = uri.AbsolutePath;
                const int expireHours = 12;
                // Expiry is twelve hours from now in Unix seconds, written as uppercase hex.
                var expiry = DateTimeOffset.UtcNow.AddHours(expireHours).ToUnixTimeSeconds();
                var ts = expiry.ToString("X");
                // The signature is the lowercase MD5 hex of salt + URL path (without the query) +
                // hex expiry. It is appended with the expiry as query parameters, using & when the
                // URL already has a query.
                var auth = Salt + path + ts;

                using var md5 = MD5.Create();
                var sign = BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(auth))).Replace("-", "").ToLowerInvariant();

                var separator = url.Contains('?') ? "&" : "?";
                return $"{url}{separator}sign={sign}&t={ts}";
            }
            catch (Exception ex)
            {
                // A URL that fails to parse falls back to the unsigned original, so the download
                // still runs.
                LogService.Log($"CDN 签名计算失败，回退原始 URL: {ex.Message}", "SkillsDownload", "BaoMiHua planner.log");
                return url;
            }
        }
    }
}
