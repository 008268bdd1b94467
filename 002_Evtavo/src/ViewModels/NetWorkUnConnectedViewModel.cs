/*
 * Adds no members; all behavior comes from ObservableRecipient's change notification and
 * messaging.
 */
using Windows.Networking.Connectivity;
using CommunityToolkit.Mvvm.ComponentModel;


namespace Evtavo.ViewModels;

public partial class NetWorkUnConnectedViewModel : ObservableRecipient
{
    public NetWorkUnConnectedViewModel()
    {
    }
}
