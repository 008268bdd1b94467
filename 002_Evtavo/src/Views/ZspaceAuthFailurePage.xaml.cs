/*
 * Shows a failure message built from a localized format string and a server name, and lets a
 * button run a retry command. Both arrive as the navigation parameter, so the button does nothing
 * until OnNavigatedTo has stored a command.
 */
using Evtavo.Helpers;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using CommunityToolkit.Mvvm.Input;
using System;

namespace Evtavo.Views;

public sealed partial class ZspaceAuthFailurePage : Page
{
    public ZspaceAuthFailureViewModel ViewModel { get; }
    public RelayCommand<object> _retryBtnRelayCmd;

    public ZspaceAuthFailurePage()
    {
        ViewModel = App.GetService<ZspaceAuthFailureViewModel>();
        this.InitializeComponent();
    }

    protected override void OnNavigatedTo(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
    {
        string serverName = string.Empty;
        // A nav-param object supplies both values; a bare command leaves the server name empty.
        if (e.Parameter is ZspaceAuthFailureNavParam navParam)
        {
            _retryBtnRelayCmd = navParam.RetryCommand;
            serverName = navParam.ZspaceServerName ?? string.Empty;
        }
        else if (e.Parameter is RelayCommand<object> retryCmd)
        {
            _retryBtnRelayCmd = retryCmd;
        }

        var template = "ZSpaceAuthFailureMessageFormat".GetLocalized();
        // A template needing more than one argument, such as "{1}", throws here, so the
        // unformatted template is shown instead.
        try
        {
            ViewModel.DisplayMessage = string.Format(template, serverName);
        }
        catch (FormatException)
        {
            ViewModel.DisplayMessage = template;
        }

        base.OnNavigatedTo(e);
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        // Skips silently when no command was passed or it declines to run.
        if (_retryBtnRelayCmd is not null && _retryBtnRelayCmd.CanExecute(this))
        {
            _retryBtnRelayCmd.Execute(this);
        }
    }
}
