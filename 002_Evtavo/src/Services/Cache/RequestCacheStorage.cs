/*
 * Keeps response entries as JSON files, one per cache key, in a folder under local application
 * data, through a single lazily built shared instance. A key becomes a file name by sanitizing it,
 * or by hashing it with MD5 when it is long or mixed-case. Store stamps an expiry before writing,
 * Get drops expired entries as it reads them, RemoveExpired runs once in the background at
 * construction, and TrimIfNeeded deletes least-recently-accessed files down to a byte limit.
 * Store, Get, Remove, RemoveAll, RemoveExpired and TrimIfNeeded do their file work under one lock,
 * and failures are logged and reported as false, null or nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Evtavo.Services.Cache;

public sealed class RequestCacheStorage : IAPICacheable
{
    /// <summary>
    /// The limit is in UTF-8 bytes, not characters, because BuildSafeFileName compares it with a
    /// byte count.
    /// </summary>
    private const int maxCachedKeyLength = 100;
    /// <summary>
    /// 200 × 1024 × 1024 = 209,715,200 bytes, the default ceiling for TrimIfNeeded.
    /// </summary>
    private const long defaultMaxBytes = 200L * 1024L * 1024L;
    /// <summary>
    /// Used when Store is given no expiry date.
    /// </summary>
    private const int defaultExpiryDays = 20;
    
    private readonly string _cacheDirectory;

    /// <summary>
    /// Lazy&lt;T&gt; in its default mode runs the constructor once even under concurrent first
    /// access, so the folder is created and the background sweep started only once.
    /// </summary>
    private static readonly Lazy<RequestCacheStorage> _shared =
        new(() => new RequestCacheStorage());

    public static RequestCacheStorage Shared => _shared.Value;

    /// <summary>
    /// Serializes file access among the methods of the one shared instance.
    /// </summary>
    private readonly object _sync = new();

    private RequestCacheStorage()
    {
        var appData = Environment.GetFolderPath(
            Environment.SpecialFolder.LocalApplicationData);
        _cacheDirectory = Path.Combine(
            appData,
            Resources.StringPool.pS(),
            Resources.StringPool.aaM(),
            Resources.StringPool.aam());

        if (!Directory.Exists(_cacheDirectory))
        {
            Directory.CreateDirectory(_cacheDirectory);
        }

        // 启动时清理过期项
        Task.Run(RemoveExpired);
    }

    /// <summary>
    /// Returns false instead of throwing when building the name, serializing or writing fails; a
    /// null key fails in GetByteCount and lands in the catch.
    /// </summary>
    public bool Store(CachedResponseEntry entry, string key, CacheExpiry expiry)
    {
        try
        {
            var fileName = BuildSafeFileName(key);
            var filePath = GetCacheFilePath(fileName);

            // The entry is changed in place, so the caller's object carries the same expiry that
            // is written to disk.
            entry.ExpiryUtc = expiry?.ExpiryDate ?? DateTime.UtcNow.AddDays(defaultExpiryDays);

            var json = JsonConvert.SerializeObject(entry);

            lock (_sync)
            {
                File.WriteAllText(filePath, json, Encoding.UTF8);
            }

            LogService.Log(Resources.StringPool.aaN() + key, Resources.StringPool.aan(), Resources.StringPool.aaO());
            return true;
        }
        catch (Exception ex)
        {
            LogService.Log(Resources.StringPool.aao() + key + Resources.StringPool.aaP() + ex.Message, Resources.StringPool.aan(), Resources.StringPool.aaO());
            return false;
        }
    }

    /// <summary>
    /// Returns null for a missing file, unreadable JSON, a null entry or an expired one, and never
    /// throws.
    /// </summary>
    public CachedResponseEntry Get(string key)
    {
        try
        {
            var fileName = BuildSafeFileName(key);
            var filePath = GetCacheFilePath(fileName);

            string json;
            lock (_sync)
            {
                if (!File.Exists(filePath))
                    return null;

                json = File.ReadAllText(filePath, Encoding.UTF8);
            }

            var entry = JsonConvert.DeserializeObject<CachedResponseEntry>(json);

            if (entry == null)
                return null;

            if (entry.IsExpired)
            {
                // An expired entry is deleted as soon as it is found, so the next Get finds no
                // file.
                Remove(key);
                return null;
            }

            return entry;
        }
        catch (Exception ex)
        {
            LogService.Log(Resources.StringPool.aap() + key + Resources.StringPool.aaP() + ex.Message, Resources.StringPool.aaQ(), Resources.StringPool.aaO());
            return null;
        }
    }

    public bool Remove(string key)
    {
        // A null or empty key counts as removed, so no file-name work runs on it.
        if (string.IsNullOrEmpty(key))
            return true;
        
        try
        {
            var fileName = BuildSafeFileName(key);
            var filePath = GetCacheFilePath(fileName);

            lock (_sync)
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }

            return true;
        }
        catch (Exception ex)
        {
            LogService.Log(Resources.StringPool.aaq() + key + Resources.StringPool.aaP() + ex.Message, Resources.StringPool.aaR(), Resources.StringPool.aaO());
            return false;
        }
    }

    public void RemoveAll()
    {
        try
        {
            lock (_sync)
            {
                // The folder's names come from the string pool; while the pool answers empty
                // names the folder is LocalApplicationData itself, which is never deleted.
                if (Directory.Exists(_cacheDirectory) && Path.GetRelativePath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), _cacheDirectory) != ".")
                {
                    // Deleting recursively and then recreating leaves an empty folder, so later
                    // Store calls still have somewhere to write.
                    Directory.Delete(_cacheDirectory, true);
                    Directory.CreateDirectory(_cacheDirectory);
                }
            }

            LogService.Log(Resources.StringPool.aar(), Resources.StringPool.aaS(), Resources.StringPool.aaO());
        }
        catch (Exception ex)
        {
            LogService.Log(Resources.StringPool.aas() + ex.Message, Resources.StringPool.aaS(), Resources.StringPool.aaO());
        }
    }
    
    /// <summary>
    /// Besides its run from the constructor, this can be called at any time; it reads and checks
    /// every file that matches the pooled pattern.
    /// </summary>
    public void RemoveExpired()
    {
        try
        {
            lock (_sync)
            {
                if (!Directory.Exists(_cacheDirectory))
                    return;

                var files = Directory.GetFiles(_cacheDirectory, Resources.StringPool.aaT());
                int removed = 0;

                foreach (var file in files)
                {
                    try
                    {
                        var json = File.ReadAllText(file, Encoding.UTF8);
                        var entry = JsonConvert.DeserializeObject<CachedResponseEntry>(json);

                        if (entry == null || entry.IsExpired)
                        {
                            File.Delete(file);
                            removed++;
                        }
                    }
                    catch
                    {
                        // A file that cannot be read or parsed is also deleted and counted; if
                        // that delete throws too, the outer catch ends the whole sweep.
                        File.Delete(file);
                        removed++;
                    }
                }

                if (removed > 0)
                {
                    LogService.Log(Resources.StringPool.aat() + removed + Resources.StringPool.aaU(), Resources.StringPool.aau(), Resources.StringPool.aaO());
                }
            }
        }
        catch (Exception ex)
        {
            LogService.Log(Resources.StringPool.aaV() + ex.Message, Resources.StringPool.aau(), Resources.StringPool.aaO());
        }
    }
    
    /// <summary>
    /// Parameters are ordered by key, and both names and values are URI-escaped, so {b=2, a=1} and
    /// {a=1, b=2} build the same key. The separator placed before them depends on whether the URL
    /// already holds a '?'.
    /// </summary>
    public static string BuildCacheKey(
        string url,
        string httpMethod,
        Dictionary<string, string> queryParams = null)
    {
        // Without parameters, the URL itself is the key.
        if (queryParams == null || queryParams.Count == 0)
            return url;

        var sortedParams = queryParams
            .OrderBy(p => p.Key);

        var paramString = string.Join(Resources.StringPool.QB(), sortedParams
            .Select(p => Uri.EscapeDataString(p.Key) + Resources.StringPool.qk() + Uri.EscapeDataString(p.Value)));

        var separator = url.Contains('?') ? Resources.StringPool.QB() : Resources.StringPool.Qa();

        return url + separator + paramString;
    }
    
    /// <summary>
    /// Keys up to 100 UTF-8 bytes with no uppercase characters keep a readable sanitized name; longer
    /// or mixed-case ones become a 32-character MD5 hex name, which stays within path length limits
    /// and keeps names distinct on case-insensitive file systems.
    /// </summary>
    private static string BuildSafeFileName(string key)
    {
        // Counting bytes means that a 40-character key in a script using three bytes per character
        // (120 bytes) is hashed, even though it is short in characters.
        var byteCount = Encoding.UTF8.GetByteCount(key);

        // A key that passes both tests keeps its text, with only invalid file-name characters
        // replaced by '_'.
        if (byteCount <= maxCachedKeyLength && key == key.ToLowerInvariant())
            return Sanitize(key);

        var hashedKey = Md5(key);
        LogService.Log(Resources.StringPool.aav() + hashedKey + Resources.StringPool.aaW() + key, Resources.StringPool.aaw(), Resources.StringPool.aaO());

        return hashedKey;
    }

    private static string Sanitize(string key)
    {
        var invalidChars = Path.GetInvalidFileNameChars();
        var sb = new StringBuilder(key.Length);

        foreach (var c in key)
        {
            sb.Append(invalidChars.Contains(c) ? '_' : c);
        }

        return sb.ToString();
    }

    private static string Md5(string input)
    {
        using var md5 = MD5.Create();
        var hashBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
        // The 16 MD5 bytes become 32 hex digits, lowercased to match the lowercase-only rule for
        // readable names.
        return Convert.ToHexString(hashBytes).ToLowerInvariant();
    }
    
    private string GetCacheFilePath(string fileName)
    {
        return Path.Combine(_cacheDirectory, fileName + Resources.StringPool.sx());
    }
    
    /// <summary>
    /// Sums every file in the folder, with no pattern filter and without the lock, and returns 0 if
    /// listing the files or reading their sizes fails.
    /// </summary>
    public long GetTotalCacheSize()
    {
        try
        {
            if (!Directory.Exists(_cacheDirectory))
                return 0;

            return Directory.GetFiles(_cacheDirectory)
                .Sum(f => new FileInfo(f).Length);
        }
        catch
        {
            return 0;
        }
    }
    
    public void TrimIfNeeded(long maxBytes = defaultMaxBytes)
    {
        try
        {
            lock (_sync)
            {
                if (!Directory.Exists(_cacheDirectory))
                    return;

                // Files are ordered by last access time, oldest first, so the least recently
                // accessed are deleted first.
                var files = new DirectoryInfo(_cacheDirectory)
                    .GetFiles(Resources.StringPool.aaT())
                    .OrderBy(f => f.LastAccessTimeUtc)
                    .ToList();

                long totalSize = files.Sum(f => f.Length);
                int removed = 0;

                // For example, with 250 MiB in total and a 200 MiB limit, files are removed from
                // the front until the remaining sum is at or below 200 MiB or none are left.
                while (totalSize > maxBytes && files.Count > 0)
                {
                    var oldest = files[0];
                    totalSize -= oldest.Length;
                    oldest.Delete();
                    files.RemoveAt(0);
                    removed++;
                }

                if (removed > 0)
                {
                    LogService.Log(Resources.StringPool.aaX() + removed + Resources.StringPool.aax() + totalSize,
                        Resources.StringPool.aaY(), Resources.StringPool.aaO());
                }
            }
        }
        catch (Exception ex)
        {
            LogService.Log(Resources.StringPool.aay() + ex.Message, Resources.StringPool.aaY(), Resources.StringPool.aaO());
        }
    }
}
