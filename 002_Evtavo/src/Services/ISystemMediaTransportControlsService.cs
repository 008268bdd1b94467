using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Media;
using Windows.Media.Playback;
using Windows.Storage.Streams;

namespace Evtavo.Services;

// 系统媒体播放控件接口
public interface ISystemMediaTransportControlsService : IDisposable
{
    // 系统媒体播放控件
    SystemMediaTransportControls TransportControls { get; }

    // 是否启用
    bool IsEnabled { get; }

    // 异步更新系统媒体信息
    Task UpdateDisplayAsync(Uri thumbnailUri, string title);

    // 更新系统媒体信息的进度
    void UpdatePosition(TimeSpan position, TimeSpan duration);

    // 更新系统媒体播放状态
    void UpdateSystemMediaStatus(MediaPlaybackState state);

    // 关闭系统媒体信息
    void CloseSystemMedia();

    // 使能系统
    void Enable();

    // 禁用系统
    void Disable();
}
