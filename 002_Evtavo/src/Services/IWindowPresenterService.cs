/*
 * Player window contract. AssociateWindow and UnAssociateWindow attach and detach a WindowEx, and
 * getters return it, its AppWindow and the maximum size. Other calls report fullscreen and
 * maximized state, toggle fullscreen, center, resize directly or with animation, and show or hide
 * a cover window. WindowPresenterChanged carries AppWindow change arguments.
 */
using Microsoft.UI.Windowing;

using WinUIEx;

namespace Evtavo.Services;

public interface IWindowPresenterService
{
    event EventHandler<AppWindowChangedEventArgs> WindowPresenterChanged;
    void AssociateWindow(WindowEx playerWindow);
    void UnAssociateWindow();
    bool IsFullScreen { get; }
    bool IsMaximized { get; }
    WindowEx GetWindowEx();
    AppWindow GetAppWindow();
    void ToggleFullScreen();
    Windows.Foundation.Size GetMaxWindowSize();
    void CenterWindow();
    void ResizePlayerWindow(Windows.Foundation.Size size);
    void ResizePlayerWindowAnimated(Windows.Foundation.Size size);

    void ShowTopRightDummyCoverWindow();
    void HideTopRightDummyCoverWindow();
}
