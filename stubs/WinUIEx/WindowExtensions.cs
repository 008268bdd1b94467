// Stand-in for the WinUIEx package (not served): the Window extension methods the app calls
// (show, hide, restore, move, center, always-on-top, message dialog).
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Windows.Graphics;

namespace WinUIEx;

public static class WindowExtensions
{
    public static void Show(this Window window) => window.AppWindow.Show();

    public static void Hide(this Window window) => window.AppWindow.Hide();

    public static void Restore(this Window window)
    {
        if (window.AppWindow.Presenter is OverlappedPresenter presenter)
        {
            presenter.Restore();
        }
    }

    /// <summary>Moves the window's top-left corner to (x, y) in screen pixels.</summary>
    public static void Move(this Window window, int x, int y) => window.AppWindow.Move(new PointInt32(x, y));

    /// <summary>Centers the window in the work area of the display it is on.</summary>
    public static void CenterOnScreen(this Window window)
    {
        var area = DisplayArea.GetFromWindowId(window.AppWindow.Id, DisplayAreaFallback.Nearest).WorkArea;
        var size = window.AppWindow.Size;
        window.AppWindow.Move(new PointInt32(area.X + (area.Width - size.Width) / 2, area.Y + (area.Height - size.Height) / 2));
    }

    public static void SetIsAlwaysOnTop(this Window window, bool enable)
    {
        if (window.AppWindow.Presenter is OverlappedPresenter presenter)
        {
            presenter.IsAlwaysOnTop = enable;
        }
    }

    /// <summary>Shows a modal system message box owned by the window, with an OK button.</summary>
    public static async Task ShowMessageDialogAsync(this Window window, string content, string title = "")
    {
        var dialog = new Windows.UI.Popups.MessageDialog(content, title);
        WinRT.Interop.InitializeWithWindow.Initialize(dialog, WinRT.Interop.WindowNative.GetWindowHandle(window));
        await dialog.ShowAsync();
    }
}
