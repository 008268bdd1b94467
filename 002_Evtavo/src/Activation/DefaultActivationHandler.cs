using Evtavo.Contracts.Services;
using Evtavo.ViewModels;

using Microsoft.UI.Xaml;

namespace Evtavo.Activation;

/// <summary>
/// Opens the home page on a launch that no other handler took, when the frame shows nothing yet.
/// </summary>
public class DefaultActivationHandler : ActivationHandler<LaunchActivatedEventArgs>
{
    private readonly INavigationService _navigationService;

    public DefaultActivationHandler(INavigationService navigationService)
    {
        _navigationService = navigationService;
    }

    protected override bool CanHandleInternal(LaunchActivatedEventArgs args) => _navigationService.Frame?.Content == null;

    protected override async Task HandleInternalAsync(LaunchActivatedEventArgs args)
    {
        await _navigationService.NavigateTo(typeof(HomeViewModel).FullName!, args.Arguments);
    }
}
