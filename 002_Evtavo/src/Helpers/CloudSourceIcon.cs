/*
 * Maps a cloud source type to the packaged icon address shown beside item names, or to null for a
 * type with no icon.
 */
using System;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Evtavo.Helpers;

public static class CloudSourceIcon
{
    /// <summary>
    /// 把云端源类型映射到对应的图标资源。
    /// </summary>
    public static Uri? GetIconUri(CloudSourceType source)
    {
        // Unknown and any unlisted value fall to null; each call builds a new Uri.
        Uri? uri = source switch
        {
            CloudSourceType.Emby => new Uri(AppResourceUris.EmbyIcon),
            CloudSourceType.Jellyfin => new Uri(AppResourceUris.JellyfinIcon),
            CloudSourceType.Fnos => new Uri(AppResourceUris.FnosIcon),
            CloudSourceType.Zspace => new Uri(AppResourceUris.ZspaceIcon),
            _ => null
        };
        return uri;
    }

}
