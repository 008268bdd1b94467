/*
 * Links a downloaded skills folder into the skills directories of AI agents, so that each agent
 * sees the same files without copying them. Every install path tries an NTFS junction first, built
 * by hand as a reparse buffer and applied with DeviceIoControl, then falls back to a directory
 * symbolic link. The batch install and uninstall share a JSON cache of agent directories relative
 * to the user profile: a non-empty list given to InstallAsync is saved, and a later call given
 * none reuses it. Removal deletes only entries that are reparse points, so real directories are
 * left in place.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text.Json;
using Microsoft.Win32.SafeHandles;

namespace Evtavo.Services;

public class AISkillInstallerService
{
    /// <summary>
    /// Name of the link entry created inside each skills directory; every install, check and
    /// removal path builds its target from this.
    /// </summary>
    private const string SkillName = "zenvalor-baomihua-player";
    private const string CachedAgentsFileName = "cached_agents.json";

    // NTFS Reparse Point constants
    private const uint GENERIC_WRITE = 0x40000000;
    /// <summary>
    /// Combined in OpenForWrite: backup semantics lets CreateFileW return a handle to a directory,
    /// and open-reparse-point opens the entry itself instead of following it.
    /// </summary>
    private const uint FILE_FLAG_BACKUP_SEMANTICS = 33554432; // 0x02000000
    private const uint FILE_FLAG_OPEN_REPARSE_POINT = 2097152; // 0x00200000
    private const uint FSCTL_SET_REPARSE_POINT = 589988; // 0x000900A4
    private const uint OPEN_EXISTING = 3;

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern SafeFileHandle CreateFileW(
        string lpFileName,
        uint dwDesiredAccess,
        uint dwShareMode,
        IntPtr lpSecurityAttributes,
        uint dwCreationDisposition,
        uint dwFlagsAndAttributes,
        IntPtr hTemplateFile);

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool DeviceIoControl(
        SafeFileHandle hDevice,
        uint dwIoControlCode,
        byte[]? lpInBuffer,
        int nInBufferSize,
        IntPtr lpOutBuffer,
        int nOutBufferSize,
        out int lpBytesReturned,
        IntPtr lpOverlapped);

    // ==========================================================================
    // Multi-agent batch operations
    // ==========================================================================

    /// <summary>
    /// Install skill to all configured AI agent directories.
    /// Tries NTFS Junction first, falls back to symlink.
    /// </summary>
    public async Task InstallAsync(IList<string>? agentDirs)
    {
        try
        {
            // Copied to a list so the fallback below can replace it and the count can be checked
            // uniformly.
            var dirs = agentDirs?.ToList();
            // A null or empty argument falls back to the cache, and a non-empty one overwrites the
            // cache, so the last explicit list is what later empty calls reuse.
            if (dirs == null || dirs.Count == 0)
            {
                var loadedAgentDirs = LoadCachedAgentDirs();
                dirs = loadedAgentDirs?.ToList();
            }
            else
            {
                SaveCachedAgentDirs(dirs);
            }

            // Still empty when no cache file exists, the cache fails to parse, or it holds an
            // empty array.
            if (dirs == null || dirs.Count == 0)
            {
                LogService.Log(" No agent directories available, skipping install");
                return;
            }

            var skillsSource = AISkillsDownloadService.SkillsInstallDir;
            if (!Directory.Exists(skillsSource))
            {
                LogService.Log(" Skills directory does not exist, skipping install");
                return;
            }

            var userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

            // Each entry is relative to the user profile; if an entry is itself rooted,
            // Path.Combine uses it as-is.
            foreach (var relDir in dirs!)
            {
                if (string.IsNullOrEmpty(relDir)) continue;

                try
                {
                    var agentRoot = Path.Combine(userProfile, relDir);
                    // Agents whose root folder is absent are skipped rather than created, so only
                    // installed agents get a link.
                    if (!Directory.Exists(agentRoot))
                        continue;

                    var agentSkillsDir = Path.Combine(agentRoot, "skills");
                    Directory.CreateDirectory(agentSkillsDir);

                    var targetPath = Path.Combine(agentSkillsDir, SkillName);

                    // Skip if already installed
                    if (Directory.Exists(targetPath) || File.Exists(targetPath))
                    {
                        LogService.Log($" \"{relDir}\" already has skill installed at {targetPath}");
                        continue;
                    }

                    bool success = TryCreateJunction(targetPath, skillsSource);
                    if (!success)
                    {
                        success = TryCreateSymbolicLinkDirect(targetPath, skillsSource);
                    }

                    if (success)
                        LogService.Log($" Installed skill for \"{relDir}\" at {targetPath}");
                    else
                        LogService.Log($" Failed to install skill for \"{relDir}\" at {targetPath}");
                }
                catch (Exception ex)
                {
                    LogService.Log($" Exception installing for \"{relDir}\": {ex.Message}");
                }
            }
        }
        catch (Exception ex)
        {
            LogService.Log($" Error in InstallAsync: {ex.Message}");
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Uninstall skill from all previously configured agent directories.
    /// </summary>
    public async Task UninstallAllAsync(IList<string>? agentDirs, IList<string>? customDirs)
    {
        try
        {
            // Unlike InstallAsync, a non-empty list here is not written back to the cache.
            if (agentDirs == null || agentDirs.Count == 0)
                agentDirs = LoadCachedAgentDirs();

            var userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

            if (agentDirs != null)
            {
                foreach (var relDir in agentDirs)
                {
                    if (string.IsNullOrEmpty(relDir)) continue;
                    // Rebuilds the same profile/relDir/skills/SkillName path that InstallAsync
                    // creates.
                    var path = Path.Combine(userProfile, relDir, "skills", SkillName);
                    RemovePath(path);
                }
            }

            // Remove custom directory installs too
            if (customDirs != null)
            {
                foreach (var dir in customDirs)
                {
                    if (string.IsNullOrEmpty(dir)) continue;
                    // Custom directories are used directly as the skills folder, matching the
                    // layout InstallToDirectory creates.
                    var path = Path.Combine(dir, SkillName);
                    RemovePath(path);
                }
            }
        }
        catch (Exception ex)
        {
            LogService.Log($" Error in UninstallAllAsync: {ex.Message}");
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Remove a junction or symlink entry.
    /// </summary>
    private static void RemovePath(string path)
    {
        try
        {
            if (!Directory.Exists(path) && !File.Exists(path))
                return;

            var info = new DirectoryInfo(path);
            // Only reparse points are deleted; a plain file at the path gives DirectoryInfo.Exists
            // false, so nothing is removed or logged.
            if (info.Exists && (info.Attributes & FileAttributes.ReparsePoint) != 0)
            {
                // Non-recursive delete of a link entry removes only the link, leaving the shared
                // skills source intact.
                info.Delete(false);
                LogService.Log($" Removed reparse point: {path}");
            }
            else if (info.Exists)
            {
                // Regular directory — don't blindly delete
                LogService.Log($" Path exists but is not a junction/symlink, skipping removal: {path}");
            }
        }
        catch (Exception ex)
        {
            LogService.Log($" Error removing path {path}: {ex.Message}");
        }
    }

    // ==========================================================================
    // Cached agent dirs
    // ==========================================================================

    private static string GetCachedAgentsFilePath()
    {
        var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        // Cache lives under LocalApplicationData/Evtavo/cache, so it is per user and survives
        // between runs.
        return Path.Combine(localAppData, "Evtavo", "cache", CachedAgentsFileName);
    }

    private void SaveCachedAgentDirs(IList<string> dirs)
    {
        try
        {
            var path = GetCachedAgentsFilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            var json = JsonSerializer.Serialize(dirs);
            File.WriteAllText(path, json);
        }
        catch (Exception ex)
        {
            LogService.Log($" Failed to cache agent dirs: {ex.Message}");
        }
    }

    private IList<string>? LoadCachedAgentDirs()
    {
        try
        {
            var path = GetCachedAgentsFilePath();
            if (!File.Exists(path)) return null;
            var json = File.ReadAllText(path);
            // Yields null for a JSON literal null, which callers treat the same as a missing
            // cache.
            return JsonSerializer.Deserialize<List<string>>(json);
        }
        catch (Exception ex)
        {
            LogService.Log($" Failed to load cached agent dirs: {ex.Message}");
            return null;
        }
    }

    // ==========================================================================
    // NTFS Junction creation (DeviceIoControl with FSCTL_SET_REPARSE_POINT)
    // ==========================================================================

    private static SafeFileHandle OpenForWrite(string path)
    {
        // Share mode 0 asks for exclusive access, and OPEN_EXISTING means the directory must
        // already exist, which TryCreateJunction ensures first.
        return CreateFileW(
            path,
            GENERIC_WRITE,
            0,
            IntPtr.Zero,
            OPEN_EXISTING,
            FILE_FLAG_BACKUP_SEMANTICS | FILE_FLAG_OPEN_REPARSE_POINT,
            IntPtr.Zero);
    }

    /// <summary>
    /// Create a directory junction (mount point) using DeviceIoControl.
    /// Works for directories. Fails for files.
    /// </summary>
    private static bool TryCreateJunction(string junctionPath, string targetPath)
    {
        try
        {
            // The junction is set on an empty directory that is created here and removed again on
            // every failure path.
            Directory.CreateDirectory(junctionPath);

            using var junctionHandle = OpenForWrite(junctionPath);

            // An invalid handle means the directory could not be opened; deleting it keeps the
            // install checks from later seeing a stray empty folder.
            if (junctionHandle.IsInvalid)
            {
                Directory.Delete(junctionPath);
                return false;
            }

            // The substitute name carries the NT path prefix that the file system follows, while
            // the print name is the plain path shown to users.
            var substituteName = @"\??\" + targetPath;
            var printName = targetPath;

            var substituteBytes = System.Text.Encoding.Unicode.GetBytes(substituteName);
            var printBytes = System.Text.Encoding.Unicode.GetBytes(printName);

            // Mount point buffer structure:
            // ReparseTag(4) + ReparseDataLength(2) + Reserved1(2) +
            // SubstituteNameOffset(2) + SubstituteNameLength(2) +
            // PrintNameOffset(2) + PrintNameLength(2) +
            // PathBuffer(SubstituteName + null + PrintName + null)
            var reparseDataLength =
                8 + substituteBytes.Length + 2 + printBytes.Length + 2;

            var buffer = new byte[8 + reparseDataLength];
            // Header: reparse tag at 0, data length at 4, reserved zero at 6; all fields are
            // little-endian as BitConverter writes them on Windows.
            BitConverter.GetBytes(unchecked((int)0xA0000003)).CopyTo(buffer, 0);
            BitConverter.GetBytes((ushort)reparseDataLength).CopyTo(buffer, 4);
            BitConverter.GetBytes((ushort)0).CopyTo(buffer, 6);
            // Offsets are relative to the path buffer, so the substitute name starts at 0.
            BitConverter.GetBytes((ushort)0).CopyTo(buffer, 8);
            BitConverter.GetBytes((ushort)substituteBytes.Length).CopyTo(buffer, 10);
            // Print name offset skips the substitute name and its 2-byte null, e.g. 16 + 2 = 18
            // for the example above.
            BitConverter.GetBytes((ushort)(substituteBytes.Length + 2)).CopyTo(buffer, 12);
            BitConverter.GetBytes((ushort)printBytes.Length).CopyTo(buffer, 14);

            // Path buffer starts at byte 16; the null terminators need no writes because a new
            // byte array is zero-filled.
            substituteBytes.CopyTo(buffer, 16);
            // printNameOffset = 8 + 8 + sub.Length + 2 = 18 + sub.Length
            printBytes.CopyTo(buffer, 8 + 8 + substituteBytes.Length + 2);

            // Only an input buffer is passed; on failure the empty directory is removed so the
            // symlink fallback can create the link at the same path.
            if (!DeviceIoControl(
                junctionHandle,
                FSCTL_SET_REPARSE_POINT,
                buffer,
                buffer.Length,
                IntPtr.Zero,
                0,
                out _,
                IntPtr.Zero))
            {
                Directory.Delete(junctionPath);
                return false;
            }

            return true;
        }
        catch (Exception ex)
        {
            LogService.Log($" Error creating junction: {ex.Message}");
            // Best-effort cleanup; a failure here is ignored so the method still reports false.
            try { if (Directory.Exists(junctionPath)) Directory.Delete(junctionPath); } catch { }
            return false;
        }
    }

    private static bool TryCreateSymbolicLinkDirect(string linkPath, string targetPath)
    {
        try
        {
            Directory.CreateSymbolicLink(linkPath, targetPath);
            // Success is judged by the link now resolving as an existing directory, not merely by
            // the call not throwing.
            return Directory.Exists(linkPath);
        }
        catch (Exception ex)
        {
            LogService.Log($" Error creating symlink: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Takes the full skills directory rather than a profile-relative agent folder, and reports the
    /// result instead of only logging it.
    /// </summary>
    public bool InstallForAgent(string skillsDir)
    {
        var skillsSource = AISkillsDownloadService.SkillsInstallDir;
        if (!Directory.Exists(skillsSource))
        {
            try
            {
                // Tries to restore a bundled copy of the skills before giving up; the source is
                // checked again afterwards either way.
                App.GetService<AISkillsDownloadService>().EnsureBundleFallback();
            }
            catch (Exception ex)
            {
                LogService.Log($" Failed to ensure bundled skills: {ex.Message}");
            }
            if (!Directory.Exists(skillsSource))
            {
                LogService.Log($" Skills source directory does not exist: {skillsSource}");
                return false;
            }
        }
        try
        {
            Directory.CreateDirectory(skillsDir);
            var targetPath = Path.Combine(skillsDir, SkillName);
            // An existing reparse point at the target counts as already configured and returns
            // true.
            if (IsConfiguredForAgent(skillsDir))
            {
                LogService.Log($" Already configured (install.json present), skipping: {targetPath}");
                return true;
            }
            // An empty leftover folder is removed so the link can be created; a non-empty real
            // folder is never overwritten.
            if (Directory.Exists(targetPath))
            {
                try
                {
                    var info = new DirectoryInfo(targetPath);
                    if (!info.EnumerateFileSystemInfos().Any())
                    {
                        info.Delete(false);
                        LogService.Log($" Removed leftover empty skill dir: {targetPath}");
                    }
                    else
                    {
                        LogService.Log($" Target exists but incomplete (no install.json), refusing to overwrite: {targetPath}");
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    LogService.Log($" Failed to clean leftover dir {targetPath}: {ex.Message}");
                    return false;
                }
            }
            var success = TryCreateJunction(targetPath, skillsSource);
            if (!success)
                success = TryCreateSymbolicLinkDirect(targetPath, skillsSource);
            LogService.Log(success ? $" Installed skill at {targetPath}" : $" Failed to install skill at {targetPath}");
            return success;
        }
        catch (Exception ex)
        {
            LogService.Log($" InstallForAgent exception: {ex.Message}");
            return false;
        }
    }

    public bool UninstallForAgent(string skillsDir)
    {
        try
        {
            var targetPath = Path.Combine(skillsDir, SkillName);
            // Nothing to remove is reported as success.
            if (!Directory.Exists(targetPath) && !File.Exists(targetPath))
                return true;
            RemovePath(targetPath);
            // The result only reflects whether a directory remains; RemovePath logs rather than
            // throws, so a skipped real folder shows up as false here.
            return !Directory.Exists(targetPath);
        }
        catch (Exception ex)
        {
            LogService.Log($" UninstallForAgent exception: {ex.Message}");
            return false;
        }
    }

    public bool IsConfiguredForAgent(string skillsDir)
    {
        try
        {
            var targetPath = Path.Combine(skillsDir, SkillName);
            if (!Directory.Exists(targetPath))
                return false;

            var info = new DirectoryInfo(targetPath);
            // True only for a reparse point, so a real folder with the same name is not treated as
            // configured.
            return info.Exists && (info.Attributes & FileAttributes.ReparsePoint) != 0;
        }
        catch
        {
            return false;
        }
    }

    // ==========================================================================
    // Custom directory installation
    // ==========================================================================

    /// <summary>
    /// Install skill to a custom target directory using NTFS Junction.
    /// </summary>
    public bool InstallToDirectory(string targetSkillsDir)
    {
        var skillsSource = AISkillsDownloadService.SkillsInstallDir;

        // Unlike InstallForAgent, no bundled fallback is attempted when the source is missing.
        if (!Directory.Exists(skillsSource))
        {
            LogService.Log(" Skills source directory does not exist");
            return false;
        }

        try
        {
            Directory.CreateDirectory(targetSkillsDir);
            var targetPath = Path.Combine(targetSkillsDir, SkillName);

            // Any existing entry returns true here, including a real folder or file that is not a
            // link.
            if (Directory.Exists(targetPath) || File.Exists(targetPath))
            {
                LogService.Log($" Skill already exists at {targetPath}");
                return true;
            }

            bool success = TryCreateJunction(targetPath, skillsSource);
            if (!success)
            {
                success = TryCreateSymbolicLinkDirect(targetPath, skillsSource);
            }

            LogService.Log(success ? $" Installed to custom dir {targetPath}" : $" Failed to install to custom dir {targetPath}");
            return success;
        }
        catch (Exception ex)
        {
            LogService.Log($" Error in InstallToDirectory: {ex.Message}");
            return false;
        }
    }
}
