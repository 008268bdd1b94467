using LibVLCSharp.Platforms.Windows;
using Evtavo.Helpers;
using Evtavo.Playback;
using Microsoft.UI.Xaml;

namespace Evtavo.Controls.VideoView;

/// <summary>
/// The video view of the native player kit: hands the player the window to draw into and the
/// view's size in pixels.
/// </summary>
public sealed class _VideoViewPK : _VideoView
{
    private MediaPlayerKitPlayer? _mediaPlayer;

    /// <summary>Raised when the player cannot take the view's surface.</summary>
    public event EventHandler<Exception>? SwapChainCreationFailed;

    public _VideoViewPK()
    {
        SizeChanged += (_, _) => UpdateViewSize();
        Initialized += (_, _) => Attach();
    }

    public MediaPlayerKitPlayer? MediaPlayer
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
                _mediaPlayer?.DetachSurface();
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
            var window = WindowHelper.GetWindowForElement(this);
            _mediaPlayer.SetOverlayHandle(WinRT.Interop.WindowNative.GetWindowHandle(window));
            UpdateViewSize();
        }
        catch (Exception ex)
        {
            SwapChainCreationFailed?.Invoke(this, ex);
        }
    }

    private void UpdateViewSize()
    {
        if (_mediaPlayer is null || XamlRoot is null)
        {
            return;
        }
        var scale = XamlRoot.RasterizationScale;
        _mediaPlayer.SetViewSize((int)(ActualWidth * scale), (int)(ActualHeight * scale));
    }
}
