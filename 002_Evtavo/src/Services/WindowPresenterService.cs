/*
 * Controls one associated player window at a time. AssociateWindow subscribes to its AppWindow and
 * forwards presenter or size changes as WindowPresenterChanged, and UnAssociateWindow detaches and
 * closes the cover window. Sizing clamps to the work area of the window's display and keeps the
 * centre, and the cover window is placed from the player's current position. Until a window is
 * associated, most methods do nothing and the getters return null.
 */
using System.Runtime.InteropServices;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using WinUIEx;

namespace Evtavo.Services;

/// <summary>
/// Full screen, size and placement of the player window that MainWindowManager associates.
/// </summary>
public sealed class WindowPresenterService : IWindowPresenterService
{
    private WindowEx? _window;
    private AppWindow? _appWindow;
    private WindowEx? _coverWindow;

    public event EventHandler<AppWindowChangedEventArgs>? WindowPresenterChanged;

    public bool IsFullScreen => _appWindow?.Presenter.Kind == AppWindowPresenterKind.FullScreen;

    public bool IsMaximized => _appWindow?.Presenter is OverlappedPresenter { State: OverlappedPresenterState.Maximized };

    public void AssociateWindow(WindowEx playerWindow)
    {
        // Detaching first means a second call, even with the same window, never leaves two
        // handlers attached.
        UnAssociateWindow();
        _window = playerWindow;
        _appWindow = playerWindow.AppWindow;
        _appWindow.Changed += OnAppWindowChanged;
    }

    public void UnAssociateWindow()
    {
        if (_appWindow is not null)
        {
            _appWindow.Changed -= OnAppWindowChanged;
        }
        HideTopRightDummyCoverWindow();
        _appWindow = null;
        _window = null;
    }

    public WindowEx GetWindowEx() => _window!;

    public AppWindow GetAppWindow() => _appWindow!;

    public void ToggleFullScreen()
    {
        // Any presenter other than full screen, such as compact overlay, switches to full screen;
        // leaving full screen always restores the overlapped presenter.
        _appWindow?.SetPresenter(IsFullScreen ? AppWindowPresenterKind.Overlapped : AppWindowPresenterKind.FullScreen);
    }

    /// <summary>The work area of the display that holds the window, in pixels.</summary>
    public Windows.Foundation.Size GetMaxWindowSize()
    {
        if (_appWindow is null)
        {
            return default;
        }
        var area = DisplayArea.GetFromWindowId(_appWindow.Id, DisplayAreaFallback.Nearest).WorkArea;
        return new Windows.Foundation.Size(area.Width, area.Height);
    }

    public void CenterWindow() => _window?.CenterOnScreen();

    /// <summary>Resizes to the size in pixels, kept inside the work area, and keeps the window's centre.</summary>
    public void ResizePlayerWindow(Windows.Foundation.Size size)
    {
        if (_appWindow is null || IsFullScreen)
        {
            return;
        }
        var max = GetMaxWindowSize();
        // Example: a 1280x720 window at (100,100) resized to 960x540 moves to (260,190); integer
        // division drops half pixels from odd differences.
        int width = (int)Math.Min(size.Width, max.Width), height = (int)Math.Min(size.Height, max.Height);
        var pos = _appWindow.Position;
        var old = _appWindow.Size;
        _appWindow.MoveAndResize(new Windows.Graphics.RectInt32(
            pos.X + (old.Width - width) / 2, pos.Y + (old.Height - height) / 2, width, height));
    }

    /// <summary>
    /// No animation is done; it resizes at once, like ResizePlayerWindow.
    /// </summary>
    public void ResizePlayerWindowAnimated(Windows.Foundation.Size size) => ResizePlayerWindow(size);

    /// <summary>A small dark window over the player's top-right corner, hiding the caption buttons.</summary>
    public void ShowTopRightDummyCoverWindow()
    {
        if (_appWindow is null)
        {
            return;
        }
        // Created once and reused until HideTopRightDummyCoverWindow closes it and clears the
        // field.
        _coverWindow ??= new WindowEx { IsMinimizable = false, IsMaximizable = false, IsResizable = false };
        var cover = _coverWindow.AppWindow;
        if (cover.Presenter is OverlappedPresenter presenter)
        {
            presenter.SetBorderAndTitleBar(false, false);
            presenter.IsAlwaysOnTop = true;
        }
        const int width = 140, height = 32;
        // The cover is 140 by 32 pixels, with its right edge on the player's right edge: a player
        // at X 100 and 1280 wide puts it at X 1240.
        cover.MoveAndResize(new Windows.Graphics.RectInt32(_appWindow.Position.X + _appWindow.Size.Width - width, _appWindow.Position.Y, width, height));
        // False shows it without activating, so focus stays with the player.
        cover.Show(false);
    }

    public void HideTopRightDummyCoverWindow()
    {
        _coverWindow?.Close();
        _coverWindow = null;
    }

    /// <summary>The system scale factor, 1.0 at 96 DPI.</summary>
    public static float GetDpiScale() => GetDpiForSystem() / 96f;

    /// <summary>
    /// Moves alone are not forwarded; only presenter and size changes reach listeners.
    /// </summary>
    private void OnAppWindowChanged(AppWindow sender, AppWindowChangedEventArgs args)
    {
        if (args.DidPresenterChange || args.DidSizeChange)
        {
            WindowPresenterChanged?.Invoke(this, args);
        }
    }

    [DllImport("user32.dll")]
    private static extern uint GetDpiForSystem();
}
