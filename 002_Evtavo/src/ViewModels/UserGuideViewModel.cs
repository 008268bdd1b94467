using CommunityToolkit.Mvvm.ComponentModel;

namespace Evtavo.ViewModels;

/// <summary>
/// View model of the first-run user guide page; the page holds no state of its own.
/// </summary>
public partial class UserGuideViewModel : ObservableRecipient
{
}
