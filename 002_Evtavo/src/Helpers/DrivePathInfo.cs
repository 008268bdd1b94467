using System.Text.Json;

namespace Evtavo.Helpers;

/// <summary>
/// 编辑云盘路径的记录
/// </summary>
/// <param name="driveType"></param>
/// <param name="driveUserId"></param>
/// <param name="filePath"></param>
/// <param name="fileId"></param>
/// <param name="driveId"></param>
/// <param name="parentFileId"></param>
/// <param name="md5"></param>
/// <param name="deviceId"></param>
public record DrivePathInfo(
    string driveType,string driveUserId, string filePath,
    string fileId,string driveId, string parentFileId,
    string md5,string deviceId);
