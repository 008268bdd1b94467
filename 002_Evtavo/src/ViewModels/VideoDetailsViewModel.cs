/*
 * Details view model with no state or logic beyond its ObservableRecipient base.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Evtavo.ViewModels;

public partial class VideoDetailsViewModel : ObservableRecipient
{
    public VideoDetailsViewModel()
    {
    }
}
