using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;

using Evtavo.Contracts.Services;
using Evtavo.Helpers;

using Microsoft.UI.Xaml.Media.Imaging;

using Windows.Storage;

namespace Evtavo.Services;

/// <summary>
/// Keeps downloaded images (covers, actor photos, episode stills) as files under the application
/// data folder, one folder per cache type, each file named by the hash of its URL.
/// </summary>
public class ImageCacheService
{
    public enum ImageCacheType
    {
        EmTVFilmCoverImageCache,
        EmActorHeadImageCache,
        EmSeasonEpisodeImageCache,
    }

    private const string PartialFileExtension = ".part";

    private static readonly HttpClient HttpClient = new();

    private readonly string _cacheRoot;

    /// <summary>Downloads in flight, by cache file path, so one URL is fetched once at a time.</summary>
    private readonly ConcurrentDictionary<string, Task<bool>> _downloads = new();

    public ImageCacheService(ILocalSettingsService localSettingsService)
        : this(Path.Combine(Path.GetDirectoryName(localSettingsService.DebugTagFilePath)!, "ImageCache"))
    {
    }

    internal ImageCacheService(string cacheRoot)
    {
        _cacheRoot = cacheRoot;
    }

    /// <summary>The grid items' images are all poster or cover images.</summary>
    public static ImageCacheType ImageFileTypeToImageCacheType(ImageFileSrcType imageFileType) => ImageCacheType.EmTVFilmCoverImageCache;

    public string GetCacheFilePath(string url, ImageCacheType cacheType)
    {
        var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(url)));
        return Path.Combine(_cacheRoot, cacheType.ToString(), hash);
    }

    /// <summary>
    /// Returns the cached file of <paramref name="url"/> when there is one. Otherwise, when
    /// <paramref name="success"/> is set, it downloads the image (with <paramref name="headers"/>),
    /// then calls <paramref name="OnDownloadCompleted_"/> with the file path, or
    /// <paramref name="OnDownloadFailed_"/> when the download fails. With
    /// <paramref name="failure"/> set it waits for the download and returns its path; without it it
    /// returns null at once and the download goes on in the background.
    /// </summary>
    public async Task<string?> GetImageFileAsync(string url, IReadOnlyDictionary<string, string>? headers, ImageCacheType cacheType,
        bool success = true, bool failure = false, Action<string>? OnDownloadCompleted_ = null, Action? OnDownloadFailed_ = null)
    {
        if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
        {
            OnDownloadFailed_?.Invoke();
            return null;
        }

        var path = GetCacheFilePath(url, cacheType);
        if (File.Exists(path))
        {
            return path;
        }

        if (!success)
        {
            return null;
        }

        var download = _downloads.GetOrAdd(path, _ => DownloadAsync(uri, headers, path));
        var completion = download.ContinueWith(t =>
        {
            _downloads.TryRemove(path, out _);
            if (t.Result)
            {
                OnDownloadCompleted_?.Invoke(path);
            }
            else
            {
                OnDownloadFailed_?.Invoke();
            }
            return t.Result;
        }, TaskScheduler.Default);

        if (!failure)
        {
            return null;
        }

        return await completion ? path : null;
    }

    /// <summary>
    /// Writes to a partial file first and renames it when complete, so a cache file is never half
    /// written.
    /// </summary>
    private static async Task<bool> DownloadAsync(Uri uri, IReadOnlyDictionary<string, string>? headers, string path)
    {
        var partialPath = path + PartialFileExtension;
        try
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, uri);
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            using var response = await HttpClient.SendAsync(request);
            if (!response.IsSuccessStatusCode)
            {
                return false;
            }

            var bytes = await response.Content.ReadAsByteArrayAsync();
            if (bytes.Length == 0)
            {
                return false;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            await File.WriteAllBytesAsync(partialPath, bytes);
            File.Move(partialPath, path, true);
            return true;
        }
        catch (Exception)
        {
            try
            {
                File.Delete(partialPath);
            }
            catch (Exception)
            {
            }
            return false;
        }
    }

    /// <summary>
    /// Loads a cached file into a BitmapImage; call it on the UI thread. Returns null when the file
    /// cannot be read.
    /// </summary>
    public async Task<BitmapImage?> LoadBitmapImageFromFileAsync(string filePath)
    {
        try
        {
            var file = await StorageFile.GetFileFromPathAsync(filePath);
            using var stream = await file.OpenReadAsync();
            var bitmapImage = new BitmapImage();
            await bitmapImage.SetSourceAsync(stream);
            return bitmapImage;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Walks the cache folder at start-up and removes what an interrupted run left behind: partial
    /// downloads and empty files. Returns the number of cached images kept.
    /// </summary>
    public Task<int> TraversalCacheDirItemsTask() => Task.Run(() =>
    {
        if (!Directory.Exists(_cacheRoot))
        {
            return 0;
        }

        var kept = 0;
        foreach (var file in new DirectoryInfo(_cacheRoot).EnumerateFiles("*", SearchOption.AllDirectories))
        {
            if (file.Extension == PartialFileExtension || file.Length == 0)
            {
                try
                {
                    file.Delete();
                }
                catch (IOException)
                {
                }
            }
            else
            {
                kept++;
            }
        }
        return kept;
    });
}
