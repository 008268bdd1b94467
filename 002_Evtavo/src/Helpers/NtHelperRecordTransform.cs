/*
 * Copies file entries from four different response record types into one shared BaseFileInfo
 * shape, so later code can handle home page, album, movie detail and recent playing files alike.
 * Each overload first replaces a null file or a null drive_path_info with a default instance. It
 * then copies the eight path fields into a DrivePathInfo and passes id, watched time, size,
 * resolution and total time to the BaseFileInfo constructor. The overloads differ only in the
 * nested record type they accept, so a field added to one mapping must be mirrored in all four.
 */
namespace Evtavo.Helpers;

/// <summary>
///  用于将子filmly和iMedia作用域内的record类型进行转换
///  疑问：
///     为什么filmly不直接将iMedia的record类型作为引用，然后直接调用呢？
///     因为使用--run运行的时候，引用的暴露，是会连带危及iMedia的安全性的。
/// </summary>
/// NtHelperRecord 是iMedia的NtHelper类
public  class NtHelperRecordTransform
{
    /// <summary>
    /// 将首页影片的返回数据类型 转换为  Filmly作用域内的数据类型
    /// </summary>
    /// <param name="file"></param>
    /// <returns></returns>
    public static BaseFileInfo TransformToBaseFileInfo(NtHelperRecord.Evtavo_HomePage_RES.File file)
    {
        // A null file becomes a new empty instance, so the method never returns null and the
        // result carries whatever defaults that type gives its members.
        file ??= new  NtHelperRecord.Evtavo_HomePage_RES.File();
        // Because ??= assigns through the argument, a null drive_path_info is replaced with a
        // default one inside the caller's own object, so the input is changed and not only read.
        file.drive_path_info ??= new NtHelperRecord.Evtavo_HomePage_RES.Drive_path_info();

        // Arguments are positional: watched_duration comes before size here, which differs from
        // the property order in BaseFileInfo, so this order must track the constructor signature.
        return new BaseFileInfo(
            file.id,
            new DrivePathInfo(
                driveType: file.drive_path_info.drive_type,
                driveUserId: file.drive_path_info.drive_user_id,
                filePath: file.drive_path_info.file_path,
                fileId: file.drive_path_info.file_id,
                driveId: file.drive_path_info.drive_id,
                parentFileId: file.drive_path_info.parent_file_id,
                md5: file.drive_path_info.md5,
                deviceId: file.drive_path_info.device_id),
            file.watched_duration,
            file.size,
            file.resolution_width,
            file.resolution_height,
            file.total_duration);
    }

    /// <summary>
    /// Same mapping as the home page overload, applied to album entries, with the same null
    /// handling and argument order.
    /// </summary>
    public static BaseFileInfo TransformToBaseFileInfo(NtHelperRecord.Albums_RES.File file)
    {
        file ??= new NtHelperRecord.Albums_RES.File();
        file.drive_path_info ??= new NtHelperRecord.Albums_RES.Drive_path_info();

        return new BaseFileInfo(
            file.id,
            new DrivePathInfo(
                driveType: file.drive_path_info.drive_type,
                driveUserId: file.drive_path_info.drive_user_id,
                filePath: file.drive_path_info.file_path,
                fileId: file.drive_path_info.file_id,
                driveId: file.drive_path_info.drive_id,
                parentFileId: file.drive_path_info.parent_file_id,
                md5: file.drive_path_info.md5,
                deviceId: file.drive_path_info.device_id),
            file.watched_duration,
            file.size,
            file.resolution_width,
            file.resolution_height,
            file.total_duration);
    }

    /// <summary>
    /// Movie detail variant; its nested type is named Files, but only one entry is converted per
    /// call.
    /// </summary>
    public static BaseFileInfo TransformToBaseFileInfo(NtHelperRecord.Movies_Detail_RES.Files file)
    {
        file ??= new NtHelperRecord.Movies_Detail_RES.Files();
        file.drive_path_info ??= new NtHelperRecord.Movies_Detail_RES.Drive_path_info();

        return new BaseFileInfo(
            file.id,
            new DrivePathInfo(
                driveType: file.drive_path_info.drive_type,
                driveUserId: file.drive_path_info.drive_user_id,
                filePath: file.drive_path_info.file_path,
                fileId: file.drive_path_info.file_id,
                driveId: file.drive_path_info.drive_id,
                parentFileId: file.drive_path_info.parent_file_id,
                md5: file.drive_path_info.md5,
                deviceId: file.drive_path_info.device_id),
            file.watched_duration,
            file.size,
            file.resolution_width,
            file.resolution_height,
            file.total_duration);
    }

    /// <summary>
    /// Recent playing variant, identical in every step to the other overloads.
    /// </summary>
    public static BaseFileInfo TransformToBaseFileInfo(NtHelperRecord.Recent_Playing_RES.Files file)
    {
        file ??= new NtHelperRecord.Recent_Playing_RES.Files();
        file.drive_path_info ??= new NtHelperRecord.Recent_Playing_RES.Drive_path_info();

        return new BaseFileInfo(
            file.id,
            new DrivePathInfo(
                driveType: file.drive_path_info.drive_type,
                driveUserId: file.drive_path_info.drive_user_id,
                filePath: file.drive_path_info.file_path,
                fileId: file.drive_path_info.file_id,
                driveId: file.drive_path_info.drive_id,
                parentFileId: file.drive_path_info.parent_file_id,
                md5: file.drive_path_info.md5,
                deviceId: file.drive_path_info.device_id),
            file.watched_duration,
            file.size,
            file.resolution_width,
            file.resolution_height,
            file.total_duration);
    }
}

/// <summary>
/// Common file shape that the converters above produce; every property is settable, so a consumer
/// can change values after construction.
/// </summary>
public class BaseFileInfo
{
    /// <summary>
    /// Takes watchedDuration before size, and the resolution pair before totalDuration; the body
    /// only stores values and checks none of them.
    /// </summary>
    public BaseFileInfo(
        string id,
        DrivePathInfo drivePathInfo,
        uint watchedDuration,
        ulong size,
        uint resolutionWidth,
        uint resolutionHeight,
        uint totalDuration)
    {
        this.id = id;
        this.drivePathInfo = drivePathInfo;
        this.size = size;
        this.resolutionWidth = resolutionWidth;
        this.resolutionHeight = resolutionHeight;
        this.watchedDuration = watchedDuration;
        this.totalDuration = totalDuration;
    }

    /// <summary>
    /// 视频文件在 Ntfilm 的唯一标识
    /// </summary>
    public string id { get; set; }


    /// <summary>
    /// 网盘的路径信息࿰
    /// </summary>
    public DrivePathInfo drivePathInfo { get; set; }


    /// <summary>
    /// 已观看时长࿰（单位 s)
    /// </summary>
    public uint watchedDuration { get; set; }

    /// <summary>
    /// 影片总时长
    /// </summary>
    public uint totalDuration { get; set; }

    /// <summary>
    /// 文件大小࿰（单位: byte)
    /// </summary>
    public ulong size { get; set; }

    /// <summary>
    /// 视频宽度࿰
    /// </summary>
    public uint resolutionWidth { get; set; }

    /// <summary>
    /// 视频高度࿰
    /// </summary>
    public uint resolutionHeight { get; set; }
}
