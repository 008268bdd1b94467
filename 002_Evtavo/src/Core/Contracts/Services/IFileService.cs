namespace Evtavo.Core.Contracts.Services;

/// <summary>
/// Reads and writes objects as JSON files in a folder.
/// </summary>
public interface IFileService
{
    /// <summary>
    /// Returns default when the file does not exist.
    /// </summary>
    T Read<T>(string folderPath, string fileName);

    Task<T> ReadAsync<T>(string folderPath, string fileName);

    /// <summary>
    /// Creates the folder when it is missing and replaces any existing file.
    /// </summary>
    void Save<T>(string folderPath, string fileName, T content);

    Task SaveAsync<T>(string folderPath, string fileName, T content);
}
