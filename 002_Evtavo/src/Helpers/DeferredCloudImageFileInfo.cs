/*
 * Holds a cloud media item that is resolved for playback later. The constructor wraps the server
 * item id in a base file record marked as Emby and keeps the credentials id, media type and titles
 * beside it. The icon properties are recomputed from Source on every read.
 */
using System;
using Evtavo.Services;

namespace Evtavo.Helpers;

/// <summary>
/// 延迟播放项，用于在播放 Emby （及后续其他云端源）媒体时的占位。
/// </summary>
public sealed class DeferredCloudImageFileInfo : ImageFileInfo
{
    /// <summary>
    /// 云端源类型（Emby / Jellyfin / Fnos / Zspace 等）。
    /// </summary>
    public CloudSourceType Source { get; }

    /// <summary>
    /// 是否在项目名称左侧显示云端源图标（与 <see cref="Source"/> 对应）。
    /// </summary>
    public bool IsShowSourceIcon => CloudSourceIcon.GetIconUri(Source) != null;

    /// <summary>
    /// Null when the source has no icon, in step with IsShowSourceIcon being false.
    /// </summary>
    public System.Uri SourceIconUri => CloudSourceIcon.GetIconUri(Source);

    public string CredentialsId { get; }
    public string ItemId { get; }
    public EmMediaType MediaType { get; }
    public string Subtitle { get; }
    public string PlayerTitle { get; }

    /// <summary>
    /// Whatever Source is, the base record gets source kind EmEmby and drive type Emby, with its id
    /// set to itemId. A null or empty imageUri passes a null image address instead of being parsed.
    /// </summary>
    public DeferredCloudImageFileInfo(
        string imageTitle,
        string imageUri,
        string tmdbId,
        string imageScore,
        string credentialsId,
        string itemId,
        EmMediaType mediaType,
        string subtitle,
        string playerTitle,
        CloudSourceType source = CloudSourceType.Unknown)
        : base(imageTitle,
               string.IsNullOrEmpty(imageUri) ? null : new Uri(imageUri),
               tmdbId,
               ImageFileSrcType.EmEmby,
               new NtHelperRecord.Base_File_Info
               {
                   id = itemId,
                   drive_path_info = new NtHelperRecord.Drive_Path_Info
                   {
                       drive_type = DriveType.Emby
                   }
               })
    {
        CredentialsId = credentialsId;
        ItemId = itemId;
        MediaType = mediaType;
        Subtitle = subtitle ?? string.Empty;
        PlayerTitle = playerTitle ?? string.Empty;
        Source = source;
        // ImageScore goes onto the inherited property after the base constructor has run.
        ImageScore = imageScore; 
    }
}
