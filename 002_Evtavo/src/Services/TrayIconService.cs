/*
 * Shows an icon in the Windows notification area for the main window and sends both left-clicks
 * and double-clicks on it to a command that brings that window to the front; a second command
 * exits the app. InstallTrayIcon must run before UpdateToolTip, UpdateIcon or ShowNotification,
 * because those use the icon field without a null check. ShowWindow queues its window calls onto
 * the window's own dispatcher, so the click handler never touches the window directly.
 */
using System;
using System.IO;
using Evtavo.Helpers;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using CommunityToolkit.Mvvm.Input;
using WinUIEx;
using System.Windows.Input;

namespace Evtavo.Services;

public class TrayIconService : IDisposable
{
    private TaskbarIcon _trayIcon;
    
    private readonly WindowEx _mainWindow;
    
    public ICommand ShowWindowCommand { get; }
    public ICommand ExitApplicationCommand { get; }
    
    /// <summary>
    /// A null icon reads as not installed; otherwise this mirrors the icon's IsCreated flag.
    /// </summary>
    public bool IsTrayIconInstalled => _trayIcon == null ? false : _trayIcon.IsCreated;
    
    public TrayIconService(WindowEx mainWindow)
    {
        _mainWindow = mainWindow;
        
        ShowWindowCommand = new RelayCommand(ShowWindow);
        ExitApplicationCommand = new RelayCommand(ExitApplication);
    }
    
    public void InstallTrayIcon()
    {
        // Once a created icon exists, repeated calls do nothing.
        if (IsTrayIconInstalled)
            return;
        
        _trayIcon = new TaskbarIcon
        {
            Icon = new System.Drawing.Icon(Path.Combine(AppContext.BaseDirectory, "Assets/Evtavo.ico")),
            ToolTipText = "BaoMiHua".GetLocalized(),
            MenuActivation = PopupActivationMode.DoubleClick,
            DoubleClickCommand = ShowWindowCommand,
            LeftClickCommand = ShowWindowCommand,
        };

        _trayIcon.MenuActivation = PopupActivationMode.DoubleClick;
        _trayIcon.Visibility = Visibility.Visible;
        
        // 强制创建托盘图标
        try
        {
            // Any exception is only logged, so InstallTrayIcon returns normally whether or not the
            // icon appeared.
            _trayIcon.ForceCreate();
        }
        catch
        {
            DebugHelper.OutputDebugString("Failed to create tray icon");
        }
    }

    private void ShowWindow()
    {
        _mainWindow.DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Normal, () => 
        {
            _mainWindow.Show();
            _mainWindow.SetForegroundWindow();
            // Restore runs only for a minimized window, so a maximized window keeps its state.
            if (_mainWindow.WindowState == WindowState.Minimized)
            {
                _mainWindow.Restore();
            }
            _mainWindow.Activate();
        });
    }    
    
    private void ExitApplication()
    {
        App.Current.Exit();
    }

    public void Dispose()
    {
        // Does nothing if InstallTrayIcon never ran.
        _trayIcon?.Dispose();
    }

    public void UpdateToolTip(string text)
    {
        _trayIcon.ToolTipText = text;
    }

    public void UpdateIcon(string iconPath)
    {
        _trayIcon.Icon = new System.Drawing.Icon(iconPath);
    }

    public void ShowNotification(string title, string message)
    {
        _trayIcon.ShowNotification(title, message, NotificationIcon.None);
    }
}
