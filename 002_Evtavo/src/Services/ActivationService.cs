using Evtavo.Activation;
using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Views;

using Microsoft.UI.Xaml;

namespace Evtavo.Services;

/// <summary>
/// Runs the first activation: puts the ShellPage into the main window, lets the first activation
/// handler that can take the arguments navigate, and shows the window unless the app was started
/// with /silent.
/// </summary>
public class ActivationService : IActivationService
{
    private readonly ActivationHandler<LaunchActivatedEventArgs> _defaultHandler;
    private readonly IEnumerable<IActivationHandler> _activationHandlers;
    private readonly IThemeSelectorService _themeSelectorService;

    public ActivationService(ActivationHandler<LaunchActivatedEventArgs> defaultHandler, IEnumerable<IActivationHandler> activationHandlers, IThemeSelectorService themeSelectorService)
    {
        _defaultHandler = defaultHandler;
        _activationHandlers = activationHandlers;
        _themeSelectorService = themeSelectorService;
    }

    public async Task ActivateAsync(object activationArgs)
    {
        await _themeSelectorService.InitializeAsync();

        if (App.MainWindow.Content == null)
        {
            App.MainWindow.Content = App.GetService<ShellPage>();
        }

        var activationHandler = _activationHandlers.FirstOrDefault(h => h.CanHandle(activationArgs));
        if (activationHandler != null)
        {
            await activationHandler.HandleAsync(activationArgs);
        }

        if (_defaultHandler.CanHandle(activationArgs))
        {
            await _defaultHandler.HandleAsync(activationArgs);
        }

        // A /silent start keeps the window hidden; the tray icon or a second launch shows it.
        if (!CommandLineHelper.IsSilentMode)
        {
            App.MainWindow.Activate();
        }

        await _themeSelectorService.SetRequestedThemeAsync();
    }
}
