// Stand-in for the WinUIEx package (not served): TrayIcon and TrayIconEventArgs as MainWindow uses
// them. The notification-area icon itself is handed on to the served H.NotifyIcon package; the
// MenuFlyout that a ContextMenu handler returns is shown as a native popup menu whose items raise
// the flyout items' Click.
using H.NotifyIcon.Core;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using CoreTrayIcon = H.NotifyIcon.Core.TrayIcon;

namespace WinUIEx;

public class TrayIconEventArgs : EventArgs
{
    /// <summary>The menu to show, set by a ContextMenu handler.</summary>
    public MenuFlyout? Flyout { get; set; }
}

public class TrayIcon : IDisposable
{
    private readonly CoreTrayIcon _icon;
    private readonly System.Drawing.Icon _image;

    public TrayIcon(uint id, string iconPath, string tooltip)
    {
        _image = new System.Drawing.Icon(iconPath);
        _icon = new CoreTrayIcon($"{Environment.ProcessPath}#{id}")
        {
            Icon = _image.Handle,
            ToolTip = tooltip,
        };
        _icon.MessageWindow.MouseEventReceived += OnMouseEvent;
    }

    /// <summary>Right click on the icon; a handler may set <see cref="TrayIconEventArgs.Flyout"/>.</summary>
    public event Windows.Foundation.TypedEventHandler<TrayIcon, TrayIconEventArgs>? ContextMenu;

    public event EventHandler? LeftDoubleClick;

    /// <summary>Left click on the icon.</summary>
    public event EventHandler? Selected;

    public bool IsVisible
    {
        get => _icon.IsCreated && _icon.Visibility == IconVisibility.Visible;
        set
        {
            if (value)
            {
                if (!_icon.IsCreated)
                {
                    _icon.Create();
                }
                _icon.Show();
            }
            else if (_icon.IsCreated)
            {
                _icon.Hide();
            }
        }
    }

    private void OnMouseEvent(object? sender, MessageWindow.MouseEventReceivedEventArgs e)
    {
        switch (e.MouseEvent)
        {
            case MouseEvent.IconLeftMouseUp:
                Selected?.Invoke(this, EventArgs.Empty);
                break;
            case MouseEvent.IconLeftDoubleClick:
                LeftDoubleClick?.Invoke(this, EventArgs.Empty);
                break;
            case MouseEvent.IconRightMouseUp:
                var args = new TrayIconEventArgs();
                ContextMenu?.Invoke(this, args);
                if (args.Flyout != null)
                {
                    ShowMenu(args.Flyout, e.Point.X, e.Point.Y);
                }
                break;
        }
    }

    private void ShowMenu(MenuFlyout flyout, int x, int y)
    {
        var menu = new PopupMenu();
        foreach (var item in flyout.Items.OfType<MenuFlyoutItem>())
        {
            var menuItem = new PopupMenuItem(item.Text, (_, _) => new MenuFlyoutItemAutomationPeer(item).Invoke())
            {
                Enabled = item.IsEnabled,
            };
            menu.Items.Add(menuItem);
        }
        menu.Show(_icon.WindowHandle, x, y);
    }

    public void Dispose()
    {
        _icon.MessageWindow.MouseEventReceived -= OnMouseEvent;
        _icon.Dispose();
        _image.Dispose();
    }
}
