using System.Text;

using Evtavo.Core.Contracts.Services;

using Newtonsoft.Json;

namespace Evtavo.Core.Services;

public class FileService : IFileService
{
    /// <summary>
    /// A missing or unreadable file (not JSON of T, or not accessible) gives default, which
    /// LocalSettingsService takes as an empty store.
    /// </summary>
    public T Read<T>(string folderPath, string fileName)
    {
        var path = Path.Combine(folderPath, fileName);
        try
        {
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path))! : default!;
        }
        catch (Exception e) when (e is JsonException or IOException or UnauthorizedAccessException)
        {
            return default!;
        }
    }

    public async Task<T> ReadAsync<T>(string folderPath, string fileName)
    {
        var path = Path.Combine(folderPath, fileName);
        return File.Exists(path) ? JsonConvert.DeserializeObject<T>(await File.ReadAllTextAsync(path))! : default!;
    }

    /// <summary>
    /// The content is serialized and written while its lock is held, the lock its owner takes to
    /// change it (LocalSettingsService locks its dictionary), so a write never sees the content
    /// half changed and the file always ends with the newest state.
    /// </summary>
    public void Save<T>(string folderPath, string fileName, T content)
    {
        Directory.CreateDirectory(folderPath);
        lock ((object?)content ?? this)
        {
            File.WriteAllText(Path.Combine(folderPath, fileName), JsonConvert.SerializeObject(content), Encoding.UTF8);
        }
    }

    public Task SaveAsync<T>(string folderPath, string fileName, T content) => Task.Run(() => Save(folderPath, fileName, content));
}
