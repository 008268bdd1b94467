using CommunityToolkit.Mvvm.ComponentModel;

namespace Evtavo.ViewModels;

public partial class ZspaceAuthFailureViewModel : ObservableRecipient
{
    [ObservableProperty]
    public string displayMessage = string.Empty;
}
