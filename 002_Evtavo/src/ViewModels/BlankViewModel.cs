using CommunityToolkit.Mvvm.ComponentModel;

namespace Evtavo.ViewModels;

/// <summary>
/// View model of BlankPage, the empty base page of the scroll-page frame; it holds no state.
/// </summary>
public partial class BlankViewModel : ObservableRecipient
{
}
