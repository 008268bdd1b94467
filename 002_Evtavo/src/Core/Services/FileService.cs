using System.Text;

using Evtavo.Core.Contracts.Services;

using Newtonsoft.Json;

namespace Evtavo.Core.Services;

public class FileService : IFileService
{
    public T Read<T>(string folderPath, string fileName)
    {
        var path = Path.Combine(folderPath, fileName);
        return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path))! : default!;
    }

    public async Task<T> ReadAsync<T>(string folderPath, string fileName)
    {
        var path = Path.Combine(folderPath, fileName);
        return File.Exists(path) ? JsonConvert.DeserializeObject<T>(await File.ReadAllTextAsync(path))! : default!;
    }

    public void Save<T>(string folderPath, string fileName, T content)
    {
        Directory.CreateDirectory(folderPath);
        File.WriteAllText(Path.Combine(folderPath, fileName), JsonConvert.SerializeObject(content), Encoding.UTF8);
    }

    public async Task SaveAsync<T>(string folderPath, string fileName, T content)
    {
        Directory.CreateDirectory(folderPath);
        await File.WriteAllTextAsync(Path.Combine(folderPath, fileName), JsonConvert.SerializeObject(content), Encoding.UTF8);
    }
}
