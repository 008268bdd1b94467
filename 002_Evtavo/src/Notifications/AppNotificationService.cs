/*
 * Wraps the Windows App SDK notification manager for the app. Initialize attaches the click
 * handler and then registers, Show posts a notification built from an XML payload string, and
 * Unregister runs either explicitly or from the finalizer. A clicked notification is handled on
 * the UI thread by showing a dialog and bringing the main window to the front.
 */
using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using Microsoft.UI.Dispatching;
using Microsoft.Windows.AppNotifications;
using System.Collections.Specialized;
using System.Web;
using WinUIEx;

namespace Evtavo.Notifications;

public class AppNotificationService : IAppNotificationService
{
    private readonly INavigationService _navigationService;

    public AppNotificationService(INavigationService navigationService)
    {
        _navigationService = navigationService;
    }


    ~AppNotificationService()
    {
        Unregister();
    }

    public void Initialize()
    {
        // The handler is attached before Register so activations delivered during registration
        // reach it.
        AppNotificationManager.Default.NotificationInvoked += OnNotificationInvoked;

        AppNotificationManager.Default.Register();
    }

    public void OnNotificationInvoked(AppNotificationManager sender, AppNotificationActivatedEventArgs args)
    {
        // NotificationInvoked is not raised on the UI thread, so window work is queued through
        // UIDispatcher.
        UIDispatcher.TryEnqueue(() =>
        {
            App.MainWindow.ShowMessageDialogAsync(Lang.AppNotificationService_LocalNotificationClick, Lang.AppNotificationService_NotificationAccept);
            App.MainWindow.BringToFront();
        });
    }

    public bool Show(string payload)
    {
        var appNotification = new AppNotification(payload);
        AppNotificationManager.Default.Show(appNotification);
        // Returns true only when the manager assigned a non-zero Id to the shown notification.
        return appNotification.Id != 0;
    }

    public NameValueCollection ParseArguments(string arguments)
    {
        // For "a=1&b=2" this returns a collection with keys a and b.
        return HttpUtility.ParseQueryString(arguments);
    }

    public void Unregister()
    {
        AppNotificationManager.Default.Unregister();
    }
}
