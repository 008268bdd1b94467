using CommunityToolkit.Mvvm.ComponentModel;

namespace Evtavo.ViewModels;

public partial class ZspaceAuthFailureViewModel : ObservableRecipient
{
    [ObservableProperty]
    public string displayMessage = string.Empty;
}

/// <summary>What the Zspace auth-failure page shows and runs: the server's name and the retry of the page that failed.</summary>
public class ZspaceAuthFailureNavParam(string zspaceServerName, CommunityToolkit.Mvvm.Input.RelayCommand<object> retryCommand)
{
    public string ZspaceServerName { get; } = zspaceServerName;
    public CommunityToolkit.Mvvm.Input.RelayCommand<object> RetryCommand { get; } = retryCommand;
}
