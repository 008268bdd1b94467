using Evtavo.Contracts.Services;
using Evtavo.ViewModels;

using Microsoft.UI.Xaml;
using Microsoft.Windows.AppLifecycle;
using Microsoft.Windows.AppNotifications;

namespace Evtavo.Activation;

/// <summary>
/// Handles a start caused by a click on one of the app's notifications: the app opens on the home
/// page, with the notification's arguments as the navigation parameter.
/// </summary>
public class AppNotificationActivationHandler : ActivationHandler<LaunchActivatedEventArgs>
{
    private readonly INavigationService _navigationService;
    private readonly IAppNotificationService _notificationService;

    public AppNotificationActivationHandler(INavigationService navigationService, IAppNotificationService notificationService)
    {
        _navigationService = navigationService;
        _notificationService = notificationService;
    }

    protected override bool CanHandleInternal(LaunchActivatedEventArgs args)
        => AppInstance.GetCurrent().GetActivatedEventArgs()?.Kind == ExtendedActivationKind.AppNotification;

    protected override async Task HandleInternalAsync(LaunchActivatedEventArgs args)
    {
        var activatedArgs = (AppNotificationActivatedEventArgs)AppInstance.GetCurrent().GetActivatedEventArgs().Data;
        await _navigationService.NavigateTo(typeof(HomeViewModel).FullName!, _notificationService.ParseArguments(activatedArgs.Argument));
    }
}
