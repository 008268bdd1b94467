/*
 * Keeps a command passed in as its navigation parameter. When the button is clicked, it removes
 * the newest back-stack entry of the shell's frame and then runs that command with the page as
 * argument.
 */
using CommunityToolkit.Mvvm.Input;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace Evtavo.Views;

public sealed partial class NetWorkUnConnectedPage : Page
{
    public NetWorkUnConnectedViewModel ViewModel { get; }

    /// <summary>
    /// Stays null if navigation passed no RelayCommand&lt;object&gt;; the click handler then does
    /// nothing.
    /// </summary>
    public RelayCommand<object> _retryBtnRelayCmd;

    public NetWorkUnConnectedPage()
    {
        ViewModel = App.GetService<NetWorkUnConnectedViewModel>();
        this.InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        if (e.Parameter is RelayCommand<object> relayCmd) {
            _retryBtnRelayCmd = relayCmd;
        }
        base.OnNavigatedTo(e);
    }

    private async void Button_Click(object sender, RoutedEventArgs e)
    {
        if (_retryBtnRelayCmd?.CanExecute(this) == true) {
            var shellPage = (ShellPage)App.MainWindow.Content;
            // An entry is removed only when more than one exists, so at least one entry is kept.
            if (shellPage?.ViewModel.NavigationService.Frame.BackStack.Count > 1) {
                shellPage?.ViewModel.NavigationService.Frame.BackStack.RemoveAt(
                    shellPage.ViewModel.NavigationService.Frame.BackStack.Count - 1);
            }

            // Runs with the same argument that CanExecute was checked against.
            _retryBtnRelayCmd.Execute(this);
        }
    }
}
