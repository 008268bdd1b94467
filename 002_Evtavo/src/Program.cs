using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.Windows.AppLifecycle;
using XamlBindings;

namespace Evtavo;

/// <summary>
/// The start in place of the XAML compiler's Main (DISABLE_XAML_GENERATED_MAIN in the project). The
/// first process registers under the app's key and runs the app; a later launch hands its activation
/// to that process, where App.CurrentInstance_Activated brings the window back, and exits.
/// </summary>
public static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        WinRT.ComWrappersSupport.InitializeComWrappers();
        var activation = AppInstance.GetCurrent().GetActivatedEventArgs();
        var mainInstance = AppInstance.FindOrRegisterForKey(AppInfo.AppName);
        if (!mainInstance.IsCurrent)
        {
            // Redirected off this STA thread, whose wait keeps pumping COM calls meanwhile.
            Task.Run(() => mainInstance.RedirectActivationToAsync(activation).AsTask()).Wait();
            return;
        }

        Application.Start(_ =>
        {
            SynchronizationContext.SetSynchronizationContext(new DispatcherQueueSynchronizationContext(DispatcherQueue.GetForCurrentThread()));
            new App();
        });
    }
}
