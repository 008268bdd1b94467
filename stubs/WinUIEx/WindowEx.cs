// Stand-in for the WinUIEx package (not served): WindowEx, the Window with the size, state and
// placement members the app uses, built on AppWindow and its OverlappedPresenter.
using System.Runtime.InteropServices;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Windows.Graphics;

namespace WinUIEx;

public enum WindowState
{
    Normal,
    Minimized,
    Maximized,
}

public class WindowEx : Window
{
    private double _minWidth;
    private double _minHeight;
    private string? _persistenceId;

    public WindowEx()
    {
        if (AppWindow.Presenter is not OverlappedPresenter)
        {
            AppWindow.SetPresenter(AppWindowPresenterKind.Overlapped);
        }
        Closed += (_, _) => SavePlacement();
    }

    public void BringToFront() => AppWindow.MoveInZOrderAtTop();

    private OverlappedPresenter Presenter => (OverlappedPresenter)AppWindow.Presenter;

    /// <summary>Pixels per device-independent unit of the monitor the window is on.</summary>
    internal double Scale => GetDpiForWindow(WinRT.Interop.WindowNative.GetWindowHandle(this)) / 96.0;

    /// <summary>Width in device-independent units.</summary>
    public double Width
    {
        get => AppWindow.Size.Width / Scale;
        set => AppWindow.Resize(new SizeInt32((int)(value * Scale), AppWindow.Size.Height));
    }

    /// <summary>Height in device-independent units.</summary>
    public double Height
    {
        get => AppWindow.Size.Height / Scale;
        set => AppWindow.Resize(new SizeInt32(AppWindow.Size.Width, (int)(value * Scale)));
    }

    public double MinWidth
    {
        get => _minWidth;
        set { _minWidth = value; Presenter.PreferredMinimumWidth = (int)(value * Scale); }
    }

    public double MinHeight
    {
        get => _minHeight;
        set { _minHeight = value; Presenter.PreferredMinimumHeight = (int)(value * Scale); }
    }

    public bool IsMinimizable { get => Presenter.IsMinimizable; set => Presenter.IsMinimizable = value; }

    public bool IsMaximizable { get => Presenter.IsMaximizable; set => Presenter.IsMaximizable = value; }

    public bool IsResizable { get => Presenter.IsResizable; set => Presenter.IsResizable = value; }

    public WindowState WindowState
    {
        get => Presenter.State switch
        {
            OverlappedPresenterState.Minimized => WindowState.Minimized,
            OverlappedPresenterState.Maximized => WindowState.Maximized,
            _ => WindowState.Normal,
        };
        set
        {
            switch (value)
            {
                case WindowState.Minimized: Presenter.Minimize(); break;
                case WindowState.Maximized: Presenter.Maximize(); break;
                default: Presenter.Restore(); break;
            }
        }
    }

    /// <summary>
    /// Key under which the window's position, size and maximized state are kept when it closes
    /// and put back when the key is set.
    /// </summary>
    public string? PersistenceId
    {
        get => _persistenceId;
        set { _persistenceId = value; RestorePlacement(); }
    }

    private string? PlacementFile => string.IsNullOrEmpty(_persistenceId) ? null : Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        Path.GetFileNameWithoutExtension(Environment.ProcessPath) ?? "app", "WindowPlacement", _persistenceId + ".txt");

    private void SavePlacement()
    {
        var file = PlacementFile;
        if (file == null)
        {
            return;
        }
        try
        {
            var state = WindowState;
            Directory.CreateDirectory(Path.GetDirectoryName(file)!);
            File.WriteAllText(file, string.Join(",", AppWindow.Position.X, AppWindow.Position.Y,
                AppWindow.Size.Width, AppWindow.Size.Height, state == WindowState.Maximized ? 1 : 0));
        }
        catch (Exception)
        {
            // Placement is a convenience; a failure to save leaves the default placement next time.
        }
    }

    private void RestorePlacement()
    {
        var file = PlacementFile;
        if (file == null || !File.Exists(file))
        {
            return;
        }
        try
        {
            var v = File.ReadAllText(file).Split(',').Select(int.Parse).ToArray();
            var rect = new RectInt32(v[0], v[1], v[2], v[3]);
            // Bounds on a display that is no longer attached are ignored.
            if (v[2] <= 0 || v[3] <= 0 || DisplayArea.GetFromRect(rect, DisplayAreaFallback.None) == null)
            {
                return;
            }
            AppWindow.MoveAndResize(rect);
            if (v[4] == 1)
            {
                Presenter.Maximize();
            }
        }
        catch (Exception)
        {
        }
    }

    [DllImport("user32.dll")]
    private static extern uint GetDpiForWindow(IntPtr hwnd);
}
