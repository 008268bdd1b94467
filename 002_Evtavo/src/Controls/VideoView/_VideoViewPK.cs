using CommunityToolkit.Mvvm.Messaging;
using LibVLCSharp.Platforms.Windows;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Playback;
using Microsoft.UI.Xaml;

namespace Evtavo.Controls.VideoView;

/// <summary>
/// The video view of the player element: hands the player (the native player kit, or LibVLC's
/// MediaVLCPlayer) the window to draw into, and the kit the view's size in pixels.
/// </summary>
public sealed class _VideoViewPK : _VideoView
{
    private IMediaPlayer? _mediaPlayer;

    /// <summary>Raised when the player cannot take the view's surface.</summary>
    public event EventHandler<Exception>? SwapChainCreationFailed;

    public _VideoViewPK()
    {
        SizeChanged += (_, _) => UpdateViewSize();
        Initialized += (_, _) => Attach();
        // While loaded, the view draws the player that the element's media manager announces, so
        // a player created again (a retry, or the switch to LibVLC) is drawn too.
        Loaded += (_, _) => WeakReferenceMessenger.Default.Register<_VideoViewPK, VLCMediaPlayerChangedMessage>(this, (view, message) => view.MediaPlayer = message.Value);
        Unloaded += (_, _) => WeakReferenceMessenger.Default.Unregister<VLCMediaPlayerChangedMessage>(this);
    }

    public IMediaPlayer? MediaPlayer
    {
        get => _mediaPlayer;
        set
        {
            if (ReferenceEquals(_mediaPlayer, value))
            {
                return;
            }
            try
            {
                (_mediaPlayer as MediaPlayerKitPlayer)?.DetachSurface();
                if (_mediaPlayer is MediaVLCPlayer libVlcPlayer)
                {
                    libVlcPlayer.MediaPlayer.Hwnd = IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                SwapChainCreationFailed?.Invoke(this, ex);
            }
            _mediaPlayer = value;
            Attach();
        }
    }

    private void Attach()
    {
        if (_mediaPlayer is null || !IsLoaded)
        {
            return;
        }
        try
        {
            var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(WindowHelper.GetWindowForElement(this));
            if (_mediaPlayer is MediaVLCPlayer libVlcPlayer)
            {
                libVlcPlayer.MediaPlayer.Hwnd = hwnd;
                return;
            }
            ((MediaPlayerKitPlayer)_mediaPlayer).SetOverlayHandle(hwnd);
            UpdateViewSize();
        }
        catch (Exception ex)
        {
            SwapChainCreationFailed?.Invoke(this, ex);
        }
    }

    private void UpdateViewSize()
    {
        if (_mediaPlayer is not MediaPlayerKitPlayer kitPlayer || XamlRoot is null)
        {
            return;
        }
        var scale = XamlRoot.RasterizationScale;
        kitPlayer.SetViewSize((int)(ActualWidth * scale), (int)(ActualHeight * scale));
    }
}
